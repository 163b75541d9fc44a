/*
 * Builds the toolbar above a module's relation view. It holds toggles that show or hide the
 * relation diagram column and the job tree column, navigation to the parent or start module, a
 * name/description switch for job labels, property and locate commands, and a search box that
 * filters the module's jobs by name. Column visibility works through ColumnDefinition objects
 * handed in via the Relation and RelationTree setters. Navigation uses the module given to the
 * Modul setter, while search uses the module passed to the constructor. On load, the tree column
 * is shown or hidden according to the flow type.
 */
#region 命名空间导入
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CIRResources;
using CIRUI;
using ZalteVex;
using System.Windows;
#endregion 命名空间导入

namespace Designer
{
    public class UserControlModulDesignerToolBar : CIRToolBar, IDisposable
    {
        #region 成员
        ColumnDefinition relation;
        ColumnDefinition relationTree;
        /// <summary>
        /// Set only by the Modul setter and used by the navigation and show-description handlers;
        /// it is separate from mModul, which the constructor assigns and search uses.
        /// </summary>
        CData_Modul modul;

        UserContrlToolButton btnJobProperty;
        UserContrlToolButton btnLastModul;
        UserContrlToolButton btnMainModul;
        UserContrlToolButton btnShowDesc;
        UserContrlToolButton btnShowRelation;
        UserContrlToolButton btnShowTree;
        CIRToolBarComboBox comboBox;

        UserControlSeparator Separator1 = new UserControlSeparator();
        UserControlSeparator Separator2 = new UserControlSeparator();
        UserControlSeparator Separator3 = new UserControlSeparator();

        public CIRExpanderButton ExpanderButton = new CIRExpanderButton();

        CData_Modul mModul;

        TextBlock mTotalTextBlock;
        #endregion 成员

        #region 构造

        public UserControlModulDesignerToolBar(CData_Modul modul)
        {
           mModul = modul;
            InitToolBar();
        }

        public void Dispose()
        {
            relation = null;
            relationTree = null;
            modul = null; 
            btnJobProperty = null;
            btnLastModul = null;
            btnMainModul = null;
            btnShowRelation = null;
            btnShowTree = null; 
            Separator1 = null;
            Separator2 = null;
            Separator3 = null; 
            mModul = null;
        }

        /// <summary>
        /// hasselect makes the button a toggle with an IsSelect state. Each button is appended at
        /// the toolbar's current end, so call order fixes layout order.
        /// </summary>
        private UserContrlToolButton AddNewButton(bool hasselect, CIRResources.ECommonICON icon, string toolTip)
        {
            UserContrlToolButton btn = new UserContrlToolButton(icon);
            btn.ToolTip = toolTip;
            btn.HasSelect = hasselect;
            AddChild(btn);
            return btn;
        }

        List<CData_Job> GetSearchResult(string Pattern)
        {
            // Matching is a case-insensitive substring test on job names; the pattern lo matches
            // Load and Flow but not Job.
            return mModul.DataContainer_Job.JobNodes().FindAll(
                delegate (CData_Job c)
                {
                    return c.Name.ToLower().Contains(Pattern.ToLower());
                }
                );
        }

