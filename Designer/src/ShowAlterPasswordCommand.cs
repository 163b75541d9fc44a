/*
 * Shows AlterPasswordWindow modally through RunWithReport, with a wait text set in the
 * constructor.
 */
using FensaNia;

namespace Designer
{
    /// <summary>
    /// Opens the password change window; it is enabled only for server logins.
    /// </summary>
    public class ShowAlterPasswordCommand : DesignerCommand
    {
        public ShowAlterPasswordCommand()
        {
            this.WaitText = "打开密码修改窗口";
        }
        #region override
        protected override void RunWithReport()
        {
            AlterPasswordWindow win = new AlterPasswordWindow();
            // ShowDialog blocks until the window closes, so RunWithReport does not return while
            // the user is still editing.
            win.ShowDialog();
        }

        public override bool CanExecute
        {
            get
            {
                // Any login type other than ELoginType.Server makes CanExecute return false.
                if (CIRGlobal.LoginType == ELoginType.Server)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion
    }
}
