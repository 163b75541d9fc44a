/*
 * Login window. With a session it logs in immediately, and otherwise the user picks local or
 * server login. LoginClick validates the input, calls DesignerLogin.SetMode and then Login,
 * installs the resulting model and current user, saves the login settings, and opens the main
 * window. Closing the window without a successful login shuts down the application.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FensaNia;

namespace Designer
{
    /// <summary>
    /// 登录：有会话串（Manager、Monitor 打开 Designer 时传入）时直接登录，否则选择本地或服务器登录；成功后打开主窗口
    /// </summary>
    public partial class LoginForm : Window
    {
        /// <summary>
        /// This flag is set only after a successful login, so that OnClosing lets the application
        /// keep running.
        /// </summary>
        private bool IsLogin = false;
        private readonly bool mUseSession;

        public LoginForm() : this(CIRGlobal.IsSessionLogin)
        {
        }

        /// <param name="useSession">用 CIRGlobal 中的会话信息直接登录（无IP即本地登录）</param>
        public LoginForm(bool useSession)
        {
            mUseSession = useSession;
            InitializeComponent();
            Loaded += LoginForm_Loaded;
        }

        private void LoginForm_Loaded(object sender, RoutedEventArgs e)
        {
            // Only one running instance is allowed.
            if (CIRApplication.IsRunning)
            {
                CIRMessageBox.ShowAlert("应用程序每次只能运行一个实例!");
                Global.app.Shutdown();
                return;
            }
            // Index 1 is server login and index 0 is local login, and server login is the default.
            mLoginTypeComboBox.SelectedIndex = 1;
            if (!mUseSession)
                return;
            // A session without an IP means a local login.
            if (string.IsNullOrEmpty(CIRGlobal.LoginIP))
            {
                mLoginTypeComboBox.SelectedIndex = 0;
            }
            else
            {
                mLoginUser.Text = CIRGlobal.LoginUser;
                mLoginPassword.Password = CIRGlobal.LoginPassword;
                mEMIP.Text = CIRGlobal.LoginIP;
                mEMPort.Text = CIRGlobal.LoginPort.ToString();
            }
            // A session login starts without waiting for the user.
            LoginClick(null, null);
        }

        // 本地登录不用用户、口令、IP与端口
        private void mLoginTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool server = mLoginTypeComboBox.SelectedIndex == 1;
            mLoginUser.IsEnabled = mLoginPassword.IsEnabled = mEMIP.IsEnabled = mEMPort.IsEnabled = server;
            // Default values are filled in only while the port box is still empty, so entered
            // values are kept.
            if (server && mEMPort.Text.Length == 0)
            {
                mLoginUser.Text = "admin";
                mEMPort.Text = "18581";
            }
        }

        private void LoginClick(object sender, RoutedEventArgs e)
        {
            ELoginType type = mLoginTypeComboBox.SelectedIndex == 0 ? ELoginType.Local : ELoginType.Server;
            // A local login skips the input check.
            string error = type == ELoginType.Server ? DesignerLogin.CheckInput(mEMIP.Text, mEMPort.Text) : null;
            if (error != null)
            {
                CIRMessageBox.ShowInfo(error);
                return;
            }
            // int.Parse cannot fail here, because CheckInput has already accepted the port.
            DesignerLogin.SetMode(type, mEMIP.Text, type == ELoginType.Server ? int.Parse(mEMPort.Text) : 0, mLoginUser.Text, mLoginPassword.Password);
            // Login runs synchronously on the UI thread, so the wait cursor is the only feedback
            // while it runs.
            Cursor = Cursors.Wait;
            ZalteVex.CData_User user;
            ZalteVex.ZalteVex model = DesignerLogin.Login(out user, out error);
            Cursor = Cursors.Arrow;
            if (model == null)
            {
                CIRMessageBox.ShowAlert(error);
                return;
            }
            Global.InitZalteVex(model);
            Global.CurrentUser = user;
            CIRConfig.CreateLoginConfig(CIRGlobal.LoginUser, CIRGlobal.LoginIP, CIRGlobal.LoginPort.ToString(), CIRGlobal.LoginType.ToString());
            new MainWindow().Show();
            // This is set before Close, so OnClosing does not shut down the application.
            IsLogin = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing here goes through OnClosing, which ends the application when no login has
            // succeeded.
            Close();
        }

        // 未登录就关闭登录窗口即退出程序
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!IsLogin)
                Global.app.Shutdown();
            base.OnClosing(e);
        }
    }
}