        private void InitToolBar()
        {
            AddBlank(8);
            // The relation toggle starts selected, in line with a visible relation column; the
            // tree toggle's state is settled in the Loaded handler.
            UserContrlToolButton button = this.AddNewButton(true, ECommonICON.BMRelationPictureForm, "隐藏关系图");
            button.Click += new EventHandler(btnShowRelation_Click);
            button.IsSelect = true;
            this.btnShowRelation = button;

            UserContrlToolButton button2 = this.AddNewButton(true, ECommonICON.BMRelationTreeForm, "隐藏节点树");
            button2.Click += new EventHandler(this.btnShowTree_Click);
            this.btnShowTree = button2;
            AddChild(Separator1);

            this.btnMainModul = this.AddNewButton(false, ECommonICON.BMMainModule, "主模块");
            this.btnMainModul.Click += new EventHandler(this.btnMainModul_Click);
            this.btnLastModul = this.AddNewButton(false, ECommonICON.BMLastModul, "上级模块");
            this.btnLastModul.Click += new EventHandler(this.btnLastModul_Click);
            this.btnShowDesc = this.AddNewButton(false, ECommonICON.BMShowDesc, "显示名称");
            // Added as a plain button and then made a toggle that starts selected, so ShowDesc
            // reads true until the user clicks it.
            this.btnShowDesc.HasSelect = true;
            this.btnShowDesc.IsSelect = true;
            this.btnShowDesc.Click += new EventHandler(this.btnShowDesc_Click);
            AddChild(Separator2);
            // AddCMDButton binds the button to a command object; only the property button is kept
            // in a field.
            this.btnJobProperty =this.AddCMDButton(new ShowPropertyFormCommand(), ECommonICON.BMJobAttribute, "属性");
            this.AddCMDButton(Commands.CMDRelationAndTreeToSelected, ECommonICON.BMRelationCurrItem, "到当前选中项");
            
            AddChild(new UserControlSeparator());
            AddBlank(8);

            //搜索Job
            System.Windows.Controls.TextBlock SearchJobTextBlock = new System.Windows.Controls.TextBlock();
            SearchJobTextBlock.Text = "搜索作业：";
            SearchJobTextBlock.VerticalAlignment = VerticalAlignment.Center;
            SearchJobTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            SearchJobTextBlock.TextWrapping = TextWrapping.NoWrap;
            SearchJobTextBlock.TextAlignment = TextAlignment.Left;
            AddBlank(10);
            AddChild(SearchJobTextBlock);

            comboBox = new CIRToolBarComboBox();
            // Search results are CData_Job objects, shown by their Name property.
            comboBox.DisplayMemberPath = "Name";
            comboBox.PatternChanged += new CIRToolBarComboBox.AutoCompleteHandler(CIRComboBox_PatternChanged);
            comboBox.Width = 220;
            comboBox.Height = 20;
            AddChild(comboBox);

            // Selection is acted on when the drop-down closes, using the combo box text rather
            // than the selected item.
            comboBox.DropDownClosed += new EventHandler(comboBox_DropDownClosed);

            this.Loaded += new RoutedEventHandler(UserControlModulDesignerToolBar_Loaded);
        }

        #endregion 构造

        #region Load

        /// <summary>
        /// Timer flows show the job tree by default and other flow types hide it. Calling
        /// btnShowTree_Click applies that state to the column and to the relation toggle, so
        /// RelationTree must have been set before the toolbar loads.
        /// </summary>
        void UserControlModulDesignerToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            //根据流程类型决定是否显示节点树
            if (mModul.Parent.Parent.MFlowType == ETCCType.Timer)
            {
                btnShowTree.IsSelect = true;

            }
            else
            {
                btnShowTree.IsSelect = false;

            }

            btnShowTree_Click(null, null);
        }

        #endregion Load

        #region 事件响应
        private void btnShowDesc_Click(object sender, EventArgs e)
        {
            // Looks up the open designer document for modul and copies the toggle state into its
            // relation drawing; the lookup result is used directly, so such a document must be
            // open.
            UserControlModulDesigner ducudo = Global.MainForm.MAvalonDockCtl.FindDocumentContentModulDesignerByModulObject(modul).ModulDesigner;
            ducudo.RelationForm.MDrawFlow.IsShowDescriptionToName = this.btnShowDesc.IsSelect;
            if (btnShowDesc.IsSelect)
            {
                btnShowDesc.ToolTip = "显示名称";
            }
            else
            {
                btnShowDesc.ToolTip = "显示备注";
            }
        }

