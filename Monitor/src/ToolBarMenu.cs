/*
 * Builds the Monitor module's toolbars and its top-level menus, and opens the job log dialog. Each
 * toolbar class adds its buttons in its constructor, and MonitorToolBarContainer creates four
 * toolbars and stacks them in a fixed order. The menu classes bind captions, icons and shared
 * Commands entries. Some menus borrow items from other command menus by moving them across.
 * WindowMenu keeps a trailing block of entries, one for each open MDI child, in step with the
 * MdiManager through the child's added, closed and focus events. ShowJobLogCommand picks a job and
 * a date filter from its parameter, the current selection or the topmost MDI window before it
 * shows a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Monitor.Control;
using ZalteVex;
using CIRComm;
using CIRUI;
using CIRResources;
using FensaNia;
using Monitor.UI;
using WPF.MDI;
using System.ComponentModel;

namespace Monitor
{
    #region ToolBar

    /// <summary>
    /// Toolbar with two buttons, one opening Admin and one opening Designer, with a separator
    /// between them.
    /// </summary>
    public class MonitorToolBar0 : CIRMainToolBar
    {
        public MonitorToolBar0()
        {
            this.Name = "MonitorToolBar0";
            // Grid.Row and Grid.Column are attached values that only take effect when the parent
            // panel is a Grid. Every toolbar here and the container ask for row 1, column 0.
            this.SetValue(Grid.RowProperty, 1);
            this.SetValue(Grid.ColumnProperty, 0);
            // Buttons appear in the order they are added, so the separator added next sits between
            // the Admin and Designer buttons.
            this.AddCommandToolButton(Commands.CMDMonitorToAdmin, ECommonICON.BMAdmin, "打开 Admin 【管理员】");
            this.AddChild(new UserControlSeparator());
            this.AddCommandToolButton(Commands.CMDMonitorToDesigner, ECommonICON.BMDesigner, "打开 Designer");
        }
    }

    /// <summary>
    /// Toolbar holding the resource search controls, the optional overview button and the unread
    /// message button.
    /// </summary>
    public class MonitorToolBar4 : CIRMainToolBar
    {
        private CommandToolButton mBtnToolBar;

        public CommandToolButton MBtnStatusBar
        {
            get { return mBtnStatusBar; }
        }
        private CommandToolButton mBtnStatusBar;

        public CommandToolButton MBtnToolBar
        {
            get { return mBtnToolBar; }
        }

        bool isShow = false;

        /// <summary>
        /// IsShow maps to Visibility: false gives Collapsed, so the bar takes no layout space, and
        /// true gives Visible. The getter returns the field, so a Visibility set directly on the
        /// control is not reflected here.
        /// </summary>
        public bool IsShow
        {
            get { return isShow; }
            set
            {
                isShow = value;
                if (isShow == false)
                {
                    this.Visibility = Visibility.Collapsed;
                    return;
                }
                else
                {
                    this.Visibility = Visibility.Visible;
                }
            }
        }
        ToolBarSearchTextBlock searchBox;
        /// <summary>
        /// Adds the controls in display order. The file search button, the search box's icon click
        /// and its Entered event all go to SearchBox_Entered, so each of the three runs the
        /// resource query on the box's current text.
        /// </summary>
        void MoniButton()
        {
            CommandToolButton btn1;
            // The command is null here, so the button does nothing unless the Click handler below
            // is attached.
            btn1 = this.AddCMDButton(null, ECommonICON.BMSearchFromFile, "从文件中查找");
            // The handler reads searchBox.Text when it is clicked, not now, so attaching it before
            // searchBox is created is fine.
            btn1.Click += new EventHandler(SearchBox_Entered);
            this.AddBlank(5);
            searchBox = new ToolBarSearchTextBlock();
            // Fixed size of 240 by 20 with a 2-pixel margin on every side, so the box does not
            // stretch with the toolbar.
            searchBox.Width = 240;
            searchBox.Height = 20;
            searchBox.Margin = new Thickness(2);
            searchBox.ICONSource = CIRResources.SImageManager.ImageManager.CommonICON(ECommonICON.BMSearch).Source;
            searchBox.IconClick += new EventHandler(SearchBox_Entered);
            searchBox.Entered += new EventHandler(SearchBox_Entered);
            this.AddChild(searchBox);
            this.AddChild(new UserControlSeparator());
            // The overview monitor button is only added under an advanced licence, so mbtnHome
            // stays null otherwise.
            if (CIRGlobal.License.IsAdvance == ECtlBool.True)
                this.mbtnHome = this.AddCommandToolButton(Commands.CMDGlobalMoni, ECommonICON.BMHome, "概要监控");
            // mbtnMessage is assigned before the subscription on the next line, so
            // Message_PropertyChanged never sees it unset.
            this.mbtnMessage = this.AddCommandToolButton(Commands.CMDShowMessage, ECommonICON.NewMessage, "没有新消息");
            // Global.Message raises change notifications. This toolbar listens to them to keep the
            // message button's tooltip and animation in step with the unread count.
            Global.Message.PropertyChanged += new PropertyChangedEventHandler(Message_PropertyChanged);
        }

        /// <summary>
        /// Only changes to Count matter. For example, a Count of 3 sets the tooltip to say there
        /// are 3 unread messages and starts the animation. A Count of 0 stops the animation and
        /// restores the no-new-messages tooltip.
        /// </summary>
        void Message_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Count")
            {
                if (Global.Message.Count > 0)
                {
                    mbtnMessage.ToolTip = string.Format("您有{0}条未读消息", Global.Message.Count);
                    mbtnMessage.IsAnimation = true;
                }
                else
                {
                    mbtnMessage.IsAnimation = false;
                    mbtnMessage.ToolTip = "没有新消息";

                }
            }
        }


        /// <summary>
        /// Shared by the search button, the icon and the Enter key. It passes the box text as the
        /// command parameter, and RunWithReport reports failures from the query command.
        /// </summary>
        void SearchBox_Entered(object sender, EventArgs e)
        {
            Commands.CMDShowResourceQuery.RunWithReport(searchBox.Text);
        }

        /// <summary>
        /// Sets the name and grid cell, builds the buttons, then sets IsShow to true so the field
        /// and Visibility agree from the start.
        /// </summary>
        void InitToolBar()
        {
            this.Name = "MonitorToolBar4";
            this.SetValue(Grid.RowProperty, 1);
            this.SetValue(Grid.ColumnProperty, 0);
            MoniButton();
            this.IsShow = true;
        }

        /// <summary>
        /// Message button read by Message_PropertyChanged when the count changes.
        /// </summary>
        CommandToolButton mbtnMessage;

        public MonitorToolBar4()
        {
            InitToolBar();
        }

        CommandToolButton mbtnHome;
    }

    /// <summary>
    /// Toolbar with the toolbar and status bar toggles, the resource and window list views, and the
    /// three MDI arrange commands.
    /// </summary>
    public class MonitorToolBar3 : CIRMainToolBar
    {
        private CommandToolButton mBtnToolBar;

        public CommandToolButton MBtnStatusBar
        {
            get { return mBtnStatusBar; }
        }
        private CommandToolButton mBtnStatusBar;

        public CommandToolButton MBtnToolBar
        {
            get { return mBtnToolBar; }
        }

        CommandToolButton mbtnMessage;

        bool isShow = false;

        public bool IsShow
        {
            get { return isShow; }
            set
            {
                isShow = value;
                if (isShow == false)
                {
                    this.Visibility = Visibility.Collapsed;
                    return;
                }
                else
                {
                    this.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// A 3-pixel blank leads, then the view buttons, a separator and the arrange buttons, in
        /// that display order.
        /// </summary>
        void MoniButton()
        {
            this.AddBlank(3);
            // A select button carries two tooltips, one for each state. HasSelect turns on the
            // selectable state, and IsSelect starts it selected, which agrees with ViewMenu's
            // toolbar item starting checked.
            this.mBtnToolBar = this.AddCommandSelectButton(Commands.CMDShowModuleToolBar, ECommonICON.BMToolBar, "隐藏工具栏", "显示工具栏");
            this.mBtnToolBar.HasSelect = true;
            this.mBtnToolBar.IsSelect = true;

            this.AddCommandToolButton(Commands.CMDShowModuleFlowResource, ECommonICON.BMResourceTree, "在线资源视图");
            this.AddCommandToolButton(Commands.CMDShowModuleWindowsList, ECommonICON.BMWindowsList, "窗口列表");
            // The status bar toggle starts selected in the same way, which agrees with ViewMenu's
            // status bar item starting checked.
            this.mBtnStatusBar = this.AddCommandSelectButton(Commands.CMDShowModuleStatusBar, ECommonICON.BMStatusBar, "隐藏状态栏", "显示状态栏");
            this.mBtnStatusBar.HasSelect = true;
            this.mBtnStatusBar.IsSelect = true;
            this.AddChild(new UserControlSeparator());
            // These arrange commands are the same Commands entries that WindowMenu uses, so the
            // toolbar and the menu act on the same MDI layout.
            this.AddCommandToolButton(Commands.CMDMdiHorizontal, ECommonICON.BMMdiHorizontal, "横向排列");
            this.AddCommandToolButton(Commands.CMDMdiVertical, ECommonICON.BMMdiVertical, "纵向排列");
            this.AddCommandToolButton(Commands.CMDMdiCascade, ECommonICON.BMMdiCascade, "层叠");
        }

        /// <summary>
        /// Same start-up order as MonitorToolBar4: name and grid cell, then the buttons, then
        /// IsShow set to true to make the bar visible.
        /// </summary>
        void InitToolBar()
        {
            this.Name = "MonitorToolBar3";
            this.SetValue(Grid.RowProperty, 1);
            this.SetValue(Grid.ColumnProperty, 0);
            MoniButton();
            this.IsShow = true;
        }


        public MonitorToolBar3()
        {
            InitToolBar();
        }
    }

    /// <summary>
    /// The four toolbars are created by field initializers, which run before the constructor body.
    /// They are then added in the order 0, 1, 3, 4, which is the order they appear in the
    /// container.
    /// </summary>
    public class MonitorToolBarContainer : CIRToolBarContainer
    {
        private MonitorToolBar0 mCIRMainToolBar0 = new MonitorToolBar0();
        private MonitorToolBar1 mCIRMainToolBar1 = new MonitorToolBar1();
        private MonitorToolBar3 mCIRMainToolBar3 = new MonitorToolBar3();
        private MonitorToolBar4 mCIRMainToolBar4 = new MonitorToolBar4();
        /// <summary>
        /// Only toolbar 3 is exposed, so callers can reach its toolbar and status bar toggle
        /// buttons.
        /// </summary>
        public MonitorToolBar3 MCIRMainToolBar
        {
            get { return mCIRMainToolBar3; }
        }

        void InitBar()
        {
            this.AddChild(mCIRMainToolBar0);
            this.AddChild(mCIRMainToolBar1);
            this.AddChild(mCIRMainToolBar3);
            this.AddChild(mCIRMainToolBar4);
        }

        public MonitorToolBarContainer()
        {
            this.SetValue(Grid.RowProperty, 1);
            this.SetValue(Grid.ColumnProperty, 0);
            this.InitBar();
        }
    }

    #endregion

    #region Menu

    /// <summary>
    /// Opens JobLogDialogWindow for one job with a date filter picked from the parameter or from
    /// the window the user is looking at.
    /// </summary>
    public class ShowJobLogCommand : CommandBase
    {

        /// <summary>
        /// Uses the same job lookup as RunWithReport. A filter supplies its Job, and a CData_Job is
        /// taken as is. Any other parameter, and a filter whose Job is null, fall back to
        /// SelectedJob. Keep the two lookups identical, or the command could be enabled and then
        /// find no job.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            CData_Job tempJob = null;
            if (parameter is JobLogDialogFilterPara)
            {
                tempJob = ((JobLogDialogFilterPara)parameter).Job;
            }
            else if (parameter is CData_Job)
            {
                tempJob = parameter as CData_Job;
            }
            tempJob = tempJob ?? SelectedJob;
            return tempJob != null;
        }

        /// <summary>
        /// The job is found first, then the filter. A missing job stops here with an alert and no
        /// dialog.
        /// </summary>
        public override void RunWithReport(object param)
        {
            CData_Job tempJob = null;
            if (param is JobLogDialogFilterPara)
            {
                tempJob = ((JobLogDialogFilterPara)param).Job;
            }
            else if (param is CData_Job)
            {
                tempJob = param as CData_Job;
            }
            tempJob = tempJob ?? SelectedJob;
            if (tempJob == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            // A filter passed in is used unchanged. Otherwise the filter is built from the content
            // of the topmost MDI child, or from the job's own end time when no child is open.
            JobLogDialogFilterPara filter = null;
            if (param is JobLogDialogFilterPara)
            {
                filter = param as JobLogDialogFilterPara;
            }
            else
            {
                MdiChild topChild = Global.MainForm.MMdiManager.MMdiContainer.GetTopChild();
                if (topChild!=null)
                {
                    // For a job history view, begin and end are cut to midnight and RunTime keeps
                    // the full end timestamp. For example, a run ending at 14:30 gives that day's
                    // date for both bounds and 14:30 on that day as RunTime.
                    if (topChild.Content is UserControlJobHistory)
                    {
                        UserControlJobHistory topUserContril = topChild.Content as UserControlJobHistory;
                        filter = new JobLogDialogFilterPara() {
                            BeginTime = topUserContril.SelectedData.BeginTime.Date,
                            EndTime = topUserContril.SelectedData.EndTime.Date,
                            RunTime = topUserContril.SelectedData.EndTime
                        };
                    }
                    else if (topChild.Content is UserControlJobSequence)
                    {
                        UserControlJobSequence topUserContril = topChild.Content as UserControlJobSequence;
                        // A sequence view with no selected date leaves filter null, and a default
                        // filter is used below.
                        if (topUserContril.SelectedDate.HasValue)
                        {
                            filter = new JobLogDialogFilterPara()
                            {
                                BeginTime = topUserContril.SelectedDate.Value.Date,
                                EndTime = topUserContril.SelectedDate.Value.Date,
                            };
                            
                        }
                    }
                    else if (topChild.Content is UserControlTopCost)
                    {
                        UserControlTopCost topUserContril = topChild.Content as UserControlTopCost;
                        filter = new JobLogDialogFilterPara()
                        {
                            BeginTime = topUserContril.BeginDate,
                            EndTime = topUserContril.EndDate,
                        };
                    }
                    else if (topChild.Content is UserControlJobException)
                    {
                        UserControlJobException topUserContril = topChild.Content as UserControlJobException;
                        filter = new JobLogDialogFilterPara()
                        {
                            BeginTime = topUserContril.BeginDate,
                            EndTime = topUserContril.EndDate,
                        };
                    }

                }
                else
                {
                    // With no MDI child open, the job's EndTime fills the filter.
                    // DateTime.MinValue is taken to mean no end time, and an empty filter is kept.
                    JobLogDialogFilterPara job1 = new JobLogDialogFilterPara();
                    if (tempJob.EndTime != DateTime.MinValue)
                    {
                        job1.BeginTime = tempJob.EndTime.Date;
                        job1.EndTime = tempJob.EndTime.Date;
                        job1.RunTime = tempJob.EndTime;
                    }
                    filter = job1;
                }
                
            }

            // Makes sure the dialog always gets a filter object, even when every branch above left
            // it null.
            filter = filter ?? new JobLogDialogFilterPara();
            Monitor.UI.JobLogDialogWindow dialog = new Monitor.UI.JobLogDialogWindow(tempJob, filter);
            // ShowDialog is modal and blocks until the dialog closes.
            dialog.ShowDialog();
        }
    }

    /// <summary>
    /// 监控模块窗口菜单
    /// </summary>
    public class MoniMenu : CommandMenuItem
    {
        /// <summary>
        /// Builds a New Monitor submenu first, then server sync, the Admin and Designer launchers,
        /// close and close all, and exit. Exit uses its own SystemCloseCommand instance rather than
        /// a shared Commands entry.
        /// </summary>
        void InitMenu()
        {
            mNewMoniMenuItem = this.AddCommandMenuItem("新建监控(N)", null, ECommonICON.BMNewMoniWin);
            mNewMoniMenuItem.AddCommandMenuItem("工程监控", Commands.CMDNewAppMoni, ECommonICON.BMAppMonitor);
            mNewMoniMenuItem.AddCommandMenuItem("容器监控", Commands.CMDNewFlowMoni, ECommonICON.NULLICON);
            mNewMoniMenuItem.AddSeparator();
            mNewMoniMenuItem.AddCommandMenuItem("模块监控", Commands.CMDNewModulMoni, ECommonICON.BMModuleMonitor);
            mNewMoniMenuItem.AddCommandMenuItem("视图监控", Commands.CMDNewGraphMoni, ECommonICON.BMRelationMonitor);
            mNewMoniMenuItem.AddSeparator();
            mNewMoniMenuItem.AddCommandMenuItem("作业监控", Commands.CMDNewJobMoni, ECommonICON.BMJobMonitor);

            this.AddCommandMenuItem("服务端同步", Commands.CMDFlowAllReload, ECommonICON.BMResourceRefresh);
            this.AddSeparator();
            this.AddCommandMenuItem("打开 Admin【管理员】", Commands.CMDMonitorToAdmin, ECommonICON.BMAdmin);
            this.AddCommandMenuItem("打开 Designer", Commands.CMDMonitorToDesigner, ECommonICON.BMDesigner);
            this.AddSeparator();
            mMdiCloseMenuItem = this.AddCommandMenuItem("关闭", Commands.CMDMdiCloseCurrent, ECommonICON.NULLICON);
            mMdiCloseAllMenuItem = this.AddCommandMenuItem("关闭所有", Commands.CMDMdiCloseAll, ECommonICON.BMCloseAll);
            this.AddSeparator();
            mMoniSystemCloseMenuItem = this.AddCommandMenuItem("退出(X)", new SystemCloseCommand(), ECommonICON.BMSysQuit);
            // Key handling for N and X is done by hand in MoniMenu_KeyUp.
            this.KeyUp += new System.Windows.Input.KeyEventHandler(MoniMenu_KeyUp);
        }

        /// <summary>
        /// N opens the New Monitor submenu and focuses its first entry, or the submenu item itself
        /// when it is empty. X closes the main form directly, without going through
        /// SystemCloseCommand.
        /// </summary>
        void MoniMenu_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.N)
            {
                mNewMoniMenuItem.IsSubmenuOpen = true;
                if (mNewMoniMenuItem.Items.Count > 0)
                {
                    (mNewMoniMenuItem.Items[0] as CommandMenuItem).Focus();
                }
                else
                {
                    mNewMoniMenuItem.Focus();
                }
            }
            else if (e.Key == System.Windows.Input.Key.X)
            {
                Global.MainForm.Close();
            }
        }


        CommandMenuItem mNewMoniMenuItem;
        CommandMenuItem mMoniJobRelationMenuItem;
        CommandMenuItem mMoniSystemReLoginMenuItem;
        CommandMenuItem mMoniSystemLoginoffMenuItem;
        CommandMenuItem mMoniSystemCloseMenuItem;

        CommandMenuItem mMdiCloseMenuItem;
        CommandMenuItem mMdiCloseAllMenuItem;

        public MoniMenu()
            : base("开始(M)")
        {
            InitMenu();
        }
    }
    /// <summary>
    /// 查询Menu
    /// </summary>
    public class QueryMenu : CommandMenuItem
    {
        /// <summary>
        /// InputGestureText only shows the shortcut text next to an item. It does not bind the key,
        /// so the shortcuts named here work only where they are bound elsewhere.
        /// </summary>
        void InitMenu()
        {
            mControlFileMenuItem = this.AddCommandMenuItem("模块代码", Commands.CMDShowModulCode, ECommonICON.BMModulCode);
            mControlFileMenuItem.InputGestureText = "F12";

            mJobLogMenuItem = this.AddCommandMenuItem("作业日志", Commands.CMDShowJobLog, ECommonICON.NULLICON);
            mJobLogMenuItem.InputGestureText = "Ctrl+O";

            mDispatchingLogMenuItem = this.AddCommandMenuItem("调度日志", Commands.CMDShowDispatchingLog, ECommonICON.NULLICON);
            this.AddSeparator();
            mResourceQueryMenuItem = this.AddCommandMenuItem("资源查询", Commands.CMDShowResourceQuery, ECommonICON.BMResourceSearch);
            mResourceQueryMenuItem.InputGestureText = "Ctrl+F";
            this.AddSeparator();
            // The returned item is used only to set its gesture text, so no field keeps it.
            this.AddCommandMenuItem("操作记录", Commands.CMDShowOperateLog, ECommonICON.BMHistory).InputGestureText = "Ctrl+U";
            this.AddCommandMenuItem("平台消息", Commands.CMDShowMessage, ECommonICON.NewMessage).InputGestureText = "Ctrl+M";
            this.AddSeparator();
            this.AddCommandMenuItem("禁用/断点作业", Commands.CMDShowDisableAndLockJob, ECommonICON.NULLICON).InputGestureText = "Ctrl+W";
            this.AddCommandMenuItem("作业历史记录", Commands.CMDShowJobHistory, ECommonICON.NULLICON);

        }

        CommandMenuItem mFlowAttributeMenuItem;
        CommandMenuItem mFlowVariableMenuItem;
        CommandMenuItem mControlFileMenuItem;
        CommandMenuItem mJobAttributeMenuItem;
        CommandMenuItem mJobLogMenuItem;
        CommandMenuItem mDispatchingLogMenuItem;
        CommandMenuItem mHistoryMenuItem;
        CommandMenuItem mResourceQueryMenuItem;



        public QueryMenu()
            : base("查询(Q)")
        {
            InitMenu();
        }
    }

    /// <summary>
    /// 视图Menu
    /// </summary>
    public class ViewMenu : CommandMenuItem
    {
        void InitMenu()
        {
            // The toolbar and status bar items start checked, which agrees with the select buttons
            // in MonitorToolBar3 starting selected. As elsewhere, the F6 to F9 text is display
            // only.
            mModulToolBarMenuItem = this.AddCommandMenuItem("工具栏", Commands.CMDShowModuleToolBar, ECommonICON.NULLICON);
            mModulToolBarMenuItem.IsChecked = true;
            mModulToolBarMenuItem.InputGestureText = "F6";

            mModulStatusBarMenuItem = this.AddCommandMenuItem("状态栏", Commands.CMDShowModuleStatusBar, ECommonICON.NULLICON);
            mModulStatusBarMenuItem.IsChecked = true;
            mModulStatusBarMenuItem.InputGestureText = "F7";

            mModulFlowResourceMenuItem = this.AddCommandMenuItem("解决方案资源视图", Commands.CMDShowModuleFlowResource, ECommonICON.BMResourceTree);
            mModulFlowResourceMenuItem.InputGestureText = "F8";

            mModulWindowsListMenuItem = this.AddCommandMenuItem("窗口列表", Commands.CMDShowModuleWindowsList, ECommonICON.NULLICON);
            mModulWindowsListMenuItem.InputGestureText = "F9";
            this.AddSeparator();
            mSettingMenuItem = this.AddCommandMenuItem("设置", Commands.CMDShowToolSetting, ECommonICON.NULLICON);

        }

        CommandMenuItem mModulToolBarMenuItem;
        CommandMenuItem mModulStatusBarMenuItem;
        CommandMenuItem mModulFlowResourceMenuItem;
        CommandMenuItem mModulWindowsListMenuItem;

        /// <summary>
        /// The toolbar and status bar items are exposed so code outside the menu can change their
        /// checked state when visibility is toggled.
        /// </summary>
        public CommandMenuItem MModulToolBarMenuItem
        {
            get { return mModulToolBarMenuItem; }
        }

        public CommandMenuItem MModulStatusBarMenuItem
        {
            get { return mModulStatusBarMenuItem; }
        }


        CommandMenuItem mSettingMenuItem;

        public ViewMenu()
            : base("视图(V)")
        {
            InitMenu();
        }
    }

    /// <summary>
    /// Window menu: fixed arrange and close items, followed by a trailing block with one entry for
    /// each open MDI child.
    /// </summary>
    public class WindowMenu : CommandMenuItem
    {
        void InitMenu()
        {
            // The list is created before the MdiChildAdded subscription at the end of InitMenu, so
            // the handler can always use it.
            mMdiMenuItemList = new List<CommandMenuItem>();

            mMidHorizontalMenuItem = this.AddCommandMenuItem("横向排列", Commands.CMDMdiHorizontal, ECommonICON.BMMdiHorizontal);
            mMidVerticalMenuItem = this.AddCommandMenuItem("纵向排列", Commands.CMDMdiVertical, ECommonICON.BMMdiVertical);
            mMdiCascadeMenuItem = this.AddCommandMenuItem("窗口层叠", Commands.CMDMdiCascade, ECommonICON.BMMdiCascade);
            this.AddSeparator();

            mMdiCloseMenuItem = this.AddCommandMenuItem("关闭", Commands.CMDMdiCloseCurrent, ECommonICON.NULLICON);
            mMdiCloseAllMenuItem = this.AddCommandMenuItem("关闭所有", Commands.CMDMdiCloseAll, ECommonICON.BMCloseAll);
            mMdiCloseAllMenuItem.InputGestureText = "Ctrl+E";
            this.AddSeparator();

            // The window list dialog uses a new MdiListDialogWindowOpenCommand instance rather
            // than a shared Commands entry.
            mMdiWindowListDialogMenuItem = this.AddCommandMenuItem("窗口(W)...", new MdiListDialogWindowOpenCommand(), ECommonICON.NULLICON);

            // mMdiManager must be set before InitMenu runs, which is why the constructor assigns
            // it first.
            mMdiManager.MdiChildAdded += new EventHandler(mMdiManager_MdiChildAdded);
        }

        /// <summary>
        /// The sender is the new child. A sender that is not an MdiChild is ignored.
        /// </summary>
        void mMdiManager_MdiChildAdded(object sender, EventArgs e)
        {
            MdiChild newMdiChild = sender as MdiChild;

            if (newMdiChild == null)
            {
                return;
            }

            // The new entry goes at the start of the trailing block. For example, with 10 items of
            // which 2 are window entries, firstIndex is 8, so the new entry comes before both.
            int firstIndex = GetMdiWindowListFirstIndex();

            CommandMenuItem temp = this.InsertCommandMenuItem(firstIndex, newMdiChild.Title, null, ECommonICON.NULLICON);
            // Lookups in the list match on Tag, so list order does not have to follow menu order.
            mMdiMenuItemList.Insert(0, temp);
            // Tag links the entry to its child. The click, close and title handlers find entries
            // through it.
            temp.Tag = newMdiChild;

            temp.Click += new RoutedEventHandler(selectedItem_Click);
            // Closing removes the entry, and focus moves the check mark, so each child is tied to
            // its own entry from now on.
            newMdiChild.Closed += new RoutedEventHandler(newMidChild_Closed);
            newMdiChild.GotFocus += new RoutedEventHandler(newMdiChild_GotFocus);
        }



        /// <summary>
        /// Finds the entry whose Tag is the sender and copies the child's current title into it.
        /// </summary>
        void newMdiChild_TitleChanged(object sender, EventArgs e)
        {
            MdiChild newMdiChild = sender as MdiChild;

            CommandMenuItem temp = mMdiMenuItemList.Find(c => c.Tag == sender);
            temp.ItemHeader = newMdiChild.Title;
        }

        /// <summary>
        /// Same update as newMdiChild_TitleChanged: finds the entry by Tag and copies the current
        /// title.
        /// </summary>
        void newMdiChild_PageChanged(object sender, EventArgs e)
        {
            MdiChild newMdiChild = sender as MdiChild;

            CommandMenuItem temp = mMdiMenuItemList.Find(c => c.Tag == sender);
            temp.ItemHeader = newMdiChild.Title;
        }

        /// <summary>
        /// Window entries are always the last items, so the block starts at the total count minus
        /// the number of window entries.
        /// </summary>
        private int GetMdiWindowListFirstIndex()
        {
            return Items.Count - mMdiMenuItemList.Count;
        }

        /// <summary>
        /// Clicking an entry focuses its child by setting Focused to true on the child in its Tag.
        /// </summary>
        void selectedItem_Click(object sender, RoutedEventArgs e)
        {
            CommandMenuItem temp = sender as CommandMenuItem;

            if (temp != null)
            {
                MdiChild selectedMdiChild = temp.Tag as MdiChild;

                if (selectedMdiChild != null)
                {
                    selectedMdiChild.Focused = true;
                }
            }
        }

        void newMdiChild_GotFocus(object sender, RoutedEventArgs e)
        {
            SetSelectedItem();
        }

        /// <summary>
        /// Removes the entry from the menu and from the list before calling SetSelectedItem, so
        /// that firstIndex there counts only the windows still open.
        /// </summary>
        void newMidChild_Closed(object sender, RoutedEventArgs e)
        {
            MdiChild tempMdiChild = sender as MdiChild;

            CommandMenuItem temp = mMdiMenuItemList.Find(c => c.Tag == tempMdiChild);

            base.Items.Remove(temp);

            mMdiMenuItemList.Remove(temp);

            SetSelectedItem();
        }

        /// <summary>
        /// Checks the entry of the topmost child, clears every other check, and moves that entry to
        /// the start of the window block. Does nothing when no child is open.
        /// </summary>
        void SetSelectedItem()
        {
            MdiChild tempMdiChild = mMdiManager.MMdiContainer.GetTopChild();
            if (tempMdiChild == null)
            {
                return;
            }

            CommandMenuItem temp = new CommandMenuItem();
            foreach (CommandMenuItem item in mMdiMenuItemList)
            {
                if (item.Tag == tempMdiChild)
                {
                    item.IsChecked = true;
                    temp = item;
                }
                else
                {
                    item.IsChecked = false;
                }
            }
            // The index is computed while the entry is still in the menu, so the entry goes back
            // at the start of the block.
            int firstIndex = GetMdiWindowListFirstIndex();
            base.Items.Remove(temp);
            base.Items.Insert(firstIndex, temp);
        }

        CommandMenuItem mMidHorizontalMenuItem;
        CommandMenuItem mMidVerticalMenuItem;
        CommandMenuItem mMdiCascadeMenuItem;
        CommandMenuItem mMdiCloseAllMenuItem;
        CommandMenuItem mMdiWindowListDialogMenuItem;

        /// <summary>
        /// Source of MdiChildAdded events and of the topmost child used by SetSelectedItem.
        /// </summary>
        MdiManager mMdiManager;

        List<CommandMenuItem> mMdiMenuItemList;

        CommandMenuItem mMdiCloseMenuItem;



        public WindowMenu(MdiManager _mMdiManager)
            : base("窗口(W)")
        {
            mMdiManager = _mMdiManager;
            InitMenu();
        }
    }

    /// <summary>
    /// Builds a JobCommandMenu with a null argument only to take over its items. Each item is
    /// removed from the source before it is added here, because a WPF element can have only one
    /// logical parent. Always taking index 0 keeps the original order.
    /// </summary>
    public class JobMenu : CommandMenuItem
    {
        public JobMenu()
            : base("作业管理(J)")
        {
            JobCommandMenu job = new JobCommandMenu(null);
            while (job.Items.Count > 0)
            {
                object item = job.Items[0];
                job.Items.RemoveAt(0);
                this.Items.Add(item);
            }

        }
    }

    /// <summary>
    /// Borrows the items of a container command menu built for ETCCType.Undefined. Each item is
    /// detached before it is re-added, in the same way as JobMenu.
    /// </summary>
    public class FlowMenu : CommandMenuItem
    {
        private void InitMenu()
        {
            TccCommandMenu ctlFlowMenu = new TccCommandMenu(ETCCType.Undefined);
            while (ctlFlowMenu.Items.Count > 0)
            {
                object item = ctlFlowMenu.Items[0];
                ctlFlowMenu.Items.RemoveAt(0);
                this.Items.Add(item);
            }

        }
        public FlowMenu()
            : base("容器管理(C)")
        {
            InitMenu();
        }
    }

    public class HelpMenu : CommandMenuItem
    {
        /// <summary>
        /// The software licence item and its separator are added only when the login type is
        /// Server. Otherwise the menu holds only the password change and About items.
        /// </summary>
        void InitMenu()
        {
            this.AddCommandMenuItem("密码修改", Commands.CMDShowAlterPassword, ECommonICON.NULLICON);
            this.AddSeparator();
            if (CIRGlobal.LoginType == ELoginType.Server)
            {
                this.AddCommandMenuItem("软件授权", Commands.CMDShowRegister, ECommonICON.NULLICON);
                this.AddSeparator();
            }
            this.mAboutMenuItem = this.AddCommandMenuItem("关于", Commands.CMDShowSysAboutCommand, ECommonICON.NULLICON);

        }

        CommandMenuItem mAboutMenuItem;

        public HelpMenu()
            : base("其他(H)")
        {
            InitMenu();
        }
    }

    #endregion
}
