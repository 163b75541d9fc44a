/*
 * Runs the main shell window. The constructor hands the status bar to SocketComm and Global,
 * initialises Global, and builds the toolbar and system menu. Each toolbar button keeps its page
 * URI in Tag, so a click selects the button and navigates the frame to that page. Every frame
 * navigation is caught once, faded out, replayed and then faded in again. Once the window has
 * loaded, it shows the login details and a deferred license check decides whether to prompt for
 * registration.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using FensaNia;
using CIRUI;
using CIRComm;

namespace Manager
{
    public partial class MainWindow : Window
    {
        #region 界面菜单快捷键
        /// <summary>
        /// Button labels, index-aligned with urlList and the icon numbers; InitToolBar loops over
        /// urlList.Length and reads nameList[i - 1], so both arrays must keep the same length and
        /// order.
        /// </summary>
        string[] nameList = new string[] 
        { 
            "平台节点", "作业类型", "应用工程", "平台常量", "导入导出", "用户管理", "短信邮件"
        };

        /// <summary>
        /// Page paths relative to the application root; entry i-1 belongs to toolbar button i.
        /// </summary>
        string[] urlList = new string[] 
        { 
            "AppNode.xaml",
            "JobType.xaml",
            "OptionPage/ApplyProject.xaml",
            "OptionPage/ParaSet.xaml",
            "OptionPage/InputOutput.xaml",
            "GroupUser.xaml",
            "settings.xaml"
        };
        #endregion

        /// <summary>
        /// Filled once by InitMenu and opened under mSysMenuBtn by Helplink_Click.
        /// </summary>
        CIRUI.CIRContextMenu menu = new CIRUI.CIRContextMenu();

        public MainWindow()
        {
            // AllowsTransparency can only be changed before the window is shown, so it is set
            // first; it applies only when the OS major version is above 5.
            if (Environment.OSVersion.Version.Major > 5)
            {
                this.AllowsTransparency = true;
                this.Background = Brushes.Transparent;
            }

            InitializeComponent();
            // The named status bar exists only after InitializeComponent, so it is handed to
            // SocketComm and Global here, before Global.InitCore runs.
            SocketComm.MCIRStatusBar = this.mStatusBar;
            Global.MStatusBar = this.mStatusBar;
            Global.InitCore(this);

            // Building the toolbar selects the first button, which already starts the first frame
            // navigation during construction.
            InitToolBar();
            InitMenu();

            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Login details are shown only for a Server login; a Local login leaves the status
            // bar without them.
            if (CIRGlobal.LoginType == ELoginType.Server)
            {
                this.mStatusBar.IsShowLoginInfo = true;
                this.mStatusBar.Login_Version = CIRGlobal.SvrVersion;
                this.mStatusBar.Login_UserName = CIRGlobal.LoginUser;
                this.mStatusBar.Login_IpAndPort = string.Format("{0}:{1}", CIRGlobal.LoginIP, CIRGlobal.LoginPort);
            }

            // The same title string goes to the window Title and to the txtTitle text block.
            this.txtTitle.Text = this.Title = CIRGlobal.GetAppTitle(ECIRSysType.Admin);

            CreateWinHeaderAndCheckRegist();
        }

        /// <summary>
        /// Uses displayString as both the text and the name of a new RoutedUICommand owned by this
        /// window's type, with keys as its only gesture. It adds the binding to
        /// Global.MainForm.CommandBindings and returns it; no Executed handler is attached here.
        /// </summary>
        CommandBinding CreateKeyCommand(KeyGesture keys, string displayString)
        {
            var binding = new CommandBinding(new RoutedUICommand(displayString, displayString, this.GetType(),
             new InputGestureCollection() { keys }));
            Global.MainForm.CommandBindings.Add(binding);

            return binding;
        }

        /// <summary>
        /// Every read of this property creates and registers another F1 binding through
        /// CreateKeyCommand.
        /// </summary>
        CommandBinding F1
        {
            get
            {
                KeyGesture keys = new KeyGesture(Key.F1);
                return CreateKeyCommand(keys, "F1");
            }
        }

        private void InitMenu()
        {
            CIRMenuItem itemDesiner = new CIRMenuItem("打开 Designer", Commands.CMDAdminToDesigner, CIRResources.ECommonICON.BMDesigner);
            this.menu.Items.Add(itemDesiner);

            CIRMenuItem itemMonitor = new CIRMenuItem("打开 Monitor", Commands.CMDAdminToMonitor, CIRResources.ECommonICON.BMMonitor);
            this.menu.Items.Add(itemMonitor);

            this.menu.Items.Add(new CIRMenuSplider());
            CIRMenuItem about = new CIRMenuItem("关于", Commands.CMAAboutCommand, CIRResources.ECommonICON.BMSysAbout);
            this.menu.Items.Add(about);

            this.menu.Items.Add(new CIRMenuSplider());
            // The licensing entry only exists for a Server login, and password change is only
            // enabled for that login type.
            if (CIRGlobal.LoginType == ELoginType.Server)
            {
                CIRMenuItem itemRegiste = new CIRMenuItem("软件授权", Commands.CMDShowWeChatRegister, CIRResources.ECommonICON.BMSysAbout);
                this.menu.Items.Add(itemRegiste);

                this.menu.Items.Add(new CIRMenuSplider());
            }
            CIRMenuItem alterpsw = new CIRMenuItem("修改密码", Commands.CMDShowAlterPassword, CIRResources.ECommonICON.BMSysAbout);
            this.menu.Items.Add(alterpsw);
            alterpsw.IsEnabled = CIRGlobal.LoginType == ELoginType.Server;

            this.menu.Items.Add(new CIRMenuSplider());
            CIRMenuItem itemClose = new CIRMenuItem("退出系统", null, CIRResources.ECommonICON.BMSysQuit);
            // Works like Close_Click: it closes the window and then shuts down the application.
            itemClose.Click += (sender, e) =>
            {
                this.Close();
                Application.Current.Shutdown();
            };
            this.menu.Items.Add(itemClose);
        }

        private void CreateWinHeaderAndCheckRegist()
        {
            // Deferred through CIRRunner.Delay with 3000; only a Server login is checked. A
            // registered, expired license starts the repeating prompt below, and an unexpired one
            // may warn. An unregistered license opens the register command once.
            CIRRunner.Delay(() =>
            {
                if (CIRGlobal.LoginType == ELoginType.Server)
                {
                    if (CIRGlobal.License.IsRegisted == true)
                    {
                        if (CIRGlobal.License.IsExpired == true)
                        {
                            // Every 60 seconds it reopens the register command when Global.LicForm
                            // is hidden; nothing here stops the timer, so the prompt keeps
                            // returning.
                            DispatcherTimer timer = new DispatcherTimer();
                            timer.Interval = new TimeSpan(0, 0, 60);
                            timer.Tick += (sender, e) =>
                            {
                                if (Global.LicForm.IsVisible == false)
                                {
                                    Commands.CMDShowWeChatRegister.Run();
                                }
                            };
                            timer.Start();
                        }
                        else if (CIRGlobal.License.Overduedays >= 0 && CIRGlobal.License.Overduedays < 30)
                        {
                            CIRMessageBox.ShowAlert(string.Format("软件即将过期,剩余天数为{0}天", CIRGlobal.License.Overduedays));
                        }
                    }
                    else
                    {
                        Commands.CMDShowWeChatRegister.Run();
                    }
                }
            }, 3000);
        }

        private CIRUI.AppMainButton mCurrAppMainButton = null;
        /// <summary>
        /// btn must not be null. The previous button is deselected and btn is selected. Tag holds a
        /// Uri such as "/AppNode.xaml", and its string is wrapped in a new relative Uri for the
        /// frame.
        /// </summary>
        private void SetToolBarSelectedButton(CIRUI.AppMainButton btn)
        {
            if (this.mCurrAppMainButton != null)
            {
                this.mCurrAppMainButton.IsSelect = false;
            }

            this.mCurrAppMainButton = btn;
            this.mCurrAppMainButton.IsSelect = true;

            this.frame.NavigationService.Navigate(new Uri(this.mCurrAppMainButton.Tag.ToString(), UriKind.Relative));
        }

        private void InitToolBar()
        {
            // i runs from 1 so it matches the icon file name; arrays are read at i-1. For a Local
            // login only the first five pages are offered (i > 5 skipped).
            for (int i = 1; i <= urlList.Length; i++)
            {
                // For a Local login this leaves out i = 6 and 7, so no buttons are made for
                // GroupUser.xaml and settings.xaml.
                if (CIRGlobal.LoginType == ELoginType.Local
                    && i > 5)
                {
                    continue;
                }

                CIRUI.AppMainButton newBtn = new CIRUI.AppMainButton(nameList[i - 1]);

                // For example, i = 3 loads "/Image/3.png" for OptionPage/ApplyProject.xaml.
                BitmapImage bi = new BitmapImage(new Uri("/Image/" + i.ToString() + ".png", System.UriKind.Relative));

                newBtn.MImageSource = bi;
                newBtn.Click += new EventHandler(lbl_Click);
                newBtn.Tag = new Uri("/" + urlList[i - 1], System.UriKind.Relative); ;
                newBtn.Margin = new Thickness(0, 0, 10, 0);
                this.toolBar.Children.Add(newBtn);

                // Only the first button is selected at startup, and that navigation goes through
                // the same fade handling in frame_Navigating.
                if (i == 1)
                {
                    SetToolBarSelectedButton(newBtn);
                }
            }
        }

        /// <summary>
        /// Clicks from any sender that is not an AppMainButton are ignored.
        /// </summary>
        void lbl_Click(object sender, EventArgs e)
        {
            CIRUI.AppMainButton btn = sender as CIRUI.AppMainButton;
            if (btn != null)
            {
                SetToolBarSelectedButton(btn);
            }
        }

        void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which this MouseLeftButtonDown handler
            // guarantees.
            this.DragMove();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            Application.Current.Shutdown();
        }

        private void Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Helplink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the menu below mSysMenuBtn, moved 70 left and 2 up from that position.
            this.menu.PlacementTarget = this.mSysMenuBtn;
            this.menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            this.menu.IsOpen = true;
            this.menu.HorizontalOffset = -70;
            this.menu.VerticalOffset = -2;
        }

        #region frame过场效果
        /// <summary>
        /// A one-shot pass: FadeOutCompleted sets it before replaying a navigation, and
        /// frame_Navigating clears it on every call, so the next navigation fades again.
        /// </summary>
        private bool _allowDirectNavigation = false;
        private NavigatingCancelEventArgs _navArgs;

        /// <summary>
        /// On the first pass the navigation is cancelled and its arguments are saved. The frame
        /// stops taking input and fades to 0.3 opacity over 300 ms. Once the flag is set, the
        /// replayed navigation passes through unchanged.
        /// </summary>
        private void frame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (this.Content != null && !_allowDirectNavigation)
            {
                e.Cancel = true;
                _navArgs = e;
                this.frame.IsHitTestVisible = false;

                DoubleAnimation anim = new DoubleAnimation(0.3, new Duration(TimeSpan.FromMilliseconds(300)));
                anim.Completed += FadeOutCompleted;
                frame.BeginAnimation(OpacityProperty, anim);
            }

            // Cleared on both paths, so a replay can never let a later navigation skip the fade.
            _allowDirectNavigation = false;
        }

        /// <summary>
        /// The sender is the AnimationClock of the fade-out, and its handler is removed. The flag
        /// is set before replaying, so the nested frame_Navigating call lets the repeated
        /// navigation through. Content navigations without a Uri are repeated by content.
        /// </summary>
        void FadeOutCompleted(object sender, EventArgs e)
        {
            (sender as AnimationClock).Completed -= FadeOutCompleted;
            this.frame.IsHitTestVisible = true;

            _allowDirectNavigation = true;
            switch (_navArgs.NavigationMode)
            {
                case NavigationMode.New:
                    if (_navArgs.Uri == null)
                    {
                        frame.NavigationService.Navigate(_navArgs.Content);
                    }
                    else
                    {
                        frame.NavigationService.Navigate(_navArgs.Uri);
                    }
                    break;
                case NavigationMode.Back:
                    frame.NavigationService.GoBack();
                    break;
                case NavigationMode.Forward:
                    frame.NavigationService.GoForward();
                    break;
                case NavigationMode.Refresh:
                    frame.NavigationService.Refresh();
                    break;
            }

            // Queued at Loaded priority, so opacity returns to 1 over 200 ms only after pending
            // higher-priority dispatcher work from the replayed navigation has run.
            this.Dispatcher.BeginInvoke
                (DispatcherPriority.Loaded,
                  new ThreadStart(delegate()
                  {
                      DoubleAnimation anim = new DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(200)));
                      frame.BeginAnimation(OpacityProperty, anim);
                  }));
        }

        #endregion
    }
}
