/*
 * Collects login settings from this window, prepares the global data objects, runs the 8030 login
 * exchange and, on success, saves the login settings and opens Welcome. The combo box sets the
 * mode: index 0 is local simulation, with the fields cleared and disabled, and index 1 is server
 * login, which needs an IP and a port. LoginClick calls GetLoginInfoFromLoginForm,
 * InstanceZalteVex and Login in that order and stops at the first failure. A context menu built
 * from the saved user list fills in user, IP and port. Closing the window while IsLogin is false
 * shuts the application down, so the Close after a successful login leaves it running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CIRUI;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRResources.SImageManager;

namespace Monitor
{
    public partial class LoginForm : Window
    {
        /// <summary>
        /// Set to true only after a successful login, just before Close, so OnClosing can tell the
        /// handoff to Welcome apart from the user closing the form.
        /// </summary>
        private bool IsLogin = false;

        /// <summary>
        /// Holds the saved login users that GetUserList returns, both for the user menu and for
        /// prefilling the server fields.
        /// </summary>
        private FensaNia.CIRConfig mCIRConfig = new CIRConfig();

        // 错误信息提示窗口
        CIRHelpPopup pupop_info  = new CIRHelpPopup() { Header = "系统提示" };
        /// <summary>
        /// pupop_info shows the hint when the mode changes and pupop_alert shows svrnode failures;
        /// the constructor anchors both to this window.
        /// </summary>
        CIRHelpPopup pupop_alert = new CIRHelpPopup() { Header = "系统警告" };

        // 服务度登录
        private int Login()
        {
            // Returns 0 when the caller may go on and 1 on every failure; each failure path shows
            // its own message first, so the caller only has to restore the cursor.
            SocketComm.IP       = CIRGlobal.LoginIP;
            SocketComm.Port     = CIRGlobal.LoginPort;
            SocketComm.Username = CIRGlobal.LoginUser;
            SocketComm.Password = CIRGlobal.LoginPassword;
            SocketComm.Channel  = 2;

            // The shared 8030 request object is cleared before it is filled, so values from an
            // earlier attempt are not carried into this one.
            CommInfo.mSendInfo8030.clear();
            CommInfo.mSendInfo8030.systype = Global.MCIRSysType;
            // 捕抓cs 版本不一致引起的错误
            try
            {
                CIRAdapters.MAdapter8030.Run();
            }
            catch
            {
                CIRMessageBox.ShowError(string.Format("请确认服务端与客户端版本是否一致..."));
                return 1;
            }
            
            // On success the unique id, license, server version and privileges are copied to
            // CIRGlobal before any check, so they stay set even when the privilege check below
            // rejects the login.
            if (CommInfo.mRecvInfo8030.XYM == ERetCode.success)
            {
                CIRGlobal.UniqueID   = CommInfo.mRecvInfo8030.uniqueid;
                CIRGlobal.License    = CommInfo.mRecvInfo8030.license;
                CIRGlobal.SvrVersion = CommInfo.mRecvInfo8030.svr_verno;
                CIRGlobal.Privileges = CommInfo.mRecvInfo8030.privilege;

                // Only server logins are checked against Monitor_pri; local logins skip this
                // check.
                if (CIRGlobal.LoginType == ELoginType.Server && !CIRGlobal.Privileges.Monitor_pri)
                {
                    CIRMessageBox.ShowAlert("您没有权限访问Monitor，请联系系统管理员！"); return 1;
                }

                Global.ZalteVex.ParCTLConfig.ConvertFromXML(CommInfo.mRecvInfo8030.ctlconf);

                // 本地登录的用户即 8030 给出的本地用户（服务端登录由 Welcome.Init2 从 8052 取得）
                if (CIRGlobal.LoginType == ELoginType.Local)
                {
                    Global.ZalteVex.ParGroupUser.LoadXML(CommInfo.mRecvInfo8030.userinfo);
                    // The current user becomes the first user in the loaded list, or null if that
                    // list is empty.
                    Global.CurrentUser = Global.ZalteVex.CDataContainer_User.List.FirstOrDefault();
                }

                CData_CtlNode node = Global.ZalteVex.GetDataObject_SvrNode();

                // A missing server node ends the login with 1 and shows no message.
                if (node == null) return 1;

                node.State = (ECtlNodeState)CommInfo.mRecvInfo8030.svrnode_state;

                // The login succeeds when the node is running, or when the login is local whatever
                // the node state is.
                if (node == null || node.State == ECtlNodeState.cnsRun || CIRGlobal.LoginType == ELoginType.Local) return 0;

                // svrnode开启模式   
                if (node.State != ECtlNodeState.cnsRun) 
                {
                    pupop_alert.HelpCode  = (int)CIRHelpCode.System.SVRNODE_NOT_START;
                    pupop_alert.HelpTitle = "登录失败！请先启动服务节点svrnode.\n" + ((CIRHelpCode.System)CIRHelpCode.System.SVRNODE_NOT_START).GetDescription();

                    // If the help popup does not open, a plain alert with the same text is shown
                    // instead.
                    if (!pupop_alert.Open())
                        CIRMessageBox.ShowAlert("登录失败！请先启动服务节点svrnode.");

                    return 1;
                }
            }
            // 如果返回svrnode: 4 启动中
            else if (CommInfo.mRecvInfo8030.svrnode_state == ECtlNodeState.cnsStarting) 
            {
                pupop_alert.HelpCode  = (int)CIRHelpCode.System.SVRNODE_NOT_CONN;
                pupop_alert.HelpTitle = string.Format("{0}\n{1}", CommInfo.mRecvInfo8030.retmsg, ((CIRHelpCode.System)CIRHelpCode.System.SVRNODE_NOT_CONN).GetDescription());

                if (!pupop_alert.Open())
                    CIRMessageBox.ShowAlert(CommInfo.mRecvInfo8030.retmsg);

                return 1;
            }

            // Any other failed reply just shows the server's retmsg.
            CIRMessageBox.ShowAlert(CommInfo.mRecvInfo8030.retmsg);

            return 1;
        }

        // 
        private bool GetLoginInfoFromLoginForm()
        {
            // Index 0 selects local simulation and copies the mode, system type and environment
            // path into LocalDealGlobal; any other index selects server login. It returns false
            // only when the server input fails validation, and by then LoginType and AdapterType
            // have already been switched to Server.
            if (mLoginTypeComboBox.SelectedIndex == 0)
            {
                CIRGlobal.LoginType = ELoginType.Local;

                LocalDealGlobal.LoginType      = CIRGlobal.LoginType;
                LocalDealGlobal.MCIRSysType    = Global.MCIRSysType;
                AdapterType.Type               = EAdapterType.Local;
                LocalDealGlobal.EnvPath        = CIRGlobal.EnvPath;
            }
            else 
            {
                CIRGlobal.LoginType         = ELoginType.Server;
                AdapterType.Type            = EAdapterType.Server;

                if (mEMIP.Text.ToString().Length == 0 || mEMPort.Text.ToString().Length == 0)
                {
                    CIRMessageBox.ShowInfo("IP与端口输入不能为空");
                    return false;
                }
                else
                {
                    // The port must parse as an int, so "18581" passes and "18a" fails; the parsed
                    // value is not kept, and the text is converted again below.
                    int port = 0; if (!int.TryParse(mEMPort.Text, out port)) { CIRMessageBox.ShowInfo("端口号格式错误!");  return false; }
                }

                CIRGlobal.LoginIP = mEMIP.Text;
                CIRGlobal.LoginPort = Convert.ToInt32(mEMPort.Text);
                CIRGlobal.LoginUser = mLoginUser.Text;
                CIRGlobal.LoginPassword = mLoginPassword.Password;
            }

            return true;
        }

        // 实例化数据对象
        private void InstanceZalteVex() 
        {
            // A new ZalteVex is created and handed to Global on every login attempt.
            Global.InitZalteVex(new ZalteVex.ZalteVex());

            if (CIRGlobal.LoginType == ELoginType.Local)
            {
                // Simulation gets its own separate ZalteVex instance for LocalDealGlobal, not the
                // one held by Global.
                ZalteVex.ZalteVex CData = new ZalteVex.ZalteVex();

                // The simulation controller is built over the same instance that is handed to
                // LocalDealGlobal.
                LocalDealGlobal.InitZalteVex(CData);
                LocalDealGlobal.InitSimulateDataCtl(new SimulateDataCtl(CData));
            }
        }

        // 通讯模式
        private void mLoginTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SetControlEnable runs first, so switching to local clears and disables the fields,
            // and switching to server enables them before they are prefilled.
            SetControlEnable();
            if (mLoginTypeComboBox.SelectedIndex == 1)
            {
                // Server mode starts from the default user, a blank IP and the default port. If
                // saved users exist, the first one whose LoginType is Server fills in user, IP and
                // port from its first IpList entry, split at ':'. For example "host:18581" gives
                // the IP "host" and the port "18581".
                mLoginUser.Text = "admin";
                mLoginPassword.Password = "admin";
                mEMIP.Text = "";
                mEMPort.Text = "18581";
                if (mCIRConfig.GetUserList() == null || mCIRConfig.GetUserList().Count == 0)
                {
                    return;
                }
                List<CIRLoginUserInfo> userInfos = mCIRConfig.GetUserList().FindAll(u => u.LoginType == ELoginType.Server.ToString());
                if (userInfos != null && userInfos.Count > 0)
                {
                    CIRLoginUserInfo userInfo = userInfos[0];
                    mLoginUser.Text = userInfo.UserName;
                    mLoginPassword.Password = "";
                    mEMIP.Text = userInfo.IpList[0].Split(':')[0];
                    mEMPort.Text = userInfo.IpList[0].Split(':')[1];
                }
            }
            else if (!CIRGlobal.IsSessionLogin)
            {
                pupop_info.HelpCode = (int)CIRHelpCode.System.LOCAL_DIFF_SERVER;
                pupop_info.HelpTitle = ((CIRHelpCode.System)CIRHelpCode.System.LOCAL_DIFF_SERVER).GetDescription();
                pupop_info.Open();
            }
            // Checked again after every change, because the user menu is enabled only in server
            // mode.
            SetUserMenuEnable();
        }

        /// <summary>
        /// 根据【登录方式】控制控件：
        /// 如果是【模拟登录方式】==> 用户名、口令、IP、PORT是只读控件；
        /// 如果是【工程登录方式】==> 不是只读状态，并清空内容。
        /// </summary>
        private void SetControlEnable()
        {
            if (mLoginTypeComboBox.SelectedIndex != 0)
            {
                mLoginUser.IsEnabled = true;
                mLoginPassword.IsEnabled = true;
                mEMIP.IsEnabled = true;
                mEMPort.IsEnabled = true;
            }
            else
            {
                mLoginUser.Text = "";
                mLoginPassword.Password = "";
                mEMIP.Text = "";
                mEMPort.Text = "";
                mLoginUser.IsEnabled = false;
                mLoginPassword.IsEnabled = false;
                mEMIP.IsEnabled = false;
                mEMPort.IsEnabled = false;
            }

        }

        /// <summary>
        /// 设置界面鼠标状态
        /// </summary>
        /// <param name="iswait"></param>
        private void SetWait(bool iswait)
        {
            // The cursor is set on the window and on each input, so the wait cursor also shows
            // over the fields.
            Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
            mLoginPassword.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
            mEMIP.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
            mEMPort.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
            mLoginUser.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
        }
        
        /// <summary>
        /// 登录动作
        /// </summary> 
        private void LoginClick(object sender, RoutedEventArgs e)
        {
            // Every early return puts the arrow cursor back; on success the window closes instead.
            SetWait(true);

            
            if (!GetLoginInfoFromLoginForm())   { SetWait(false); return; }

            // The data objects must exist before Login(), which fills Global.ZalteVex with the
            // control configuration.
            InstanceZalteVex();

            if (Login() != 0)                   { SetWait(false); return; }

            // 保存登录信息(使用Enum.ToString获得登录方式字符串值)
            CIRConfig.CreateLoginConfig(CIRGlobal.LoginUser, CIRGlobal.LoginIP, CIRGlobal.LoginPort.ToString(), CIRGlobal.LoginType.ToString());

            (new Welcome()).Show();

            // IsLogin must be set before Close, otherwise OnClosing would shut the application
            // down after Welcome has been shown.
            IsLogin = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close(); Global.app.Shutdown();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!IsLogin) Global.app.Shutdown();

            base.OnClosing(e);
        }

        private void LoginForm_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing the left button anywhere on the window starts dragging the window.
            DragMove();
        }

        /// <summary>
        /// AllowsTransparency is set before InitializeComponent because WPF rejects changes to it
        /// once the window is shown; it is turned on only when the OS major version is above 5.
        /// </summary>
        public LoginForm()
        {
            // Hack for Win XP Time:090521
            this.AllowsTransparency = System.Environment.OSVersion.Version.Major > 5;

            this.InitializeComponent();
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(LoginForm_MouseLeftButtonDown);
            this.mLoginTypeComboBox.SelectionChanged += new SelectionChangedEventHandler(mLoginTypeComboBox_SelectionChanged);
            // GetUserListMenu may change the combo selection for a default user; the
            // SelectionChanged handler is already attached at this point, so that change also runs
            // the prefill logic.
            CIRContextMenu userListMenu = GetUserListMenu();
            if (userListMenu != null)
            {
                this.mBtnLocalUser.Menu = userListMenu;
            }
            SetUserMenuEnable();
            Loaded += new RoutedEventHandler(LoginForm_Loaded);
            pupop_info.PlacementTarget = this;
            pupop_alert.PlacementTarget = this;
            KeyUp += new KeyEventHandler(LoginForm_KeyUp);
            // The Caps Lock warning is set here at start and refreshed on every KeyUp.
            this.txtCapsLock.Visibility = CIRInteropServices.CapsLockStatus ? Visibility.Visible : Visibility.Collapsed;
        }

        void LoginForm_KeyUp(object sender, KeyEventArgs e)
        {
            this.txtCapsLock.Visibility = CIRInteropServices.CapsLockStatus ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 当登录窗口初始化完毕时触发
        /// </summary> 
        void LoginForm_Loaded(object sender, RoutedEventArgs e)
        {
            SetControlEnable();
            if (CIRApplication.IsRunning)
            {
                CIRMessageBox.ShowAlert("应用程序每次只能运行一个实例!");
                Global.app.Shutdown();
            }

            // Server mode is selected by default, which overrides a local default chosen in
            // GetUserListMenu.
            this.mLoginTypeComboBox.SelectedIndex = 1;
            // A session login logs in automatically: an empty LoginIP means local mode; otherwise
            // the stored server credentials fill the fields, and LoginClick then reads them back.
            if (CIRGlobal.IsSessionLogin)
            {
                if (string.IsNullOrEmpty(CIRGlobal.LoginIP))
                {
                    this.mLoginTypeComboBox.SelectedIndex = 0;
                    this.LoginClick(null, null);
                    return;
                }
                this.mLoginUser.Text = CIRGlobal.LoginUser;
                this.mLoginPassword.Password = CIRGlobal.LoginPassword;
                this.mEMIP.Text = CIRGlobal.LoginIP;
                this.mEMPort.Text = CIRGlobal.LoginPort.ToString();
                this.LoginClick(null, null);
            }
        }
        private void SetUserMenuEnable()
        {
            // The user menu button is enabled only when a menu exists and server mode is selected.
            this.mBtnLocalUser.IsEnabled = this.mBtnLocalUser.Menu != null && this.mLoginTypeComboBox.SelectedIndex == 1;
        }

        // 创建用户列表菜单
        private CIRContextMenu GetUserListMenu() 
        {
            // Adds one item per user and address, in the form user@ip:port, and skips users with
            // no name or no addresses; it returns null when no item was added, which keeps the
            // button disabled.
            List<CIRLoginUserInfo> userInfos = mCIRConfig.GetUserList();
            if (userInfos == null || userInfos.Count == 0) 
            {
                return null;
            }
            CIRContextMenu menu = new CIRContextMenu();
            CIRMenuItem item = null;
            foreach (CIRLoginUserInfo userInfo in userInfos)
            {
                if (userInfo.IpList == null || userInfo.IpList.Count == 0 || String.IsNullOrEmpty(userInfo.UserName))
                {
                    continue;
                }
                foreach (string ip in userInfo.IpList) 
                {
                    item = new CIRMenuItem(String.Format("{0}@{1}", userInfo.UserName, ip));
                    item.Tag = String.Format("{0}@{1}", userInfo.UserName, ip);
                    item.Click += new RoutedEventHandler(item_Click);
                    menu.Items.Add(item);
                }
                // For a user marked as default, the Server type fills the fields from its first
                // address and selects server mode, and any other type selects local mode; when
                // several users are marked default, the last one wins.
                if (userInfo.IsDefault)
                {
                    if (userInfo.LoginType == ELoginType.Server.ToString())
                    {
                        this.mLoginTypeComboBox.SelectedIndex = 1;
                        mLoginUser.Text = userInfo.UserName;
                        mLoginPassword.Password = "";
                        mEMIP.Text = userInfo.IpList[0].Split(':')[0];
                        mEMPort.Text = userInfo.IpList[0].Split(':')[1];
                    }
                    else 
                    {
                        this.mLoginTypeComboBox.SelectedIndex = 0;
                    }
                }
            }
            if (menu.Items.Count == 0)
            {
                return null;
            }
            return menu;
        }

        private void item_Click(object sender, RoutedEventArgs e) 
        {
            CIRMenuItem item = sender as CIRMenuItem;
            if (item == null)
            {
                return;
            }
            // The tag is split at '@' and then at ':'. For example "u1@host:18581" gives the user
            // "u1", the IP "host" and the port "18581". The password is cleared and focused, so
            // only it has to be typed.
            string userName = item.Tag.ToString().Split('@')[0];
            string ip       = item.Tag.ToString().Split('@')[1];
            string mIp    = ip.Split(':')[0];
            string mPort  = ip.Split(':')[1];

            mLoginUser.Text = userName;
            mEMIP.Text = mIp;
            mEMPort.Text = mPort;
            mLoginPassword.Password = string.Empty;
            mLoginPassword.Focus();             //设置光标在密码框;
        }
    }
}
