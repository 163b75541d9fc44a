/*
 * Shows the modal disable-and-lock job dialog once all flows are compiled for monitoring. A
 * Boolean parameter is copied to IsFirstTab; any other parameter leaves the dialog's default.
 * Execution is limited to server logins.
 */
using System;
using FensaNia;
using Monitor.UI.DialogWindow.DisAndLockJob;

namespace Monitor
{
    public class ShowDisableAndLockJobCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            DisAndLockJobDialogWindow tmpDisAndLockJobDialogWindow = new DisAndLockJobDialogWindow();
            // The type check lets callers pass null or other objects without the unboxing cast
            // throwing.
            if (param is Boolean)
            {
                tmpDisAndLockJobDialogWindow.IsFirstTab = (Boolean)param;
            }
            tmpDisAndLockJobDialogWindow.ShowDialog();
        }

        public override bool CanExecute(object parameter)
        {
            // Restricted to server logins; the advanced license is not checked.
            return CIRGlobal.LoginType == ELoginType.Server;
        }
    }
}
