/*
 * Command that shows the shared license window modally, with its own begin text on the status bar.
 */
using Monitor.UI;
using System.Windows.Controls;
using System.Windows;

namespace Monitor
{
    public class ShowRegisterCommand : CommandBase
    {
        public ShowRegisterCommand()
            : base()
        {
            BeginText = "正在查看授权信息";
        }
        public override void RunWithReport(object param)
        {
            Global.LicForm.ShowDialog();
            // Runs only after the modal dialog has closed.
            Global.LicForm.Activate();
        }
    }
}
