/*
 * Opens the day-report MDI view, or reuses an existing one, once all flows are compiled for
 * monitoring. It then sets the report date to the DateTime passed as the parameter, or to one day
 * back when none is given. Only advanced licenses can execute it.
 */
using System;
using System.Linq;
using FensaNia;
using Monitor.UI;
using Monitor.UI.MdiWindow.Mdi.Advanced.DayReport;

namespace Monitor
{
    public class ShowDayReportCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            //先判断是否已经创建该窗体，如果创建，则不再创建新的，如果没有创建，则新建窗体
            UserControlDayReport tmpUserControlDayReport = null;
            // The lookup is by content type, and a new control is added only when no child holds a
            // day report.
            var tmpMdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => (c.Content is UserControlDayReport));
            if (tmpMdiChild == null)
            {
                tmpUserControlDayReport = new UserControlDayReport();
                Global.MainForm.MMdiManager.AddCommonForm(tmpUserControlDayReport);
            }
            else
            {
                tmpUserControlDayReport = tmpMdiChild.Content as UserControlDayReport;
            }
            if (tmpUserControlDayReport != null)
            {
                if (param != null)
                {
                    // A non-null parameter must be a boxed DateTime; any other type makes this
                    // cast throw InvalidCastException.
                    tmpUserControlDayReport.RptDate = (DateTime)param;
                }
                else
                {
                    // AddDays(-1) keeps the time of day, so the default is the current clock time
                    // one day earlier.
                    tmpUserControlDayReport.RptDate = DateTime.Now.AddDays(-1);
                }
                
            }
            // Only a reused child is focused here.
            if (tmpMdiChild != null)
            { tmpMdiChild.Focus(); }
        }

        public override bool CanExecute(object parameter)
        {
     
            return  CIRGlobal.License.IsAdvance == ECtlBool.True ;
        }
    }
}
