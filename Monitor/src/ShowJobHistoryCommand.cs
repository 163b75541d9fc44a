/*
 * Opens or reuses the job-history MDI view and assigns it a UserControlJobHistoryPara. A parameter
 * of that type is used as is. Otherwise one is built from the selected job, with its time range
 * and sort taken from the topmost view, or from the selected flow when no job is selected. It
 * requires a server login, the advanced license and all flows compiled for monitoring.
 */
using System;
using System.Linq;
using FensaNia;
using Monitor.UI;
using System.Windows;

namespace Monitor
{
    public class ShowJobHistoryCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            if (!Global.ZalteVex.IsAllFlowCompiledForMonitor)
            {
                CIRMessageBox.ShowInfo("数据即将加载完毕,请稍候再试");
                return;
            }
            //参数
            UserControlJobHistoryPara tmpUserControlJobHistoryPara = param as UserControlJobHistoryPara;
            if (tmpUserControlJobHistoryPara == null)
            {
                tmpUserControlJobHistoryPara = new UserControlJobHistoryPara();
                //如果当前已选中了作业，则根据当前作业生成一个作业历史
                if (SelectedJob != null)
                {
                    tmpUserControlJobHistoryPara.CurrentJob = SelectedJob;
                    // The topmost MDI child decides the time range, so the history follows the
                    // sequence, top-cost or exception view the user is looking at.
                    var tmpTopChild=Global.MainForm.MMdiManager.MMdiContainer.GetTopChild();
                    //如果最顶层的窗口是作业时间表
                    if(tmpTopChild.Content is UserControlJobSequence)
                    {
                       var tmpUserControlJobSequence= tmpTopChild.Content as UserControlJobSequence;
                       // SelectedDate is nullable; when it is unset, BeginTime and EndTime keep
                       // the values of a new parameter object.
                       if(tmpUserControlJobSequence.SelectedDate!=null)
                       {
                           tmpUserControlJobHistoryPara.BeginTime = (DateTime)(tmpUserControlJobSequence.SelectedDate);
                           // The end is one second before the next day: for a SelectedDate at
                           // midnight the range runs from 00:00:00 to 23:59:59 of that day.
                           tmpUserControlJobHistoryPara.EndTime =((DateTime)(tmpUserControlJobSequence.SelectedDate)).AddDays(1).AddSeconds(-1);
                       }
                    }
                    if (tmpTopChild.Content is UserControlTopCost)
                    {
                        var tmpUserControlJobSequence = tmpTopChild.Content as UserControlTopCost;
                        tmpUserControlJobHistoryPara.BeginTime = tmpUserControlJobSequence.BeginDate;
                        // Extending EndDate by a day minus one second includes the whole end day;
                        // BeginDate and EndDate at midnight on the same day cover that one full
                        // day.
                        tmpUserControlJobHistoryPara.EndTime = tmpUserControlJobSequence.EndDate.AddDays(1).AddSeconds(-1);
                        // Only the top-cost view also sets a sort field.
                        tmpUserControlJobHistoryPara.SortFields = "CostTime";
                    }
                    if (tmpTopChild.Content is UserControlJobException)
                    {
                        var tmpUserControlJobSequence = tmpTopChild.Content as UserControlJobException;
                        tmpUserControlJobHistoryPara.BeginTime = tmpUserControlJobSequence.BeginDate;
                        tmpUserControlJobHistoryPara.EndTime = tmpUserControlJobSequence.EndDate.AddDays(1).AddSeconds(-1);
                    }
                   
                }
                else if (SelectedFlow != null)
                {
                    //如果不能存在作业，则根据当前作业流生成一个作业历史
                    tmpUserControlJobHistoryPara.CurrentTcc = SelectedFlow;
                }
            }
            UserControlJobHistory tmpUserControlJobHistory=null;
            //窗口
            var tmpMdiChild = Global.MainForm.MMdiManager.MMdiContainer.Children.FirstOrDefault(c => (c.Content is UserControlJobHistory));
            if (tmpMdiChild == null)
            {
                tmpUserControlJobHistory = new UserControlJobHistory();
                Global.MainForm.MMdiManager.AddCommonForm(tmpUserControlJobHistory);

            }
            else
            {
                
                tmpUserControlJobHistory = tmpMdiChild.Content as UserControlJobHistory;
            }
            // The parameter object is either the one passed in or a new one, so this branch is
            // always taken.
            if (tmpUserControlJobHistoryPara!= null)
            {
                
                // On a reused window this replaces the parameter object it held before.
                tmpUserControlJobHistory.Para = tmpUserControlJobHistoryPara;
            }
            // Only a reused window is focused; a newly added one is not focused here.
            if (tmpMdiChild != null)
            { tmpMdiChild.Focus(); }
        }

        public override bool CanExecute(object parameter)
        {
            // Requires both a server login and the advanced license.
            return CIRGlobal.LoginType == ELoginType.Server && CIRGlobal.License.IsAdvance == ECtlBool.True;
        }
    }
}
