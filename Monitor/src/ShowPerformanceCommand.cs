/*
 * Opens the performance MDI view after all flows are compiled for monitoring, or focuses the
 * instance already open instead of adding another. Execution requires the advanced license, and
 * the command parameter is not used.
 */
using System.Linq;
using FensaNia;
using Monitor.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WPF.MDI;

namespace Monitor
{
    public class ShowPerformanceCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            //先判断是否已经创建该窗体，如果创建，则不再创建新的，如果没有创建，则新建窗体
            var tmpMdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => c.Content is UserControlPerformance);;
            if (tmpMdiChild == null)
            {
                UserControlPerformance tmpUserControlPerformance = new UserControlPerformance();
                // A newly added view is not focused here; only an existing one gets Focus.
                Global.MainForm.MMdiManager.AddCommonForm(tmpUserControlPerformance);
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
