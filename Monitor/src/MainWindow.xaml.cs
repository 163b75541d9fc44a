/*
 * Builds the monitor main window in code. It creates the MDI manager, status bar, menu,
 * maximized-child button strip, toolbar, navigation panel and message popup, and places them into
 * hosts named in the XAML. It then wires keyboard shortcuts and the load and close handlers, and
 * starts the background data refresher. Global.InitCore receives the window before any part is
 * built, and the window message hook is added only on Loaded.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using CIRComm;
using CIRUI;
using Monitor.Control;
using Monitor.UI;

namespace Monitor
{
    /// <summary>
    /// 监控主窗口：菜单、工具栏、导航(资源树/窗口列表)、MDI窗口区、状态栏
    /// </summary>
    public partial class MainWindow : Window
    {
        private bool mFullscreen;
        /// <summary>
        /// Saved when entering fullscreen and restored when leaving; it is meaningful only while
        /// mFullscreen is true.
        /// </summary>
        private WindowState mStateBeforeFullscreen;

        public MaximizedButtonGrid MMaximizedButtonGrid { get; private set; }
        public MdiManager MMdiManager { get; private set; }
        public CIRStatusBar MStatusBar { get; private set; }
        public MonitorMenu MMonitorMenu { get; private set; }
        public MonitorToolBarContainer MMonitorToolBar { get; private set; }
        public UserControlNavigationForm MNavigationForm { get; private set; }
        public CIRMessagePopup MCIRMessagePopup { get; private set; }

        /// <summary>
        /// Reaches through the navigation form, so it is usable only after the constructor has
        /// created MNavigationForm.
        /// </summary>
        public ResourceTreeContent MResourceTree
        {
            get { return MNavigationForm.MResourceTreeModule.MResourceTreeContent; }
        }

        public MainWindow()
        {
            InitializeComponent();
            Title = Global.MainWindowTitle;
            // Runs before any child control is created, so the parts built below can use what it
            // sets up.
            Global.InitCore(this);

            // 按依赖顺序创建：MdiManager 挂接最大化按钮组，菜单与导航需要 MdiManager
            MMaximizedButtonGrid = new MaximizedButtonGrid();
            MMdiManager = new MdiManager();
            mMdiHost.Children.Add(MMdiManager.MMdiContainer);
            MStatusBar = new CIRStatusBar();
            // The socket layer gets the same status bar instance through a static property, so it
            // writes to the one shown here.
            SocketComm.MCIRStatusBar = MStatusBar;
            mStatusBarHost.Content = new MonitorStatusBar() { Content = MStatusBar };
            MMonitorMenu = new MonitorMenu();
            contentPanel.Children.Add(MMonitorMenu);
            contentPanel.Children.Add(MMaximizedButtonGrid);
            MMonitorToolBar = new MonitorToolBarContainer();
            MMonitorToolBar.AddChild(new MonitorToolBar2());
            contentPanel.Children.Add(MMonitorToolBar);
            MNavigationForm = new UserControlNavigationForm();
            // The navigation column is 260 wide when either the resource tree or the window list
            // is shown, and 0 when both are hidden.
            MNavigationForm.FormCountChanged += (s, e) => mNavigationColumn.Width = new GridLength(MNavigationForm.IsShowResourceTree || MNavigationForm.IsShowWindowsList ? 260 : 0);
            mNavigationHost.Content = MNavigationForm;
            MCIRMessagePopup = new CIRMessagePopup() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom };
            // Added after the MDI container, so by panel child order it is drawn on top of it.
            mMdiHost.Children.Add(MCIRMessagePopup);
            // Only IsCurrInfo notifications run the popup command; notifications for any other
            // property name are ignored.
            Global.Message.PropertyChanged += (s, e) => { if (e.PropertyName == "IsCurrInfo") Commands.CMDShowMessagePopup.RunWithReport(null); };

            InitKeyBindings();
            Loaded += MainWindow_Loaded;
            // Closing the main window also closes the floating window and shuts down the
            // application.
            Closed += (s, e) =>
            {
                Global.MFloatingWindow.Close();
                Global.app.Shutdown();
            };
            // 刷新器在后台轮询各调度服务的状态(1209/1202/1331_Tick)
            Global.InitDataRefresher(new ZalteVexRefresher());
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // 窗口句柄此时才存在：接收其它客户端以 WM_COPYDATA 发来的消息
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(new HwndSourceHook(Global.WndProc));
            // Running the popup command once here shows a message that is already pending at
            // start-up, without waiting for an IsCurrInfo change.
            Global.MFloatingWindow.Show();
            Commands.CMDShowMessagePopup.RunWithReport(null);
        }

        /// <summary>
        /// Always passes null as the parameter. When CanExecute(null) is false, the key press does
        /// nothing, so a license-gated command silently ignores its shortcut.
        /// </summary>
        private static void Bind(CommandBinding binding, ICommand cmd)
        {
            binding.Executed += (s, e) =>
            {
                if (cmd.CanExecute(null))
                    cmd.Execute(null);
            };
        }

        private void InitKeyBindings()
        {
            // Alt shortcuts open the matching top-level menu directly rather than going through a
            // command.
            MainWindowCommandBinding.ALT_M.Executed += (s, e) => MMonitorMenu.OpenSubMenu(MonitorMenu.MenuType.Moni);
            MainWindowCommandBinding.ALT_C.Executed += (s, e) => MMonitorMenu.OpenSubMenu(MonitorMenu.MenuType.Flow);
            MainWindowCommandBinding.ALT_J.Executed += (s, e) => MMonitorMenu.OpenSubMenu(MonitorMenu.MenuType.Job);
            MainWindowCommandBinding.ALT_Q.Executed += (s, e) => MMonitorMenu.OpenSubMenu(MonitorMenu.MenuType.Query);
            MainWindowCommandBinding.ALT_A.Executed += (s, e) => MMonitorMenu.OpenSubMenu(MonitorMenu.MenuType.Advanced);
            MainWindowCommandBinding.ALT_V.Executed += (s, e) => MMonitorMenu.OpenSubMenu(MonitorMenu.MenuType.View);
            MainWindowCommandBinding.ALT_W.Executed += (s, e) => MMonitorMenu.OpenSubMenu(MonitorMenu.MenuType.Window);
            MainWindowCommandBinding.ALT_H.Executed += (s, e) => MMonitorMenu.OpenSubMenu(MonitorMenu.MenuType.Help);
            // ESC and Ctrl+Alt+Enter leave and enter fullscreen; each remaining key forwards to
            // one shared command object.
            Bind(MainWindowCommandBinding.ESC, Commands.CMDSystemFullscreenExit);
            Bind(MainWindowCommandBinding.CTRL_ALT_ENTER, Commands.CMDSystemFullscreen);
            Bind(MainWindowCommandBinding.ALT_F4, Commands.CMDSystemClose);
            Bind(MainWindowCommandBinding.CTRL_E, Commands.CMDMdiCloseAll);
            Bind(MainWindowCommandBinding.CTRL_F, Commands.CMDShowResourceQuery);
            Bind(MainWindowCommandBinding.CTRL_R, Commands.CMDFlowStart);
            Bind(MainWindowCommandBinding.CTRL_P, Commands.CMDFlowParallel);
            Bind(MainWindowCommandBinding.CTRL_O, Commands.CMDShowJobLog);
            Bind(MainWindowCommandBinding.CTRL_Q, Commands.CMDJobAnalyse);
            Bind(MainWindowCommandBinding.CTRL_B, Commands.CMDJobLineage);
            Bind(MainWindowCommandBinding.CTRL_L, Commands.CMDJobLock);
            Bind(MainWindowCommandBinding.CTRL_D, Commands.CMDJobDisable);
            Bind(MainWindowCommandBinding.CTRL_U, Commands.CMDShowOperateLog);
            Bind(MainWindowCommandBinding.CTRL_M, Commands.CMDShowMessage);
            Bind(MainWindowCommandBinding.CTRL_W, Commands.CMDShowDisableAndLockJob);
            Bind(MainWindowCommandBinding.F1, Commands.CMDShowUseHelpCommand);
            Bind(MainWindowCommandBinding.F6, Commands.CMDShowModuleToolBar);
            Bind(MainWindowCommandBinding.F7, Commands.CMDShowModuleStatusBar);
            Bind(MainWindowCommandBinding.F8, Commands.CMDShowModuleFlowResource);
            Bind(MainWindowCommandBinding.F9, Commands.CMDShowModuleWindowsList);
            Bind(MainWindowCommandBinding.F12, Commands.CMDShowModulCode);
        }

        /// <summary>
        /// 全屏：无边框最大化；退出时恢复原窗口状态
        /// </summary>
        public bool Fullscreen
        {
            get { return mFullscreen; }
            set
            {
                // The early return keeps mStateBeforeFullscreen from being overwritten. Without
                // it, setting true twice would save Maximized and leave the window maximized after
                // leaving fullscreen.
                if (mFullscreen == value)
                    return;
                mFullscreen = value;
                if (value)
                {
                    mStateBeforeFullscreen = WindowState;
                    // The window drops to Normal before the border is removed and it is maximized
                    // again, so the maximize is applied to the borderless window.
                    WindowState = WindowState.Normal;
                    WindowStyle = WindowStyle.None;
                    WindowState = WindowState.Maximized;
                }
                else
                {
                    // The border comes back as SingleBorderWindow whatever style the window had
                    // before; then the saved state, for example Maximized, is reapplied.
                    WindowStyle = WindowStyle.SingleBorderWindow;
                    WindowState = mStateBeforeFullscreen;
                }
            }
        }

        public bool IsShowToolBar
        {
            // Collapsed gives up the toolbar's space entirely. The property is write-only.
            set { MMonitorToolBar.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool IsShowStatusBar
        {
            // The status bar row is 25 high when shown and 0 when hidden; the status bar itself
            // stays in the tree.
            set { mStatusBarRow.Height = new GridLength(value ? 25 : 0); }
        }
    }
}
