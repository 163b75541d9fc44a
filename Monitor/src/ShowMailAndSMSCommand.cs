/*
 * Opens the mail-and-SMS MDI view once all flows are compiled for monitoring. It focuses an
 * already open instance rather than adding another, and it can be executed only with the advanced
 * license.
 */
using System.Linq;
using FensaNia;
using Monitor.UI;

namespace Monitor
{
    public class ShowMailAndSMSCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            // Only the first child whose content is a UserControlMailAndSMS is considered, and the
            // command parameter is not used.
            var tmpMdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => (c.Content is UserControlMailAndSMS));
            if (tmpMdiChild == null)
            {
                UserControlMailAndSMS tmpUserControlJobSequence = new UserControlMailAndSMS();
                Global.MainForm.MMdiManager.AddCommonForm(tmpUserControlJobSequence);
            }
            if (tmpMdiChild != null)
            { tmpMdiChild.Focus(); }
        }

        public override bool CanExecute(object parameter)
        {
            return CIRGlobal.License.IsAdvance == ECtlBool.True;
        }
    }
}
