/*
 * Hosts one module's designer view in three rows: a toolbar, a collapsible navigation row, and a
 * content row. In the content row the job relation graph and the job node tree sit side by side
 * with a splitter between them. The constructor keeps a fixed order. InitObject creates the child
 * controls and picks the graph context menu from the flow type. LayOut places them and subscribes
 * to the module container's count changes. Only then are the graph's double-click and drop events
 * attached. Navigation clicks, and double-clicks on include, flow or monitcc jobs, open other
 * modules through the main window's dock control.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;

using ZalteVex;
using CIRUI;
using FensaNia;
using CIRResources;

namespace Designer
{
    public class UserControlModulRelationAndTree : UserControl, IDisposable 
    {
        CData_Modul mModul = null;

        Grid mMainGrid = new Grid();
        /// <summary>
        /// The relation and tree columns share the width left after the 5-pixel splitter in a
        /// 300:100 ratio. At 805 pixels the graph gets 600 and the tree 200. Both column
        /// definitions are also handed to the toolbar.
        /// </summary>
        ColumnDefinition mGridColRelation = new ColumnDefinition() { Width = new System.Windows.GridLength(300, GridUnitType.Star) };
        ColumnDefinition mGridColTree = new ColumnDefinition() { Width = new System.Windows.GridLength(100, GridUnitType.Star) };
        UserControlModulDesignerToolBar mToolBar = null; 
        /// <summary>
        /// The navigation row starts at zero height; ExpanderButtonIsUp switches it between 0 and
        /// 24.
        /// </summary>
        RowDefinition mRowModulNavigation = new RowDefinition() { Height = new GridLength(0) }; 

        UserControlModulJobRelation jobRelation = null;
        UserControlModulJobNodeTree jobNodeTree = null;
        CIRMenuNavigation mCIRMenuNavigation = null;

        #region layout
        /// <summary>
        /// Adds mMainGrid's third, star-sized row and puts the content grid in it at index 2, so
        /// LayOut must already have added the toolbar and navigation rows.
        /// </summary>
        private void LayOutContent()
        {
            mMainGrid.RowDefinitions.Add(new RowDefinition());  
            Grid grid_content = new Grid(); 
            grid_content.SetValue(Grid.RowProperty, 2);
            mMainGrid.Children.Add(grid_content);

            grid_content.ColumnDefinitions.Add(mGridColRelation);
            jobRelation.BorderBrush = Brushes.Gray;
            jobRelation.BorderThickness = new Thickness(1, 1, 1, 1);
            grid_content.Children.Add(jobRelation);

            // A fixed 5-pixel column holds the 3-pixel splitter, which resizes the star columns on
            // either side.
            grid_content.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5) });
            GridSplitter gridSplitter = new GridSplitter();
            gridSplitter.SetValue(Grid.ColumnProperty, 1);
            gridSplitter.Width = 3;
            gridSplitter.Focusable = false;
            gridSplitter.VerticalAlignment = VerticalAlignment.Stretch;
            gridSplitter.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            gridSplitter.BorderThickness = new Thickness(0);
            grid_content.Children.Add(gridSplitter);

            grid_content.ColumnDefinitions.Add(mGridColTree);
            Grid grid_tree = new Grid(); 
            grid_tree.SetValue(Grid.ColumnProperty, 2);
            grid_tree.Children.Add(jobNodeTree);
            jobNodeTree.Margin = new System.Windows.Thickness(0, 0, 1, 0);
            grid_content.Children.Add(grid_tree);
        }
        /// <summary>
        /// Uses mToolBar, mCIRMenuNavigation and the child controls, so it must run after
        /// InitObject. Rows are added in order 0, 1, 2, and ExpanderButton shares row 0 with the
        /// toolbar at its right edge.
        /// </summary>
        private void LayOut()
        {
            Content = mMainGrid;
           
            ///根网格
            mMainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28) });
            
            ///工具栏
            mToolBar.Relation = mGridColRelation;
            mToolBar.RelationTree = mGridColTree; 
            mToolBar.SetValue(Grid.RowProperty, 0);
            mToolBar.SetValue(Grid.ColumnProperty, 0);
            mMainGrid.Children.Add(mToolBar);

            ///收缩按钮
            ExpanderButton.SetValue(Grid.RowProperty, 0);
            ExpanderButton.HorizontalAlignment = HorizontalAlignment.Right;
            ExpanderButton.VerticalAlignment = VerticalAlignment.Top;
            ExpanderButton.Margin = new System.Windows.Thickness(0, 4, 10, 0);
            // Starting up matches the zero-height navigation row. The button's own IsUp is set
            // directly rather than through ExpanderButtonIsUp, since the row is already collapsed.
            ExpanderButton.IsUp = true;
            mMainGrid.Children.Add(ExpanderButton);
            ExpanderButton.Click += new System.Windows.RoutedEventHandler(ExpanderButton_Click);

            ///模块导航区域
            mMainGrid.RowDefinitions.Add(mRowModulNavigation);  
            mCIRMenuNavigation.SetValue(Grid.RowProperty,1);
            mMainGrid.Children.Add(mCIRMenuNavigation); 

            // The navigation control gets the module container's tree and this module, and it is
            // given the same pair again whenever the container reports a change in module count.
            mCIRMenuNavigation.MTree = mModul.Parent.MTree;
            mCIRMenuNavigation.MModul = mModul;
            mModul.Parent.ModulCountChanged+=new EventHandler(Parent_ModulCountChanged);
            mCIRMenuNavigation.Click+=new EventHandler(mCIRMenuNavigation_Click);

            ///内容区域
            LayOutContent();
        }

        /// <summary>
        /// Opens the module carried in ClickData and sets the new designer's expander down, which
        /// gives that designer a 24-pixel navigation row so the bar stays visible there. Data that
        /// is not a module is ignored.
        /// </summary>
        void mCIRMenuNavigation_Click(object sender, EventArgs e)
        {
            if (sender is CIRMenuNavigation)
            {
                CData_Modul md = (sender as CIRMenuNavigation).ClickData as CData_Modul;
                if (md == null) return;
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(md).ModulDesigner.ExpanderButtonIsUp = false;
            }
        }
        /// <summary>
        /// Copies the button's state into ExpanderButtonIsUp, whose setter resizes the navigation
        /// row.
        /// </summary>
        private void ExpanderButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ExpanderButtonIsUp = this.ExpanderButton.IsUp;
        }

        void Parent_ModulCountChanged(object sender, EventArgs e)
        {
            this.mCIRMenuNavigation.MTree = mModul.Parent.MTree;
            this.mCIRMenuNavigation.MModul = mModul;
        }
        #endregion

        #region objectmanage
        /// <summary>
        /// The flow type picks the graph context menu: the Flow (顺控) type gets ContextMenuDesignerGraph
        /// and every other type gets the timer variant.
        /// </summary>
        private void InitObject()
        {
            // menu1 is passed for every flow type; only the second menu depends on MFlowType.
            ContextMenuJobRelation menu1 = new ContextMenuJobRelation();
            if (mModul.Parent.Parent.MFlowType == ETCCType.Flow)
            {
                jobRelation = new UserControlModulJobRelation(mModul, menu1, new ContextMenuDesignerGraph(), CIRGlobal.License.IsExpired);
            }
            else
            {
                jobRelation = new UserControlModulJobRelation(mModul, menu1, new ContextMenuDesignerGraphForTimer(), CIRGlobal.License.IsExpired);
            }

            ContextMenuJobNodeTree menu2 = new ContextMenuJobNodeTree();
            ContextMenuDesignerTree menu3 = new ContextMenuDesignerTree();
            // The tree control gets a fresh ContextMenuJobNodeTree and ContextMenuDesignerTree
            // built for this view.
            jobNodeTree = new UserControlModulJobNodeTree(mModul, menu2, menu3); 
            // The module is passed both to the toolbar constructor and to its Modul property.
            mToolBar = new UserControlModulDesignerToolBar(mModul);
            this.mToolBar.Modul = this.mModul;
            mCIRMenuNavigation = new CIRMenuNavigation();

            jobRelation.MouseDown += new MouseButtonEventHandler(jobRelation_MouseDown);
            Loaded += new RoutedEventHandler(UserControlModulRelationAndTree_Loaded); 
        }
        #endregion


        #region event

        void UserControlModulRelationAndTree_Loaded(object sender, RoutedEventArgs e)
        {
          
        }
        /// <summary>
        /// 子模块跳转
        /// </summary>
        private void DrawFlow_JobDubClik(object sender, EventArgs e)
        {
            // Raised with the double-clicked job as sender, and only job nodes act. An include job
            // opens the module of that name in the same module container. A flow job opens the
            // start module of the flow whose FlowName equals ProgName. A monitcc job opens the one
            // whose FlowName equals Para.value. Other types are ignored. These are the same two
            // fields the graph menu's reference submenu matches on.
            if (sender is CData_Job)
            {
                if (sender != null)
                {
                    CData_Job mJob = sender as CData_Job;
                    if (mJob.NodeAttr == EJobNodeAttr.jnaJobNode && mJob.TypeName == "include")
                    {
                        CData_Modul md = mJob.Parent.Parent.Parent.GetByName(mJob.Name);
                        // Like the flow branches, this one returns after the message, so
                        // ShowModulDesignerJobRelation is never called with null.
                        if (md == null)
                        {
                            CIRMessageBox.ShowInfo("不存在模块" + mJob.Name);
                            return;
                        }
                        Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(md);
                    }
                    else if (mJob.NodeAttr == EJobNodeAttr.jnaJobNode && mJob.TypeName == "flow")
                    {
                        // Find returns the first flow with that name, so when names are duplicated
                        // the earliest one in GetAllCData_Flow is opened.
                        CData_Flow flow = Global.ZalteVex.GetAllCData_Flow().Find(c => c.FlowName == mJob.ProgName);
                        if (flow == null)
                        {
                            CIRMessageBox.ShowInfo("不存在流程" + mJob.ProgName);
                            return;
                        }
                        Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(flow.StartModul);
                    }
                    else if (mJob.NodeAttr == EJobNodeAttr.jnaJobNode && mJob.TypeName == "monitcc")
                    {
                        CData_Flow flow = Global.ZalteVex.GetAllCData_Flow().Find(c => c.FlowName == mJob.Para.value);
                        if (flow == null)
                        {
                            CIRMessageBox.ShowInfo("不存在流程" + mJob.Para.value);
                            return;
                        }
                        Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(flow.StartModul);
                    }
                }
            }
        }

        public UserControlModulDesignerToolBar MToolBar
        {
            get { return mToolBar; }
        }
        /// <summary>
        /// Makes the dropped job the selection of its own job container, then runs the same command
        /// that both context menus bind for going to the current item.
        /// </summary>
        void MDrawFlow_JobDropped(object sender, JobDropEventArgs e)
        {
            if (e.SourceJob != null)
            {
                e.SourceJob.Parent.SelectedJob = e.SourceJob;
                Commands.CMDRelationAndTreeToSelected.Run();
            }
        }

        /// <summary>
        /// Any mouse press on the relation graph moves keyboard focus to the toolbar combo box.
        /// </summary>
        void jobRelation_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.mToolBar.MCIRToolBarComboBox.Focus();
        }
        #endregion

        #region property
        public UserControlModulJobRelation RelationForm
        {
            get { return jobRelation; }
        }
        public UserControlModulJobNodeTree TreeForm
        {
            get { return jobNodeTree; }
        }
        CIRExpanderButton ExpanderButton = new CIRExpanderButton();
        /// <summary>
        /// True hides the navigation row (height 0), and false shows it at 24 pixels. Setting only
        /// the button's IsUp does not resize the row.
        /// </summary>
        public bool ExpanderButtonIsUp
        {
            get { return ExpanderButton.IsUp; }
            set 
            {
                ExpanderButton.IsUp = value;
                if (ExpanderButton.IsUp)
                {
                    mRowModulNavigation.Height = new GridLength(0);
                }
                else
                {
                    mRowModulNavigation.Height = new GridLength(24);
                }
            }
        }

        /// <summary>
        /// Does nothing until InitObject has created the navigation control.
        /// </summary>
        public void RefreshMenuNavigation()
        {
            if (mCIRMenuNavigation != null)
            {
                mCIRMenuNavigation.Refresh();
            }
        }
        #endregion

        /// <summary>
        /// InitObject needs mModul, LayOut needs the controls InitObject creates, and MDrawFlow is
        /// reachable only once jobRelation exists. ExpanderButton comes from a field initializer,
        /// so it exists before this body runs.
        /// </summary>
        public UserControlModulRelationAndTree(CData_Modul modul)
        {
            mModul = modul; 
            InitObject();
            LayOut();

            jobRelation.MDrawFlow.JobDubClik += new EventHandler(DrawFlow_JobDubClik);
            jobRelation.MDrawFlow.JobDropped +=new EventHandler<JobDropEventArgs>(MDrawFlow_JobDropped); 
        }
        /// <summary>
        /// Children are disposed before their references are cleared. The ModulCountChanged handler
        /// is removed while mModul is still set. Removing it with a new delegate works because
        /// delegates with the same target and method compare equal.
        /// </summary>
        public void Dispose()
        {
            mToolBar.Dispose();
            mToolBar = null;
            jobRelation.Dispose();
            jobRelation = null;
            jobNodeTree.Dispose();
            jobNodeTree = null;

            mMainGrid = null;
            mGridColRelation = null;
            mGridColTree = null;

            mModul.Parent.ModulCountChanged -= new EventHandler(Parent_ModulCountChanged);
            mModul = null;   
        }
        
    }
}
