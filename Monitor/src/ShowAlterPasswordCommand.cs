/*
 * Command that opens the password change window as a modal dialog, available only when the login
 * type is Server.
 */
using CIRUI;
using Monitor.UI;
using FensaNia;
namespace Monitor
{
    public class ShowAlterPasswordCommand : CommandBase
    {
        public ShowAlterPasswordCommand() : base()
        {
            BeginText = "打开密码修改窗口";
        }

        public override void RunWithReport(object param)
        {
            AlterPasswordWindow win = new AlterPasswordWindow();
            // ShowDialog blocks until the window closes, and the status bar keeps the begin text
            // meanwhile.
            win.ShowDialog();
        }


        public override bool CanExecute(object parameter)
        {
            return CIRGlobal.LoginType == ELoginType.Server;
        }
    }
}
