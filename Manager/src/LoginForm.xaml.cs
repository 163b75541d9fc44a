/*
 * Collects login settings in a draggable window and signs in either locally or against a server.
 * Saved users from CIRConfig become a menu of user@host:port entries and can preset the form,
 * while the login-type combo box switches field state and defaults. A login click runs in order:
 * validate the form into shared globals, build fresh data containers, send request 8030 and check
 * its reply, save the login, then open Welcome and close this window. Session logins given on the
 * command line fill the form and log in automatically once the window has loaded.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls;
using CIRUI;
using FensaNia;
using ZalteVex;
using CIRComm;
using CIRResources;
using System.Collections.Generic;

namespace Manager
{
    public partial class LoginForm : Window
    {
        /// <summary>
        /// Set just before closing after a successful login, so OnClosing can tell a finished login
        /// from a cancel and shuts the application down only for the cancel.
        /// </summary>
        bool IsLogin = false;

        public LoginForm()
        {
            // AllowsTransparency can only be set before the window is shown, so it is decided
            // ahead of InitializeComponent.
            if (Environment.OSVersion.Version.Major > 5)
                AllowsTransparency = true;

            InitializeComponent();
            MouseLeftButtonDown += LoginForm_MouseLeftButtonDown;
            // The handler is attached before GetUserListMenu runs, so a default saved user that
            // changes SelectedIndex already triggers the field updates in
            // mLoginTypeComboBox_SelectionChanged.
            mLoginTypeComboBox.SelectionChanged += new SelectionChangedEventHandler(mLoginTypeComboBox_SelectionChanged);
            CIRContextMenu menu = this.GetUserListMenu();
            if (menu != null)
                this.mBtnLocalUser.Menu = menu;
            SetUserMenuEnable();

            Loaded += LoginForm_Loaded;
            // The popups are field-initialised, so they already exist here; anchoring them to this
            // window places them relative to the login form.
            pupop_info.PlacementTarget = this;
            pupop_alert.PlacementTarget = this;
            this.KeyUp += LoginForm_KeyUp;
            // The Caps Lock state is read once here and again on every key release in
            // LoginForm_KeyUp.
            txtCapsLock.Visibility = CIRInteropServices.CapsLockStatus ? Visibility.Visible : Visibility.Collapsed;
        }

        void LoginForm_KeyUp(object sender, KeyEventArgs e)
        {
            //判断CapsLock状态
            txtCapsLock.Visibility = CIRInteropServices.CapsLockStatus ? Visibility.Visible : Visibility.Collapsed;
        }

        void LoginForm_Loaded(object sender, RoutedEventArgs e)
        {
            if (CIRApplication.IsRunning)
            {
                CIRMessageBox.ShowAlert("应用程序每次只能运行一个实例!");
                Global.app.Shutdown();
            }
            // If a default server user has already set index 1, WPF raises no SelectionChanged, so
            // the fields preset by GetUserListMenu stay as they are.
            mLoginTypeComboBox.SelectedIndex = 1;               //此句会触发Index改变事件，赋值操作应当放在其之前
            // With an empty session IP, local mode is selected and login starts at once. Its
            // change handler clears the fields but skips the help popup because IsSessionLogin is
            // set. Otherwise the session's user, password, IP and port fill the server fields
            // before the same automatic login.
            if (CIRGlobal.IsSessionLogin)
            {
                if (string.IsNullOrEmpty(CIRGlobal.LoginIP))
                {
                    mLoginTypeComboBox.SelectedIndex = 0;
                    LoginClick(null, null);
                    return;
                }
                this.mLoginUser.Text = CIRGlobal.LoginUser;
                this.mLoginPassword.Password = CIRGlobal.LoginPassword;
                this.mEMIP.Text = CIRGlobal.LoginIP;
                this.mEMPort.Text = CIRGlobal.LoginPort.ToString();
                LoginClick(null, null);
            }
        }

        private void SetUserMenuEnable()
        {
            // The saved-user menu button is usable only when at least one saved entry exists and
            // server mode (index 1) is selected.
            this.mBtnLocalUser.IsEnabled = this.mBtnLocalUser.Menu != null && this.mLoginTypeComboBox.SelectedIndex == 1;
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so this config is ready when the
        /// constructor calls GetUserListMenu.
        /// </summary>
        private CIRConfig mCIRConfig = new CIRConfig();
        private CIRHelpPopup pupop_info = new CIRHelpPopup() { Header = "系统提示" };
        private CIRHelpPopup pupop_alert = new CIRHelpPopup() { Header = "系统警告" };

        /// <summary>
        /// Returns null when no saved user has both a name and at least one address; the caller
        /// then leaves the button without a menu. Each address becomes its own item whose text and
        /// Tag are user@address. For example, user ops with addresses "hostA:9000" and "hostB:9001"
        /// gives two items.
        /// </summary>
        private CIRContextMenu GetUserListMenu()
        {
            List<CIRLoginUserInfo> lUserList = mCIRConfig.GetUserList();
            if (lUserList == null || lUserList.Count == 0)
                return null;
            CIRContextMenu list = new CIRContextMenu();
            CIRMenuItem item = null;
            foreach (CIRLoginUserInfo u in lUserList)
            {
                if (u.IpList == null || u.IpList.Count == 0 || string.IsNullOrEmpty(u.UserName))
                    continue;

                foreach (string ip in u.IpList)
                {
                    item = new CIRMenuItem(string.Format("{0}@{1}", u.UserName, ip));
                    item.Tag = string.Format("{0}@{1}", u.UserName, ip);
                    item.Click += new RoutedEventHandler(item_Click);
                    list.Items.Add(item);
                }

                // A default entry also presets the form: a Server entry selects server mode, while
                // any other type selects local mode. When several entries are marked default, the
                // last one processed wins.
                if (u.IsDefault)
                {
                    if (u.LoginType == "Server")
                    {
                        this.mLoginTypeComboBox.SelectedIndex = 1;
                        // These assignments follow the SelectedIndex change, so they overwrite
                        // what the change handler filled in. The first address "hostA:9000" splits
                        // into IP "hostA" and port "9000".
                        this.mLoginUser.Text = u.UserName;
                        this.mLoginPassword.Password = "";
                        this.mEMIP.Text = u.IpList[0].Split(':')[0];
                        this.mEMPort.Text = u.IpList[0].Split(':')[1];
                    }
                    else
                        this.mLoginTypeComboBox.SelectedIndex = 0;
                }
            }
            if (list.Items.Count == 0)
                return null;
            else
                return list;
        }

        /// <summary>
        /// Fills the server fields from a menu item's Tag. "ops@hostA:9000" is split at '@' into
        /// "ops" and "hostA:9000", then at ':' into IP "hostA" and port "9000". The password is
        /// cleared and focused, so only it remains to be typed.
        /// </summary>
        void item_Click(object sender, RoutedEventArgs e)
        {
            CIRMenuItem item = sender as CIRMenuItem;
            if (item == null)
                return;

            string sLPwdUser = item.Tag.ToString().Split('@')[0];
            string sLPwdIP = item.Tag.ToString().Split('@')[1];
            string sIP = sLPwdIP.Split(':')[0];
            string sPort = sLPwdIP.Split(':')[1];

            this.mLoginUser.Text = sLPwdUser;
            this.mEMIP.Text = sIP;
            this.mEMPort.Text = sPort;
            this.mLoginPassword.Password = string.Empty;
            this.mLoginPassword.Focus();
        }

    /// <summary>
    /// Returns 0 on success and 1 on any failure, after showing the reason to the user. It relies
    /// on LoginClick having run GetLoginInfoFromLoginForm and InstanceZalteVex first.
    /// </summary>
    private int Login()
        {
            //准备发送报文
            CommInfo.mSendInfo8030.clear();
            CommInfo.mSendInfo8030.systype = Global.MCIRSysType;
            try
            {
                //发送报文
                CIRAdapters.MAdapter8030.Run();
            }
            catch
            {
                // Any exception from the exchange is reported as a possible client/server version
                // mismatch.
                CIRMessageBox.ShowError(string.Format("请确认服务端与客户端版本是否一致..."));
                return 1;
            }

            if (CommInfo.mRecvInfo8030.XYM == ERetCode.success)
            {
                //get system call unique code for license
                CIRGlobal.UniqueID = CommInfo.mRecvInfo8030.uniqueid;
                // These globals are written as soon as the reply succeeds, before the
                // admin-privilege check below.
                CIRGlobal.License = CommInfo.mRecvInfo8030.license;
                CIRGlobal.SvrVersion = CommInfo.mRecvInfo8030.svr_verno;
                CIRGlobal.Privileges = CommInfo.mRecvInfo8030.privilege;


                // Only server logins require the admin privilege; local logins skip this check.
                if (CIRGlobal.LoginType == ELoginType.Server)
                {
                    if (!CIRGlobal.Privileges.Admin_pri)
                    {
                        CIRMessageBox.ShowAlert("您没有权限访问Admin，请联系系统管理员！");
                        return 1;
                    }
                }
                // The control configuration from the reply is parsed into the ZalteVex instance
                // that InstanceZalteVex has just placed in Global.
                Global.ZalteVex.ParCTLConfig.ConvertFromXML(CommInfo.mRecvInfo8030.ctlconf);
                //return code
                return 0;
            }
            else
            {
                //服务节点异常（如退出HA状态）提示信息
                if (CommInfo.mRecvInfo8030.svrnode_state == ECtlNodeState.cnsCTLNErr)
                {
                    // When the reply reports the service node in error state, a help popup
                    // combines the server message with the help text. If the popup does not open,
                    // the plain message is shown instead.
                    pupop_alert.HelpCode = (int)CIRHelpCode.System.SVRNODE_NOT_START;
                    pupop_alert.HelpTitle = string.Format("{0}\n{1}", CommInfo.mRecvInfo8030.retmsg, CIRHelpCode.System.SVRNODE_NOT_START.GetDescription());
                    if (!pupop_alert.Open())
                    {
                        CIRMessageBox.ShowAlert(CommInfo.mRecvInfo8030.retmsg);
                    }
                }
                else
                    CIRMessageBox.ShowAlert(CommInfo.mRecvInfo8030.retmsg);
                return 1;
            }
        }

        /// <summary>
        /// Copies the form into the shared login settings. When the server fields are unusable, it
        /// tells the user and returns false. Index 0 means local mode and needs no input; any other
        /// index is treated as server mode.
        /// </summary>
        private bool GetLoginInfoFromLoginForm()
        {
            if (this.mLoginTypeComboBox.SelectedIndex == 0)
            {
                CIRGlobal.LoginType = ELoginType.Local;
                LocalDealGlobal.LoginType = CIRGlobal.LoginType;
                LocalDealGlobal.MCIRSysType = Global.MCIRSysType;
                AdapterType.Type = EAdapterType.Local;
                LocalDealGlobal.EnvPath = CIRGlobal.EnvPath;
            }
            else
            {
                CIRGlobal.LoginType = ELoginType.Server;
                AdapterType.Type = EAdapterType.Server;
                // Only the emptiness of IP and port and the integer format of the port are
                // checked. The IP text and the port's range pass through as typed, and user name
                // and password may be empty.
                if (mEMIP.Text.ToString().Length <= 0 || mEMPort.Text.ToString().Length <= 0)
                {
                    CIRMessageBox.ShowInfo("IP与端口输入不能为空");
                    return false;
                }
                int port = 0;
                if (!int.TryParse(mEMPort.Text, out port))
                {
                    CIRMessageBox.ShowInfo("端口号格式错误!");
                    return false;
                }
                CIRGlobal.LoginIP = mEMIP.Text;
                CIRGlobal.LoginPort = port;
                CIRGlobal.LoginUser = mLoginUser.Text;
                CIRGlobal.LoginPassword = mLoginPassword.Password;

                SocketComm.IP = CIRGlobal.LoginIP;
                SocketComm.Port = CIRGlobal.LoginPort;
                SocketComm.Username = CIRGlobal.LoginUser;
                SocketComm.Password = CIRGlobal.LoginPassword;
                SocketComm.Channel  = 2;

            }
            return true;
        }

        /// <summary>
        /// Global data is always replaced. Local mode also gets a separate ZalteVex instance for the
        /// simulation side, so the two modes never share one container.
        /// </summary>
        private void InstanceZalteVex()
        {
            Global.InitZalteVex(new ZalteVex.ZalteVex());
            if (CIRGlobal.LoginType == ELoginType.Local)
            {
                ZalteVex.ZalteVex mZalteVex = new ZalteVex.ZalteVex();
                LocalDealGlobal.InitZalteVex(mZalteVex);
                LocalDealGlobal.InitSimulateDataCtl(new SimulateDataCtl(mZalteVex));
            }
        }

        private void SetWait(bool iswait)
        {
            // The wait cursor is switched on the window and on each input field together, so it
            // shows over the whole form during a login attempt.
            this.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
            this.mLoginPassword.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
            this.mEMIP.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
            this.mEMPort.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
            this.mLoginUser.Cursor = iswait ? Cursors.Wait : Cursors.Arrow;
        }

        /// <summary>
        /// Each failed step restores the normal cursor and leaves the form open for another try.
        /// InstanceZalteVex must come before Login, because Login loads the reply's configuration
        /// into the freshly created global container. The login is saved to the config only after
        /// Login succeeds.
        /// </summary>
        private void LoginClick(object sender, RoutedEventArgs e)
        {
            SetWait(true);
            if (!GetLoginInfoFromLoginForm())
            {
                SetWait(false);
                return;
            }
            InstanceZalteVex();

            if (Login() != 0)
            {
                SetWait(false);
                return;
            }

            CIRConfig.CreateLoginConfig(CIRGlobal.LoginUser, CIRGlobal.LoginIP, CIRGlobal.LoginPort.ToString(), CIRGlobal.LoginType.ToString());

            Welcome mWelcome = new Welcome();
            mWelcome.Show();
            // Set before Close, so OnClosing does not shut the application down while Welcome
            // continues the startup.
            IsLogin = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
            Global.app.Shutdown();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Closing the form without a successful login, by Cancel or by the window itself, ends
            // the application.
            if (!IsLogin)
            {
                Global.app.Shutdown();
            }
            base.OnClosing(e);
        }

        private void LoginForm_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Index 0 clears and disables all four fields and, unless this is a session login, shows a
        /// help popup about local mode. Index 1 fills fixed defaults, then replaces user, IP and
        /// port with the first saved Server entry if one exists, leaving the password empty. The
        /// menu button is refreshed at the end, except when there are no saved users, where the
        /// early return skips it.
        /// </summary>
        private void mLoginTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //本地模式的时候不用输入用户名和密码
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

                if (!CIRGlobal.IsSessionLogin)
                {
                    pupop_info.HelpCode = (int)CIRHelpCode.System.LOCAL_DIFF_SERVER;
                    pupop_info.HelpTitle = CIRHelpCode.System.LOCAL_DIFF_SERVER.GetDescription();
                    pupop_info.Open();
                }
            }

            if (mLoginTypeComboBox.SelectedIndex == 1)
            {
                mLoginUser.Text = "admin";
                mLoginPassword.Password = "admin";
                mEMIP.Text = "";
                mEMPort.Text = "18581";

                if (mCIRConfig.GetUserList() == null || mCIRConfig.GetUserList().Count == 0)
                    return;
                // Entries are searched in saved order, so the first Server entry wins, and its
                // first address is split at ':' into IP and port.
                List<CIRLoginUserInfo> ls = mCIRConfig.GetUserList().FindAll(u => u.LoginType == "Server");
                if (ls != null && ls.Count > 0)
                {
                    CIRLoginUserInfo u = ls[0];
                    mLoginUser.Text = u.UserName;
                    mLoginPassword.Password = "";
                    mEMIP.Text = u.IpList[0].Split(':')[0];
                    mEMPort.Text = u.IpList[0].Split(':')[1];
                }
            }
            SetUserMenuEnable();
        }
    }


}
