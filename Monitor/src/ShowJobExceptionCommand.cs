/*
 * Opens the job-exception MDI view when flows are compiled for monitoring. It focuses an existing
 * instance instead of adding a second, and it is available only with the advanced license.
 */
using System.Linq;
using Monitor.UI;
using FensaNia;

namespace Monitor
{
    public class ShowJobExceptionCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            // Until compilation finishes, the user gets only a notice to retry later and no window
            // is created.
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            //先判断是否已经创建该窗体，如果创建，则不再创建新的，如果没有创建，则新建窗体
            var tmpMdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => (c.Content is UserControlJobException));
            if (tmpMdiChild == null)
            {
                // The control is added with no settings, and the command parameter is not used.
                UserControlJobException tmpUserControlJobSequence = new UserControlJobException();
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
