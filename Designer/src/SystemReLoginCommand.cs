/*
 * Closes the main window through SystemLoginoffCommand.CloseMainForm and stops there if the close
 * was cancelled.
 */
using FensaNia;

namespace Designer
{
    public class SystemReLoginCommand : DesignerCommand
    {
        #region override
        /// <summary>
        /// 重新登录：关闭主窗口（与退出一样提示保存并签入），再以当前会话重新登录（如注册授权后取得新的授权）
        /// </summary>
        public override void Run()
        {
            if (SystemLoginoffCommand.CloseMainForm())
            {
                // The current session is read and stored back before the login form opens with
                // true.
                CIRGlobal.SetLoginSession(CIRGlobal.GetLoginSession());
                new LoginForm(true).Show();
            }
        }
        #endregion
    }
}
