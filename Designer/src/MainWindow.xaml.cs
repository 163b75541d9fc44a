/*
 * Hosts the designer's main window and wires its parts: menu, toolbar, node panel, docking
 * manager, status bar and message popup. The constructor builds and places these parts, sets the
 * licence header and ties the Alt, F3 and Delete bindings to menus and commands. Once loaded, the
 * window reopens the tabs saved for the logged-in user, starts a recurring message timer, shows
 * server login details, hooks window messages and runs the licence checks. On closing, it records
 * every open module and variable tab as a CIROprationInfo. It asks whether to save unsaved tabs,
 * closes everything and checks flows in, then writes the tab list back for the next start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CIRUI;
using FensaNia;
using ZalteVex;
using CIRResources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using CIRComm;
using ICSharpCode.TextEditor;
using System.ComponentModel;
using AvalonDock;
using System.Windows.Threading;

namespace Designer
{
    public partial class MainWindow : CIRWindow
    {
        #region 控件

        //菜单
        private AllMenu mAllMenu;
        /// <summary>
        /// Read-only accessors expose the parts built in the constructor to other code through
        /// Global.MainForm.
        /// </summary>
        public AllMenu MAllMenu
        {
            get { return mAllMenu; }
        }
        //工具条
        private DesignerToolBarContainer mDesignerToolBarContainer;
        public DesignerToolBarContainer MDesignerToolBarContainer
        {
            get { return mDesignerToolBarContainer; }
        }
        //状态栏
        private CIRStatusBar mStatusBar;
        public CIRStatusBar MStatusBar
        {
            get { return mStatusBar; }
        }
        //控件面板
        private UserControlNodePlate mNodePlate;
        public UserControlNodePlate NodePlate
        {
            get { return mNodePlate; }
        }
        //DockManager
        private AvalonDockCtl mAvalonDockCtl;
        /// <summary>
        /// Unlike the other parts, the docking controller has a public setter, so code outside this
        /// class can replace it.
        /// </summary>
        public AvalonDockCtl MAvalonDockCtl
        {
            get { return mAvalonDockCtl; }
            set { mAvalonDockCtl = value; }
        }
        //气泡窗口
        private CIRMessagePopup messagePopup;
        public CIRMessagePopup MCIRMessagePopup
        {
            get
            {
                return messagePopup;
            }
        }
        #endregion

        //默认打开模块
        private void DefaultOpenModul()
        {
            // The entries come from what MainWindow_Closing last saved for the same LoginUser.
            List<CIROprationInfo> infoList = CIRConfig.GetOptionConfig(CIRGlobal.LoginUser);
            if (infoList != null && infoList.Count > 0)
            {
                //排序以便显示当前页卡打开顺序一致
                infoList = infoList.OrderBy(c => c.IsSelected).ToList();
                foreach (CIROprationInfo oi in infoList)
                {
                    // Variable-editor entries are skipped, so only module tabs are reopened.
                    if (!oi.IsVariable)
                    {
                        // ModuleUrl uses the "App--Flow--Modul" form written in
                        // MainWindow_Closing. For example, "App1--FlowA--Mod1" splits into three
                        // parts that name the module to look up. The code expects at least three
                        // parts.
                        string[] strArr = oi.ModuleUrl.Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);
                        CData_Modul mod = Global.ZalteVex.GetDataObject_Modul(strArr[0], strArr[1], strArr[2]);
                        // A module that no longer exists returns null and is skipped without
                        // error.
                        if (mod != null)
                        {
                            DocumentContentModulDesigner doc = mAvalonDockCtl.ShowDocumentContentModulDesigner(mod, oi.IsShowView);
                            if (oi.IsSelected)
                            {
                                Global.MainForm.DocumentHost.SelectedItem = doc;
                            }
                            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.ToCurrentModule(mod, null);
                        }
                    }
                }
            }
            else if (MAvalonDockCtl.MDockableContentResourceTree.SelectData is CData_Modul)
            {
                // With no saved tabs, a module already selected in the resource tree gets its job
                // relations shown, and the tree is moved to it.
                CData_Modul mod = MAvalonDockCtl.MDockableContentResourceTree.SelectData as CData_Modul;
                if (mod != null)
                {
                    Commands.CMDShowModulJobRelation.Run();
                    Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.ToCurrentModule(mod);
                }
            }
        }

        #region 气泡
        private void InitMessagePupop()
        {
            // Clicks from anything but a link button are ignored, and only the link tagged
            // "Regist" runs a command.
            messagePopup.Click += (s0, e0) =>
            {
                UserControlLinkButton linkButton = s0 as UserControlLinkButton;
                if (linkButton == null)
                {
                    return;
                }
                if (linkButton.Tag.Equals("Regist"))
                {
                    Commands.CMDShowWeChatRegister.Run();
                }
            };
            DispatcherTimer messageTimer = new DispatcherTimer();
            // The TimeSpan is zero hours, five minutes and zero seconds. The popup command first
            // runs five minutes after load and then again every five minutes.
            messageTimer.Interval = new TimeSpan(0, 5, 0);
            messageTimer.Tick += (s1, e1) =>
            {
                Commands.CMDShowMessagePopup.Run();
            };
            messageTimer.Start();
        }
        #endregion

        public MainWindow()
        {
            InitializeComponent();
            // Core globals are set up with this window before any menu or panel is created.
            Global.InitCore(this);
            mAllMenu = new AllMenu();
            mNodePlate = new UserControlNodePlate();
            mDesignerToolBarContainer = new DesignerToolBarContainer();
            mStatusBar = new CIRStatusBar();
            SocketComm.MCIRStatusBar = mStatusBar;
            MAvalonDockCtl = new AvalonDockCtl(this.dockManager);
            contentPanel.Children.Add(mAllMenu);
            contentPanel.Children.Add(mDesignerToolBarContainer);
            // The status bar goes in grid row 5 of contentPanel. The toolbar and status bar rows
            // are sized by IsShowToolBar and IsShowStatusBar.
            mStatusBar.SetValue(Grid.RowProperty, 5);
            contentPanel.Children.Add(mStatusBar);
            // Only the red, green and blue channels are replaced, so the alpha of Colors.Black
            // (255) stays and the brush is opaque.
            Color c = Colors.Black;
            c.R = 41;
            c.G = 57;
            c.B = 85;
            this.Background = new SolidColorBrush(c);
            Header = "获取QQ等各种在线技术支持，请关注官方微信公众号【BRABELIX】";
            IsShowHelp = true;
            #region 设置标题及判断是否注册
            // The header changes only for a registered licence with a non-empty client. Edition 1
            // and 2 get fixed texts, and any other edition shows the client name.
            if (!string.IsNullOrEmpty(CIRGlobal.License.Client) && CIRGlobal.License.IsRegisted)
            {
                if (CIRGlobal.License.Edition == 1)
                {
                    Header = "本软件已授权为免费版本";
                }
                else if (CIRGlobal.License.Edition == 2)
                {
                    Header = "本软件已授权为高级体验版本";
                }
                else
                {
                    Header = string.Format("本软件授权 {0} 为合法用户", CIRGlobal.License.Client);
                }
            }
            this.Closing += new CancelEventHandler(MainWindow_Closing);
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            // Each Alt binding opens the matching top-level submenu, so the keys work without
            // focusing the menu bar.
            MainWindowCommandBinding.ALT_F.Executed += (sender, e) =>
            {
                mAllMenu.OpenSubMenu(mAllMenu.MFileMenu);
            };
            MainWindowCommandBinding.ALT_C.Executed += (sender, e) =>
            {
                mAllMenu.OpenSubMenu(mAllMenu.MFlowMenu);
            };
            MainWindowCommandBinding.ALT_E.Executed += (sender, e) =>
            {
                mAllMenu.OpenSubMenu(mAllMenu.MEditMenu);
            };
            MainWindowCommandBinding.ALT_V.Executed += (sender, e) =>
            {
                mAllMenu.OpenSubMenu(mAllMenu.MViewMenu);
            };
            MainWindowCommandBinding.ALT_W.Executed += (sender, e) =>
            {
                mAllMenu.OpenSubMenu(mAllMenu.MWindowsMenu);
            };
            MainWindowCommandBinding.ALT_H.Executed += (sender, e) =>
            {
                mAllMenu.OpenSubMenu(mAllMenu.MHelpMenu);
            };
            MainWindowCommandBinding.F3.Executed += (sender, e) =>
            {
                Commands.CMDTextEditorFindNext.Run();
            };
            MainWindowCommandBinding.Delete.Executed += (sender, e) =>
            {
                Commands.CMDDeleteRes.Run();
            };
            messagePopup = new CIRMessagePopup();
            messagePopup.HorizontalAlignment = HorizontalAlignment.Left;
            messagePopup.VerticalAlignment = VerticalAlignment.Bottom;
            contentPanel.Children.Add(messagePopup);
            // The popup sits in grid row 2, bottom-left aligned.
            messagePopup.SetValue(Grid.RowProperty, 2);
            #endregion
        }

        //载入完成
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            DefaultOpenModul();
            InitMessagePupop();
            if (CIRGlobal.LoginType == ELoginType.Server)
            {
                mStatusBar.IsShowLoginInfo = true;
                mStatusBar.Login_Version = CIRGlobal.SvrVersion;
                mStatusBar.Login_UserName = CIRGlobal.LoginUser;
                mStatusBar.Login_IpAndPort = string.Format("{0}:{1}", CIRGlobal.LoginIP, CIRGlobal.LoginPort);
            }
            // The window's HwndSource exists only once it has been shown, so the Win32 message
            // hook is added in Loaded and not in the constructor.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(new HwndSourceHook(Global.WndProc));
            CreateWinHeaderAndCheckRegist();
        }


        #region 属性
        //显示设计器的工具条
        public bool IsShowToolBar
        {
            // Set-only. True gives the toolbar row a fixed 31-pixel height, and false collapses it
            // to zero.
            set
            {
                if (value)
                {
                    mToolBarRow.Height = new GridLength(31);
                }
                else
                {
                    mToolBarRow.Height = new GridLength(0);
                }
            }
        }
        //显示设计器的状态条
        public bool IsShowStatusBar
        {
            // Same pattern as IsShowToolBar, with a 25-pixel status bar row.
            set
            {
                if (value)
                {
                    mStatusBarRow.Height = new GridLength(25);
                }
                else
                {
                    mStatusBarRow.Height = new GridLength(0);
                }
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// An expired licence turns the banner red for every login type. The delayed checks run
        /// only for server logins.
        /// </summary>
        private void CreateWinHeaderAndCheckRegist()
        {
            Global.LicForm.Owner = this;
            this.Title = CIRGlobal.GetAppTitle(ECIRSysType.Designer);
            if (CIRGlobal.License.IsExpired)
            {
                this.BannerColor = (Brush)(new BrushConverter()).ConvertFromString("#E31414");
            }
            if (CIRGlobal.LoginType == ELoginType.Server)
            {
                // The check runs after a 3000 ms delay. For a registered licence, Overduedays from
                // 0 to 29 shows a warning: 12 warns, while 30 or a negative value shows nothing.
                // An unregistered licence opens the registration command instead.
                CIRRunner.Delay(() =>
                {
                    if (CIRGlobal.License.IsRegisted)
                    {
                        if (CIRGlobal.License.Overduedays >= 0 && CIRGlobal.License.Overduedays < 30)
                        {
                            CIRMessageBox.ShowAlert(string.Format("软件即将过期,剩余天数为{0}天", CIRGlobal.License.Overduedays));
                        }
                    }
                    else
                    {
                        Commands.CMDShowWeChatRegister.Run();
                    }
                },3000);
            }
        }
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // The tabs are first copied into a list, so all later steps work on a fixed snapshot
            // of the tabs open when closing began.
            ItemCollection itemCollection = Global.MainForm.DocumentHost.Items;
            List<Object> docList = new List<Object>();
            for (int i = 0; i < itemCollection.Count; i++)
            {
                docList.Add(itemCollection[i]);
            }
            bool isNeedSave = false;
            string editInfo = string.Empty;
            List<CIROprationInfo> infoList = new List<CIROprationInfo>();
            for (int i = 0; i < docList.Count; i++)
            {
                if (docList[i] is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner modDesigner = docList[i] as DocumentContentModulDesigner;
                    CIROprationInfo oi = new CIROprationInfo();
                    oi.IsVariable = false;
                    // Builds the three-part key that DefaultOpenModul splits again on the next
                    // start.
                    oi.ModuleUrl = modDesigner.MDataModul.AppName + "--" + modDesigner.MDataModul.FlowName + "--" + modDesigner.MDataModul.ModulName;
                    oi.IsShowView = modDesigner.ModulDesigner.IsShowView;
                    oi.IsSelected = modDesigner == Global.MainForm.DocumentHost.SelectedItem;
                    infoList.Add(oi);
                    // The editor's current text is copied into the module before IsXMLChanged is
                    // read, so the module holds the edited text at that point.
                    modDesigner.MDataModul.XMLString = modDesigner.ModulDesigner.XMLEditor.MEditor.Text;
                    if (modDesigner.MDataModul.IsXMLChanged)
                    {
                        // The prompt header is set only on the first unsaved tab, and each later
                        // unsaved tab adds one line. The module header asks whether to save and
                        // exit, while the variable header only lists unsaved items.
                        if (!isNeedSave)
                        {
							isNeedSave = true;
							editInfo = "存在以下信息未保存, 是否保存退出？\r\n";
                        }
						editInfo = editInfo + "        模块信息：" + modDesigner.MDataModul.AppName + "->" + modDesigner.MDataModul.FlowName + "->" + modDesigner.MDataModul.ModulName + "\r\n";
					}
                }
                else if (docList[i] is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable editVar = docList[i] as DocumentContentEditVariable;
                    CIROprationInfo oi = new CIROprationInfo();
                    oi.IsVariable = true;
                    // Variable tabs store a two-part key, and the reopen path skips these by
                    // IsVariable.
                    oi.ModuleUrl = editVar.MDataFlow.AppName + "--" + editVar.MDataFlow.FlowName;
                    oi.IsSelected = editVar == Global.MainForm.DocumentHost.SelectedItem;
                    infoList.Add(oi);
                    if (editVar.EditVariable.IsChanged)
                    {
                        if (!isNeedSave)
                        {
                            isNeedSave = true;
                            editInfo = "存在以下信息未保存：\r\n";
                        }
                        editInfo = editInfo + "        变量信息：" + editVar.MDataFlow.AppName + "->" + editVar.MDataFlow.FlowName + "\r\n";
                    }
                }
            }
			if (!isNeedSave)
			{
                // With nothing unsaved, a plain Yes/No confirm is shown. Any answer but Yes keeps
                // the window open.
                MessageBoxResult r = CIRMessageBox.ShowConfirm("确定要退出系统吗？");
				if (r != MessageBoxResult.Yes)
				{
					e.Cancel = true;
				}
                else
                {
                    Commands.CMDCloseAllDocument.Run();
                    Commands.CMDAllFlowCheckIn.Run();
                }
			}
			else
			{
                // With unsaved tabs, Cancel keeps the window open. No marks every tab as not to be
                // saved before closing. Any other answer saves all tabs first. Every path that
                // exits closes all documents and then checks all flows in.
                MessageBoxResult r = CIRMessageBox.ShowQuestion(editInfo);
				if (r == MessageBoxResult.Cancel)
				{
					e.Cancel = true;
				}
				else if (r == MessageBoxResult.No)
				{
                    for(int i= 0; i < docList.Count; i++ )
                    {
                        if (docList[i] is DocumentContentModulDesigner)
                        {
                            (docList[i] as DocumentContentModulDesigner).MDataModul.IsSave = false;
                        }
                        else if (docList[i] is DocumentContentEditVariable)
                        {
                            (docList[i] as DocumentContentEditVariable).EditVariable.IsSave = false;
                        }
                    }
                    Commands.CMDCloseAllDocument.Run();
                    Commands.CMDAllFlowCheckIn.Run();
				}
                else
                {
                    Commands.CMDSaveAllDocument.Run();
                    Commands.CMDCloseAllDocument.Run();
                    Commands.CMDAllFlowCheckIn.Run();
                }
			}
            #region 保存打开文档序列
			// The tab list is written in every branch, including when closing was cancelled.
			CIRConfig.CreateOptionConfig(CIRGlobal.LoginUser, infoList);
            #endregion
        }
        #endregion
    }
}
