/*
 * Hosts an MDI monitoring window for one module. The window has a toolbar with toggle buttons, a
 * locate button with a menu, a job search box and flow status text. A popup filter offers three
 * cascading combo boxes (project, flow, module), and a GraphMoniPage fills the main area.
 * Assigning MModul is the central step: it compiles the flow for monitoring, syncs the combo boxes
 * and navigation menu, hands the module to the page, wires job events and loads the statistics
 * panel. After that, flow and module change events drive Refresh and LoadTotalDetailsPanel.
 * Double-clicking a job either switches this window to another module or focuses or opens another
 * window for the flow the job names.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ZalteVex;
using FensaNia;
using CIRResources;
using CIRUI;
using Monitor.Model;
using WPF.MDI;
using ToolTip = System.Windows.Controls.ToolTip;
using System.Linq;

namespace Monitor.UI
{
    /// <summary>
    /// 主监控页面
    /// 包括订阅树和订阅关系图
    /// </summary>
    public class UserControlGraphMoni:MoniWindowBase
    {
        #region 变量
        /// <summary>
        /// Module currently shown. Change it only through the MModul setter, which moves event
        /// subscriptions; nearly every handler reads it, so the constructor assigns it only after
        /// the page and combo boxes exist.
        /// </summary>
        private CData_Modul mModul;
        /// <summary>
        /// Created once in the constructor and reused for the window's lifetime; each MModul change
        /// pushes the new module into it rather than building a new page.
        /// </summary>
        private GraphMoniPage mGraphMoniPage;
        /// <summary>
        /// Job search box: PatternChanged fills its list by substring match, and DropDownClosed
        /// looks its Text up as a job name.
        /// </summary>
        private CIRToolBarComboBox comboBox;
        private CommandToolButton btnShowRelation;
        private CommandToolButton btnShowTree;
        private CommandToolButton btnShowLineage;
        private CommandToolButton btnRefresh;
        private CommandToolButton btnShowDesc;
        private CommandToolButton btnShowPanel;
        private CommandToolButton btnShowFilter;
        /// <summary>
        /// Its ToolTip text also records the current locate mode: stateButton_Click switches on it
        /// and mMenuItem_Click rewrites it.
        /// </summary>
        private CommandMenuButton stateButton;
        private TextBlock tbFlowState;
        private TextBlock tbCtlBatch;
        /// <summary>
        /// These combo boxes are created in CreateFilterPanel, not here; they must exist before the
        /// AppName, FlowName and ModulName setters run.
        /// </summary>
        private MonitorComboBox appComboBox;
        private MonitorComboBox tccComboBox;
        private MonitorComboBox flowComboBox;
        private MonitorComboBox modulComboBox;
        /// <summary>
        /// Filter popup; CreateFilterPanel sets it to close when the user clicks outside it.
        /// </summary>
        private Popup popupFilter = new Popup();
        private RowDefinition mRowModulNavigation = new RowDefinition() { Height = new GridLength(24) };
        #endregion

        #region  属性
        /// <summary>
        /// 激活时刷新
        /// </summary>
        public override void Refresh()
        {
            // Base refresh runs first, then the two labels are rebuilt from the owning flow's
            // current state.
            base.Refresh();

            // mModul.Parent.Parent is the flow that owns the module, the same chain the MModul
            // setter uses for FlowChanged.
            CData_Flow flow = mModul.Parent.Parent;

            // Timer flows have no run batch, so the batch label is cleared. For example, a Timer
            // flow shows only "定时器状态：…", while any other type shows "流程状态：…" plus "运行批次：…".
            if (flow.MFlowType == ETCCType.Timer)
            {
                tbFlowState.Text = string.Format("定时器状态：{0}", flow.MoniRunState);
                tbCtlBatch.Text = string.Empty;
            }
            else
            {
                tbFlowState.Text = string.Format("流程状态：{0}", flow.MoniRunState);
                tbCtlBatch.Text = string.Format("运行批次：{0}", flow.RunCtlBatch);
            }

        }
       
        #region
        /// <summary>
        /// 通过工程名称选择comboBox的内容
        /// </summary>
        public override string AppName
        {
            get
            {
                return base.AppName;
            }
            set
            {
                // The combo box is updated before the base value so both hold the same name. The
                // selection handlers write base.AppName directly, not this property, so a
                // selection change does not loop back into the combo box.
                appComboBox.CurrentItem = value;
                base.AppName = value;
            }
        }

        /// <summary>
        /// 通过class_name选择comboBox的内容
        /// </summary>
        public override string FlowName
        {
            get
            {
                return base.FlowName;
            }
            set
            {
                flowComboBox.CurrentItem = value;
                base.FlowName = value;
            }
        }

        /// <summary>
        /// 通过class_name选择comboBox的内容
        /// </summary>
        public override string ModulName
        {
            get
            {
                return base.ModulName;
            }
            set
            {
                modulComboBox.CurrentItem = value;
                base.ModulName = value;
                // The MModul setter assigns FlowName before ModulName, so by this point the title
                // shows both new names.
                MMdiChild.Title = string.Format("视图监控  {0} > {1}", FlowName, ModulName);
            }
        }
        #endregion

        /// <summary>
        /// 图形监控页
        /// </summary>
        public GraphMoniPage MGraphMoniPage
        {
            get
            {
                return mGraphMoniPage;
            }
        }

        /// <summary>
        /// 切换到订阅树形页
        /// </summary>
        public bool IsShowTree
        {
            set
            {
                // Keeps the page and the toolbar button's selected state in step when the view is
                // switched from code.
                MGraphMoniPage.MIsShowTree = value;
                btnShowTree.IsSelect = value;
            }
        }

        /// <summary>
        /// 切换到订阅关系页
        /// </summary>
        public bool IsShowRelation
        {
            set
            {
                MGraphMoniPage.MIsShowRelation = value;
                btnShowRelation.IsSelect = value;
            }
        }

        /// <summary>
        /// 自动选中节点
        /// 并滚动节点到选中
        /// </summary>
        public void ToSelectItem()
        {
            // The tree selects the item first, then the relation graph scrolls to the selected
            // node.
            mGraphMoniPage.MJobNodeTree.MTreeView.ToSelectedItem();
            mGraphMoniPage.MJobRelation.ScrollToSelected();
        }

        /// <summary>
        /// 当前监控的模块
        /// </summary>
        public CData_Modul MModul
        {
            get
            {
                return mModul;
            }
            set
            {
                // On the first assignment mModul is null, so the handler swap below is skipped.
                // Assigning the same module again does nothing at all, which avoids recompiling
                // and rewiring.
                if (mModul == null || mModul != value)
                {
                    if (mModul != null)
                    {
                        // Handlers are detached from the old module and its flow and attached to
                        // the new ones, so labels and statistics only react to the module being
                        // shown.
                        mModul.Parent.Parent.FlowChanged -= new EventHandler(Tcc_FlowChanged);
                        mModul.ModulChanged -= MModul_ModulChanged;
                        value.Parent.Parent.FlowChanged += new EventHandler(Tcc_FlowChanged);
                        value.ModulChanged += MModul_ModulChanged;
                    }
                    mModul = value;
                    // The flow is compiled for monitoring on every module change. The GXAndPos
                    // compile is guarded by the flag, which is set before the call, so this path
                    // runs it at most once per module.
                    Global.ZalteVex.CIRCompile.CompileOneFlowForMonitor(mModul.Parent.Parent);
                    if (!mModul.IsCompiledForGXAndPos)
                    {
                        mModul.IsCompiledForGXAndPos = true;
                        Global.ZalteVex.CIRCompile.CompileModulGXAndPos(mModul);
                    }
                    if (mModul != null)
                    {
                        // The navigation menu receives the tree and the module so it can show
                        // where the current module sits.
                        mCIRMenuNavigation.MTree = MModul.Parent.MTree;
                        mCIRMenuNavigation.MModul = MModul;
                    }
                    // These assignments go through the overridden properties, so the filter combo
                    // boxes follow. FlowName must precede ModulName because the ModulName setter
                    // builds the window title from both.
                    AppName = mModul.AppName;
                    FlowName = mModul.FlowName;
                    ModulName = mModul.ModulName;
                    mGraphMoniPage.MModul = mModul;
                    // When the job selection changes in the module's job container, the statistics
                    // panel is reloaded.
                    MModul.DataContainer_Job.SelectChanged += new EventHandler(DataContainer_Job_SelectChanged);
                    LoadTotalDetailsPanel();
                    // Carries the toolbar's current toggle state over to the new drawing, since
                    // the drawing does not read the button itself.
                    mGraphMoniPage.MJobRelation.MDrawFlow.IsShowDescriptionToName = btnShowDesc.IsSelect;
                    // Timer flows hide the lineage button and do not receive its state; every
                    // other flow type shows the button and copies its selection into the drawing.
                    if (mModul.Parent.Parent.MFlowType == ETCCType.Timer)
                    {
                        btnShowLineage.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        btnShowLineage.Visibility = Visibility.Visible;
                        mGraphMoniPage.MJobRelation.MDrawFlow.IsShowLineage = btnShowLineage.IsSelect;
                    }
                    if (mGraphMoniPage.MJobRelation != null && mGraphMoniPage.MJobRelation.MDrawFlow != null)
                    {
                        // Double-clicking a job in the relation drawing is routed to
                        // MDrawFlow_JobDubClik, which may switch modules or open another window.
                        mGraphMoniPage.MJobRelation.MDrawFlow.JobDubClik += new EventHandler(MDrawFlow_JobDubClik);
                    }
                }
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 加载统计面板
        /// </summary>
        private void LoadTotalDetailsPanel()
        {
            // A new data object is built on every call and replaces DataContext, instead of
            // updating fields in place. It combines the selected job with the module's per-state
            // counts. It is called on module change, selection change, a Total field change and a
            // CtlBatch change.
            DataClassJobStateTotal<CData_Job> data = new DataClassJobStateTotal<CData_Job>(mModul.DataContainer_Job.SelectedJob);

            data.NorunCount = mModul.NorunCount;
            data.WaitingUserCount = mModul.WaitingUserCount;
            data.WaitingCount = mModul.WaitingCount;
            data.RunningCount = mModul.RunningCount;
            data.ErrorCount = mModul.ErrorCount;
            data.FailCount = mModul.FailCount;
            data.SuccessCount = mModul.SuccessCount;
            data.IgnoreErrCount = mModul.IgnoreErrCount;
            data.OtherCount = mModul.OtherCount;
            data.TotalCount = mModul.TotalCount;


            TotalDetailsPanel.DataContext = data;
        }
        #endregion

        #region 事件

        /// <summary>
        /// 根据搜索模式搜索结果
        /// </summary>
        /// <param name="Pattern">搜索模式</param>
        /// <returns>搜索结果</returns>
        private List<CData_Job> GetSearchResult(string Pattern)
        {
            // Matching is case-insensitive because both sides are lowered. For example, the
            // pattern "Load" matches a job named "etl_load_1". An empty pattern never reaches
            // here, because CIRComboBox_PatternChanged cancels it first.
            List<CData_Job> result = (List<CData_Job>)mModul.DataContainer_Job.JobNodes().FindAll(delegate(CData_Job c)
            {
                return c.Name.ToLower().Contains(Pattern.ToLower());
            }
            );

            return result;
        }

        /// <summary>
        /// Clicks on the statistics panel trigger no action in this window.
        /// </summary>
        public override void OnTotalPanelClick()
        {
        }
        /// <summary>
        /// 选择了对象变化
        /// </summary>
        /// <param name="sender">引发方法的对象</param>
        /// <param name="e">参数列表</param>
        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            // The box's text is looked up as a job name. If no job matches, for example when a
            // partial pattern is still typed in the box, the selection and view stay unchanged.
            string name = comboBox.Text;

            CData_Job job = mModul.DataContainer_Job.GetByName(name);

            if (job != null)
            {
                mModul.DataContainer_Job.SelectedJob = job;

                // Moves both the tree and the relation graph to the newly selected job.
                Commands.CMDRelationAndTreeToSelected.RunWithReport();
            }
        }


        /// <summary>
        /// 动态搜索
        /// </summary>
        /// <param name="sender">引发方法的对象</param>
        /// <param name="args">参数列表</param>
        protected void CIRComboBox_PatternChanged(object sender, CIRToolBarComboBox.AutoCompleteArgs args)
        {
            // An empty pattern would match every name under Contains, so binding is cancelled
            // instead of listing all jobs.
            if (string.IsNullOrEmpty(args.Pattern))
            {
                args.CancelBinding = true;
                return;
            }

            args.DataSource = GetSearchResult(args.Pattern);

        }

        /// <summary>
        /// 鼠标双击节点
        /// </summary>
        /// <param name="sender">引发方法的对象</param>
        /// <param name="e">参数列表</param>
        void MDrawFlow_JobDubClik(object sender, EventArgs e)
        {
            // The action depends on TypeName. "include" switches this window to the module named
            // after the job. A "monitcc" job node opens the flow named by its parameter value.
            // "flow" opens the flow named by ProgName. Any other type shows the job's attributes.
            // Nothing happens when no job is selected.
            CData_Job job = mModul.DataContainer_Job.SelectedJob;

            if (job != null)
            {
                if (job.TypeName == "include")
                {
                    // The include target is looked up by the job's name through
                    // job.Parent.Parent.Parent. Switching goes through the MModul setter, so this
                    // same window recompiles and rewires for that module.
                    CData_Modul curModul = job.Parent.Parent.Parent.GetByName(job.Name);
                    if (curModul != null)
                    {
                        MModul = curModul;
                    }
                }
                else if (job.NodeAttr == EJobNodeAttr.jnaJobNode && job.TypeName == "monitcc")
                {
                    // Find returns the first flow whose FlowName equals the parameter value
                    // exactly, or null if none does.
                    CData_Flow curFlow = Global.ZalteVex.GetAllCData_Flow().Find(delegate(CData_Flow c)
                    {
                        return c.FlowName == job.Para.value;
                    });
                    if (curFlow == null)
                    {
                        CIRMessageBox.ShowInfo("不存在控制容器" + job.Para.value);
                        return;
                    }
                    //查找是否已经存在图了，在,
                    OpenFlowGraph(curFlow, job.Para.value);
                }
                else if (job.TypeName == "flow")
                {
                    // Works the same as the "monitcc" branch, except the flow name comes from
                    // ProgName.
                    CData_Flow curFlow = Global.ZalteVex.GetAllCData_Flow().Find(delegate(CData_Flow c)
                    {
                        return c.FlowName == job.ProgName;
                    });
                    if (curFlow == null)
                    {
                        CIRMessageBox.ShowInfo("不存在流程" + job.ProgName);
                        return;
                    }

                    OpenFlowGraph(curFlow, job.ProgName);
                }
                else
                {
                    Commands.CMDShowJobAttribute.RunWithReport();
                }

            }

        } 

        /// <summary>
        /// 打开流程视图，已打开时激活
        /// </summary>
        /// <param name="flow"></param>
        /// <param name="flowname"></param>
        private void OpenFlowGraph(CData_Flow flow, string flowname)
        {
            #region 加载条件
            // Scans the MDI children for a graph window whose FlowName equals flowname and stops
            // at the first match. A window's FlowName follows its current module, so a window that
            // was switched to another flow will not match.
            UserControlGraphMoni ucMoniGraph = null;
            MdiChild child = null;
            for (int i = 0; i < Global.MainForm.MMdiManager.MMdiContainer.Children.Count; i++)
            {
                if (Global.MainForm.MMdiManager.MMdiContainer.Children[i] != null)
                {
                    MdiChild child1 = Global.MainForm.MMdiManager.MMdiContainer.Children[i];
                    if (child1 != null && (child1.Content is UserControlGraphMoni))
                    {
                        UserControlGraphMoni moniWindow = child1.Content as UserControlGraphMoni;
                        if (moniWindow != null && moniWindow.FlowName == flowname)
                        {
                            child = child1;
                            ucMoniGraph = moniWindow;
                            break;
                        }
                    }
                }
            }
            #endregion

            if (ucMoniGraph != null)
            {
                // Activates the existing window and returns, so each flow gets at most one window
                // from this path.
                child.Focus();

                return;
            }

            // A new window starts on the flow's StartModul; its constructor compiles the flow and
            // binds everything through MModul.
            ucMoniGraph = new UserControlGraphMoni(flow.StartModul);
            Global.MainForm.MMdiManager.AddCommonForm(ucMoniGraph);
            // Clears the status bar once the window has been added.
            Global.MainForm.MStatusBar.Reset();
        }



        private void btnShowTree_Click(object sender, EventArgs e)
        {
            // Passes the button's selection state to the page, which shows or hides the tree.
            mGraphMoniPage.MIsShowTree = btnShowTree.IsSelect;
        }

        private void btnShowRelation_Click(object sender, EventArgs e)
        {
            // Passes the button's selection state to the page, which shows or hides the relation
            // graph.
            mGraphMoniPage.MIsShowRelation = btnShowRelation.IsSelect;
        }

        /// <summary>
        /// 鼠标按下时聚焦搜索框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControlGraphMoni_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press inside the control moves keyboard focus to the search box.
            comboBox.Focus();
        }
        #endregion

        #region 构造
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="modul">对应的模块对象</param>
        public UserControlGraphMoni(CData_Modul modul)
            : base(EMoniWindowsType.MoniGraph, Global.ZalteVex,"视图监控")
        {
            ((Grid)Content).Margin = new Thickness(0);

            // The statistics panel button starts selected, matching the Loaded handler, which
            // shows the details panel.
            btnShowPanel = new CommandToolButton() { Margin = new Thickness(4,2,4,2) };
            btnShowPanel.MECommonICON = ECommonICON.BMMdiShowTotalPanel;
            btnShowPanel.HasSelect = true;
            btnShowPanel.IsSelect = true;
            btnShowPanel.ToolTip = "切换统计面板";
            btnShowPanel.Click += btnShowPanel_Click;

            // The description toggle starts selected; the MModul setter copies its state into the
            // drawing.
            btnShowDesc = new CommandToolButton() { Margin = new Thickness(4, 0, 4, 0) };
            btnShowDesc.MECommonICON = ECommonICON.BMShowDesc;
            btnShowDesc.HasSelect = true;
            btnShowDesc.ToolTip = "切换显示备注";
            btnShowDesc.IsSelect = true;
            btnShowDesc.Click += btnShowDesc_Click;

            // Lineage highlighting starts off; it is only applied to flows that are not Timer
            // flows.
            btnShowLineage = new CommandToolButton() { Margin = new Thickness(4, 0, 4, 0) };
            btnShowLineage.MECommonICON = ECommonICON.BMShowLineage;
            btnShowLineage.HasSelect = true;
            btnShowLineage.IsSelect = false;
            btnShowLineage.ToolTip = "突出血缘关系";
            btnShowLineage.Click += btnShowLineage_Click;

            // The refresh button is bound directly to its command, so no Click handler is attached
            // here.
            btnRefresh = new CommandToolButton(ECommonICON.BMMdiRefreshMonitor, Commands.CMDResourceTreeRefresh) { Margin = new Thickness(4, 0, 4, 0), ToolTip = "全量刷新运行状态" };

            // Starts in "next active" mode. The tooltip must equal one of the three menu headers,
            // because stateButton_Click switches on that text.
            stateButton = new CommandMenuButton("到当前活动项", Commands.CMDRelationAndTreeToNextActive, ECommonICON.BMRelationNextActive);
            stateButton.ToolTip = "到当前活动项";
            stateButton.Click += stateButton_Click;

            // All three menu items share mMenuItem_Click, which retargets stateButton according to
            // the clicked header.
            CommandContextMenu menu = new CommandContextMenu();

            CommandMenuItem mMenuItem = new CommandMenuItem();
            mMenuItem.Header = "到当前活动项";
            mMenuItem.Click += new RoutedEventHandler(mMenuItem_Click);
            mMenuItem.Command = Commands.CMDRelationAndTreeToNextActive;
            menu.Items.Add(mMenuItem);

            mMenuItem = new CommandMenuItem();
            mMenuItem.Header = "到当前选中项";
            mMenuItem.Click += new RoutedEventHandler(mMenuItem_Click);
            mMenuItem.Command = Commands.CMDRelationAndTreeToSelected;
            menu.Items.Add(mMenuItem);

            mMenuItem = new CommandMenuItem();
            mMenuItem.Header = "到当前错误项";
            mMenuItem.Click += new RoutedEventHandler(mMenuItem_Click);
            mMenuItem.Command = Commands.CMDRelationAndTreeToErroItem;
            menu.Items.Add(mMenuItem);

            stateButton.Menu = menu;

            TextBlock tblock = new TextBlock();
            tblock.Text = "搜索节点：";
            tblock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tblock.TextTrimming = System.Windows.TextTrimming.CharacterEllipsis;
            tblock.TextWrapping = System.Windows.TextWrapping.NoWrap;
            tblock.TextAlignment = System.Windows.TextAlignment.Left;
            // DisplayMemberPath "Name" shows each CData_Job's Name from the list built by
            // GetSearchResult.
            comboBox = new CIRToolBarComboBox();
            comboBox.DisplayMemberPath = "Name";
            comboBox.Width = 200;
            comboBox.Height = 20;


            BrushConverter cv = new BrushConverter();

            Grid mManualGrid = new Grid
            {
                Background = (Brush)cv.ConvertFromString("#BCC7D8")
            };
          
            // The toolbar grid becomes the base window's filter area. Its single auto-height row
            // holds both the left toolbar panel and the right-aligned filter bar in the same cell.
            FilterArea = new UserControl() { Content = mManualGrid };
            mManualGrid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });
            StackPanel panel = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Left };

            mManualGrid.Children.Add(panel);

            panel.Children.Add(btnShowPanel);
            panel.Children.Add(btnShowDesc);
            panel.Children.Add(btnShowLineage);
            panel.Children.Add(btnRefresh);
            panel.Children.Add(stateButton);
            panel.Children.Add(new UserControlSeparator());
            panel.Children.Add(tblock);
            panel.Children.Add(comboBox);
            panel.Children.Add(new UserControlSeparator());

            tbFlowState = new TextBlock();

            panel.Children.Add(tbFlowState);
            tbFlowState.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tbFlowState.TextTrimming = System.Windows.TextTrimming.CharacterEllipsis;
            tbFlowState.TextWrapping = System.Windows.TextWrapping.NoWrap;
            tbFlowState.TextAlignment = System.Windows.TextAlignment.Left;

            tbCtlBatch = new TextBlock
            {
                Margin = new Thickness(10, 0, 0, 0)
            };

            panel.Children.Add(tbCtlBatch);
            tbCtlBatch.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tbCtlBatch.TextTrimming = System.Windows.TextTrimming.CharacterEllipsis;
            tbCtlBatch.TextWrapping = System.Windows.TextWrapping.NoWrap;
            tbCtlBatch.TextAlignment = System.Windows.TextAlignment.Left;

                // Right-aligned in the same grid cell as the main panel, so the filter button sits
                // at the far end of the toolbar.
                StackPanel filterBar = new StackPanel
                {
                    Orientation = Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    Margin = new Thickness(0, 0, 0, 4)
                };
                
            mManualGrid.Children.Add(filterBar);
      
            btnShowFilter = new CommandToolButton() { Margin = new Thickness(4, 2, 4, 2) };
            btnShowFilter.MECommonICON = ECommonICON.BMFilter;
            btnShowFilter.Click += btnShowFilter_Click;
            filterBar.Children.Add(btnShowFilter);

            // Must run before the SelectionChanged subscriptions and before MModul is set, because
            // it creates the three combo boxes both of them use.
            CreateFilterPanel();

            // The page starts with the tree hidden.
            mGraphMoniPage = new GraphMoniPage(modul) { MIsShowTree = false };
            
            MainArea = mGraphMoniPage;

            // Handlers are attached after ComboBoxBind has filled the project list, so that
            // initial bind does not run them.
            appComboBox.SelectionChanged += new SelectionChangedEventHandler(appComboBox_SelectionChanged);
            flowComboBox.SelectionChanged += new SelectionChangedEventHandler(flowComboBox_SelectionChanged);
            modulComboBox.SelectionChanged += new SelectionChangedEventHandler(modulComboBox_SelectionChanged);
            comboBox.DropDownClosed += comboBox_DropDownClosed;
            comboBox.PatternChanged += CIRComboBox_PatternChanged;
            this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(UserControlGraphMoni_MouseDown);
            this.Loaded += UserControlGraphMoni_Loaded;
            // Assigned last, once the page, buttons and combo boxes all exist, because the setter
            // writes to each of them.
            MModul = modul;
            // This subscribes to the module passed to the constructor and its flow; the MModul
            // setter moves both handlers when another module is shown.
            MModul.Parent.Parent.FlowChanged +=new EventHandler(Tcc_FlowChanged);
            MModul.ModulChanged += MModul_ModulChanged;
         
        }

        /// <summary>
        /// 创建过滤器面板
        /// </summary>
        private void CreateFilterPanel()
        {
            // The children placed below use rows 0 to 4 (close button, message, project, flow,
            // module) and columns 0 to 1.
            MonitorGrid grid = new MonitorGrid(5, 2);

           
            Border bord = new Border
            {
                Background = (Brush)new BrushConverter().ConvertFromString("#EEEEEE"),
                Child = grid, BorderBrush = Brushes.LightGray,
                BorderThickness = new Thickness(1), Padding = new Thickness(50, 0, 50, 20)
            };


            // Closes when the user clicks outside it, and opens to the right of the filter button.
            popupFilter.StaysOpen = false;
            popupFilter.IsOpen = false;
            popupFilter.PlacementTarget = btnShowFilter;
            popupFilter.Placement = PlacementMode.Right;
            popupFilter.Child = bord;


            // The border's right padding is 50, so a right margin of -48 places the close button 2
            // units inside the border edge.
            CIRHeaderedFormCloseButton close = new CIRHeaderedFormCloseButton() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                Margin = new Thickness(0, 2, -48, 2) };
            grid.Children.Add(close);
            close.SetValue(Grid.ColumnSpanProperty, 2);
            close.Click += CloseFitler_Click;

            TextBlock message = new TextBlock()
            {
                Text = "请选择模块视图过滤条件：",
                Margin = new Thickness(0, 10, 0, 10)
            };
            grid.Children.Add(message);
            message.SetValue(Grid.RowProperty, 1);
            message.SetValue(Grid.ColumnSpanProperty, 2);

            CIRTextBlock tbApp = new CIRTextBlock
            {
                Text = "工程名称",
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                FontFamily = new FontFamily("微软雅黑")
            };
            grid.Children.Add(tbApp);
            tbApp.SetValue(Grid.RowProperty, 2);
            tbApp.SetValue(Grid.ColumnProperty, 0);


            // The project and flow boxes are read-only, so only listed items can be chosen.
            appComboBox = new MonitorComboBox
            {
                Width = 200,
                Margin = new Thickness(10),
                IsReadOnly = true,
                
                FontFamily = new FontFamily("微软雅黑")
            };
            grid.Children.Add(appComboBox);
            appComboBox.SetValue(Grid.RowProperty, 2);
            appComboBox.SetValue(Grid.ColumnProperty, 1);

            CIRTextBlock tbFlow = new CIRTextBlock
            {
                Text = "容器名称",
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                FontFamily = new FontFamily("微软雅黑")
            };
            grid.Children.Add(tbFlow);
            tbFlow.SetValue(Grid.RowProperty, 3);
            tbFlow.SetValue(Grid.ColumnProperty, 0);

            flowComboBox = new MonitorComboBox
            {
                Width = 200,
                Margin = new Thickness(10),
                IsReadOnly = true,
                
                FontFamily = new FontFamily("微软雅黑")
            };
            grid.Children.Add(flowComboBox);
            flowComboBox.SetValue(Grid.RowProperty, 3);
            flowComboBox.SetValue(Grid.ColumnProperty, 1);


            CIRTextBlock tbModul = new CIRTextBlock
            {
                Text = "模块名称",
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
            grid.Children.Add(tbModul);
            tbModul.SetValue(Grid.RowProperty, 4);
            tbModul.SetValue(Grid.ColumnProperty, 0);

            modulComboBox = new MonitorComboBox
            {
                Width = 200,
                Margin = new Thickness(10)
            };
            grid.Children.Add(modulComboBox);
            modulComboBox.SetValue(Grid.RowProperty, 4);
            modulComboBox.SetValue(Grid.ColumnProperty, 1);


            // Only the project list is bound here; the flow and module lists fill in as selections
            // cascade.
            ComboBoxBind();
        }
        #endregion 构造

        private void CloseFitler_Click(object sender, EventArgs e)
        {
            // Hides the filter popup when its close button is clicked.
            popupFilter.IsOpen = false;
        }


        #region 事件

        /// <summary>
        /// 当前选中的节点状态发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataContainer_Job_SelectChanged(object sender, EventArgs e)
        {
            // Each change in job selection rebuilds the statistics panel for the newly selected
            // job.
            LoadTotalDetailsPanel();
        }

        /// <summary>
        /// 当前选中的节点状态发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MModul_ModulChanged(object sender, EventArgs e)
        {
            // Only changes to the Total field reload the statistics; other module field changes
            // are ignored.
            EventModulFieldValueChangeArgs args = e as EventModulFieldValueChangeArgs;

            if (sender is CData_Modul && args != null && args.ModulFieldID == EModulFieldID.Total)
            {
                LoadTotalDetailsPanel();
            }
        }

        /// <summary>
        /// 当前流程信息变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Tcc_FlowChanged(object sender, EventArgs e)
        {
            //被修改的属性
            EventFlowFieldValueChangeArgs args = e as EventFlowFieldValueChangeArgs;
            // Any change to a flow field refreshes the status labels, and a CtlBatch change also
            // reloads the statistics panel.
            if (sender is CData_Flow && args != null)
            {
                Refresh();
                if (args.FlowFieldID == EFlowFieldID.CtlBatch)//修改了最大运行批次
                {
                    LoadTotalDetailsPanel();
                }
            }
        }

        /// <summary>
        /// 选择了工程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 

        void appComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The flow list is rebuilt for the chosen project first. base.AppName bypasses the
            // override, so the combo box is not set again.
            FlowComboBoxBind();
            base.AppName = appComboBox.CurrentItem;
        }

        /// <summary>
        /// 类型发送变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tccComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null TCCType means no type filter in FlowComboBoxBind, which runs after it is set.
            base.TCCType = (ETCCType?)tccComboBox.SelectedValue;
            // Rebuilds the flow list using the type filter that was just stored.
            FlowComboBoxBind();
        }

        /// <summary>
        /// 选择了控制流程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void flowComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The module list is rebuilt for the chosen flow, then the name is stored through base
            // so the combo box is not set again.
            modulComboBoxBind();
            base.FlowName = flowComboBox.CurrentItem;
        }

        /// <summary>
        /// 选择了模块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void modulComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // When a module item is selected the window switches to it. Otherwise only the name is
            // recorded.
            CData_Modul modul = modulComboBox.SelectedCIRItem as CData_Modul;
            //绑定模块改变
            if (modul != null)
            {
                MModul = modul;
            }
            base.ModulName = modulComboBox.CurrentItem;
        }

        /// <summary>
        /// 绑定第一个下拉框
        /// </summary>
        private void ComboBoxBind()
        {
            //获取各自APP
            List<CData_App> apps = Global.ZalteVex.GetAllCData_App();
            // The project list is bound with AppName as the displayed member.
            appComboBox.DataBind(apps, "AppName");
        }

        /// <summary>
        /// 绑定第二个下拉框
        /// </summary>
        private void FlowComboBoxBind()
        {
            List<CData_Flow> flows = new List<CData_Flow>();
            CData_App app = appComboBox.SelectedCIRItem as CData_App;
            if (app != null)
            {
                // A null TCCType keeps every flow type. For example, with project "A" and TCCType
                // Timer, only Timer flows whose AppName is "A" remain. With no project selected
                // the list is empty.
                flows = Global.ZalteVex.GetAllCData_Flow().Where(c => (TCCType == null || c.MFlowType == TCCType) && c.AppName == app.AppName).ToList();
            }
            flowComboBox.DataBind(flows, "FlowName");

        }

        /// <summary>
        /// 绑定第三个下接框
        /// </summary>
        private void modulComboBoxBind()
        {
            // The list stays empty when no flow is selected, which clears the module combo box.
            List<CData_Modul> modules = new List<CData_Modul>();
            CData_Flow flow = flowComboBox.SelectedCIRItem as CData_Flow;
            if (flow != null)
            {
                // Modules are matched only by flow name, not by project.
                modules = Global.ZalteVex.GetAllCData_Modul().Where(c => c.FlowName == flow.FlowName).ToList();
            }
            modulComboBox.DataBind(modules, "ModulName");
        }

        /// <summary>
        /// 加载时加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControlGraphMoni_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows the details panel once the control is loaded, matching the initial state of
            // btnShowPanel.
            IsShowDetailsPanel = true;
        }
        /// <summary>
        /// Created with the window; the MModul setter gives it the current tree and module.
        /// </summary>
        private CIRMenuNavigation mCIRMenuNavigation = new CIRMenuNavigation();

        /// <summary>
        /// 定位按钮单击事件
        /// </summary>
        /// <param name="sender">引发方法的对象</param>
        /// <param name="e">参数列表</param>
        private void stateButton_Click(object sender, EventArgs e)
        {
            // Runs the command that matches the current tooltip text. Text that matches none of
            // the three headers does nothing.
            switch (stateButton.ToolTip.ToString())
            {
                case "到当前活动项":
                    Commands.CMDRelationAndTreeToNextActive.RunWithReport();
                    break;
                case "到当前选中项":
                    Commands.CMDRelationAndTreeToSelected.RunWithReport();
                    break;
                case "到当前错误项":
                    Commands.CMDRelationAndTreeToErroItem.RunWithReport();
                    break;
            }
        }

        /// <summary>
        /// 定位菜单子项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Changes stateButton's icon, command and tooltip to the chosen mode, so later button
            // clicks use it.
            CommandMenuItem item = sender as CommandMenuItem;
            switch (item.Header.ToString())
            {
                case "到当前活动项":
                    stateButton.MECommonICON = ECommonICON.BMRelationNextActive;
                    stateButton.Command = Commands.CMDRelationAndTreeToNextActive;
                    break;
                case "到当前选中项":
                    stateButton.MECommonICON = ECommonICON.BMRelationCurrItem;
                    stateButton.Command = Commands.CMDRelationAndTreeToSelected;
                    break;
                case "到当前错误项":
                    stateButton.MECommonICON = ECommonICON.BMRelationErroItem;
                    stateButton.Command = Commands.CMDRelationAndTreeToErroItem;
                    break;
            }
            stateButton.ToolTip = item.Header.ToString();
        }

        void btnShowDesc_Click(object sender, EventArgs e)
        {
            // Applies the description toggle to the current drawing only; the MModul setter
            // reapplies it after a module switch.
            mGraphMoniPage.MJobRelation.MDrawFlow.IsShowDescriptionToName = btnShowDesc.IsSelect;
        }

        void btnShowPanel_Click(object sender, EventArgs e)
        {
            // Shows or hides the details panel according to the button's state.
            IsShowDetailsPanel = btnShowPanel.IsSelect;
        }

        void btnShowLineage_Click(object sender, EventArgs e)
        {
            // Applies the lineage toggle to the current drawing.
            mGraphMoniPage.MJobRelation.MDrawFlow.IsShowLineage = btnShowLineage.IsSelect;
        }

        private void btnShowFilter_Click(object sender, EventArgs e)
        {
            // Opens the filter popup; it closes again on an outside click or through its close
            // button.
            popupFilter.IsOpen = true;
        }
        
        /// <summary>
        /// 模块选择改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mCIRMenuNavigation_Click(object sender, EventArgs e)
        {
           
            // A wait message covers the switch. The module only changes when the clicked item
            // carries a module different from the current one, and the wait state and status bar
            // are reset in every case.
            Global.MainForm.MStatusBar.SetWaitText("正在加载...");
          
           
            if (sender is CIRMenuNavigation)
            {
                CData_Modul modul = (sender as CIRMenuNavigation).ClickData;
                if (modul != null && MModul != modul)
                {
                    //绑定模块改变
                    MModul = modul;
                }
            }
            CIRApplication.SetWait(false, sender);

             Global.MainForm.MStatusBar.Reset();


        }
        #endregion
    }



}
