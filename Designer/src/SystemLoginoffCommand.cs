/*
 * Logs off by closing the main window while the process keeps running, then opens a new login
 * form. CloseMainForm is shared with SystemReLoginCommand.
 */
using System.Windows;

namespace Designer
{
    public class SystemLoginoffCommand : DesignerCommand
    {
        #region override
        /// <summary>
        /// 注销：关闭主窗口（与退出一样提示保存并签入），回到登录窗口
        /// </summary>
        public override void Run()
        {
            if (CloseMainForm())
                new LoginForm(false).Show();
        }
        #endregion

        /// <summary>
        /// 关闭主窗口而不结束程序；用户取消关闭时返回 false
        /// </summary>
        internal static bool CloseMainForm()
        {
            // OnExplicitShutdown keeps the closing of the last window from ending the application;
            // the mode is restored right after Close, and a window whose closing was cancelled
            // stays visible.
            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            Global.MainForm.Close();
            Application.Current.ShutdownMode = ShutdownMode.OnLastWindowClose;
            return !Global.MainForm.IsVisible;
        }
    }
}