        void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            string name = comboBox.Text;
            // GetByName needs the exact name; if the text matches no job, nothing is selected.
            CData_Job job = mModul.DataContainer_Job.GetByName(name);
            if (job != null)
            {
                // The job is made the container's selection first, then the same locate command as
                // the 到当前选中项 button runs.
                mModul.DataContainer_Job.SelectedJob = job;
                Commands.CMDRelationAndTreeToSelected.Run();
            }
        }

        protected void CIRComboBox_PatternChanged(object sender, CIRToolBarComboBox.AutoCompleteArgs args)
        {
            // An empty pattern cancels the binding instead of running a search.
            if (string.IsNullOrEmpty(args.Pattern))
            {
                args.CancelBinding = true;
                return;
            }
            else
            {
                List<CData_Job> searchResult = GetSearchResult(args.Pattern);
                args.DataSource = searchResult;
            }
        }
        
        private void btnLastModul_Click(object sender, EventArgs e)
        {
            // Navigates only when the module has a LastModul; otherwise the click does nothing.
            if (modul.LastModul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(this.modul.LastModul);
            }
        }

        private void btnMainModul_Click(object sender, EventArgs e)
        {
            CDataContainer_Modul parentcontainer = modul.Parent;
            // modul.Parent.Parent is the owning flow, and its StartModul is the module this button
            // opens.
            if (parentcontainer.Parent.StartModul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(parentcontainer.Parent.StartModul);
            }
        }

        private void btnShowTree_Click(object sender, EventArgs e)
        {
            // Hiding the tree disables the relation toggle, and hiding the relation disables the
            // tree toggle, so neither toggle can hide its column while the other column is already
            // hidden.
            if (this.btnShowTree.IsSelect)//显示节点树
            {
                this.btnShowTree.ToolTip = "隐藏节点树";
                ShowJobTree(true);
                if (this.btnShowRelation.IsEnabled == false)
                {
                    this.btnShowRelation.IsEnabled = true;
                }
            }
            else
            {
                this.btnShowTree.ToolTip = "显示节点树";
                ShowJobTree(false);
                this.btnShowRelation.IsEnabled = false;
            }
        }

        private void btnShowRelation_Click(object sender, EventArgs e)
        {
            if (this.btnShowRelation.IsSelect)
            {
                this.btnShowRelation.ToolTip = "隐藏关系图";
                ShowJobRelation(true);
                if (this.btnShowTree.IsEnabled == false)
                {
                    this.btnShowTree.IsEnabled = true;
                }
            }
            else
            {
                this.btnShowRelation.ToolTip = "显示关系图";
                ShowJobRelation(false);
                this.btnShowTree.IsEnabled = false;
            }
        }
        #endregion 事件响应

        #region 方法

        private void ShowJobRelation(bool isshowrelation)
        {
            if (isshowrelation)
            {
                // Star widths share the space 300:80 when both columns show; if these are the only
                // star columns, 760 px gives the relation 600 and the tree 160. A width of 0
                // collapses the column.
                this.relation.Width = new GridLength(300, GridUnitType.Star);
            }
            else
            {
                this.relation.Width = new GridLength(0);
            }
        }

        private void ShowJobTree(bool isshowtree)
        {
            if (isshowtree)
            {
                this.relationTree.Width = new GridLength(80, GridUnitType.Star);
            }
            else
            {
                this.relationTree.Width = new GridLength(0);
            }
        }
        #endregion 方法

        #region 公共属性

        public ColumnDefinition RelationTree
        {
            set
            {
                relationTree = value;
                // A newly assigned tree column is collapsed at once; the Loaded handler later
                // decides whether to show it.
                ShowJobTree(false);
            }
        }

        public ColumnDefinition Relation
        {
            set { relation = value; }
        }

        public CData_Modul Modul
        {
            set { modul = value; }
        }

        /// <summary>
        /// CIR组合框，用于快速定位
        /// </summary>
        public CIRToolBarComboBox MCIRToolBarComboBox
        {
            get { return comboBox; }
        }

        /// <summary>
        /// 获取是否显示作业描述或显示作业名称
        /// </summary>
        public bool ShowDesc
        {
            get
            {
                // Read by DocumentContentModulDesigner when it opens, to seed the relation
                // drawing.
                return btnShowDesc.IsSelect;
            }
        }
        #endregion 公共属性
    }
}
