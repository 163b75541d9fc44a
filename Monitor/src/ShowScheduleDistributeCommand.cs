/*
 * Opens the schedule-distribution MDI window on the first call and afterwards only focuses it,
 * without rebuilding or reloading it. It waits for flow compilation, and CanExecute requires an
 * advanced license.
 */
using System.Linq;
using FensaNia;
using Monitor.UI;

namespace Monitor
{
    public class ShowScheduleDistributeCommand : CommandBase
    {
        /// <summary>
        /// The command parameter is not used.
        /// </summary>
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            //先判断是否已经创建该窗体，如果创建，则不再创建新的，如果没有创建，则新建窗体
            var tmpMdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => (c.Content is UserControlScheduleDistribute));
            if (tmpMdiChild == null)
            {
                UserControlScheduleDistribute tmpUserControl = new UserControlScheduleDistribute();
                Global.MainForm.MMdiManager.AddCommonForm(tmpUserControl);
            }
            else
            { tmpMdiChild.Focus(); }
        }

        public override bool CanExecute(object parameter)
        {
            return CIRGlobal.License.IsAdvance == ECtlBool.True;
        }
    }
}
