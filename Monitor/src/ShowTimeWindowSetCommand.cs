/*
 * Opens the time-window statistics settings dialog for a ZalteVexTimeWindow parameter when it has
 * business flows. When BussCount is zero or less, the user is told there are none to set. Any
 * other parameter returns silently.
 */
using Monitor.UI.DialogWindow.TimeWindowSet;
using FensaNia;
using ZalteVex;

namespace Monitor
{
    public class ShowTimeWindowSetCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            ZalteVexTimeWindow tmpZalteVexTimeWindow = param as ZalteVexTimeWindow;
            if (tmpZalteVexTimeWindow == null)
            {
                return;
            }
            //计算个数
            int tmpBussCount = tmpZalteVexTimeWindow.BussCount;
            // A BussCount of 0 shows the notice; only a positive count opens the dialog.
            if (tmpBussCount > 0)
            {
                UserControlTimeWindowSet tmpUserControlTimeWindowSet = new UserControlTimeWindowSet(tmpZalteVexTimeWindow, "时间窗口统计设置");
                {
                    tmpUserControlTimeWindowSet.ShowDialog();
                }
            }
            else
            {
                CIRMessageBox.ShowInfo("没有业务流程可供设置！");
            }

        }

        public override bool CanExecute(object parameter)
        {
            // Enablement depends only on the advanced license, so a wrong parameter is caught in
            // RunWithReport instead.
            return CIRGlobal.License.IsAdvance == ECtlBool.True;
        }
    }
}
