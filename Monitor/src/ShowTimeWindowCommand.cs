/*
 * Opens or reuses the time-window MDI view and passes the command parameter through as its
 * SelectedItem, so callers can direct the view to an item. It requires flows compiled for
 * monitoring and the advanced license.
 */
using System.Linq;
using FensaNia;
using Monitor.UI;

namespace Monitor
{
    public class ShowTimeWindowCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            var tmpMdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => (c.Content is UserControlTimeWindow));
            if (tmpMdiChild == null)
            {
                UserControlTimeWindow tmpUserControlJobSequence = new UserControlTimeWindow();
                Global.MainForm.MMdiManager.AddCommonForm(tmpUserControlJobSequence);
                // SelectedItem is set after the control is added, and a null parameter is passed
                // through unchanged.
                tmpUserControlJobSequence.SelectedItem = param;
            }
            else
            {
                UserControlTimeWindow tmpUserControl = tmpMdiChild.Content as UserControlTimeWindow;
                // Unlike the other view commands, the existing window is focused first and then
                // its item is changed.
                tmpMdiChild.Focus();
                tmpUserControl.SelectedItem = param;
            }

        }

        public override bool CanExecute(object parameter)
        {
            return CIRGlobal.License.IsAdvance == ECtlBool.True;
        }
    }
}
