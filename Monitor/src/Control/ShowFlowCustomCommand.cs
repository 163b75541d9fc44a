/*
 * Opens FlowCustomDialogWindow modally for the flow passed as parameter or, failing that, the
 * selected flow, handing it over through MTreeFlow before ShowDialog.
 */
using System.Collections.Generic;
using FensaNia;
using CIRComm;
using ZalteVex;
using Monitor.UI;

namespace Monitor.Control
{
    /// <summary>
    /// 显示工作流未运行的作业
    /// </summary>
    public class ShowFlowCustomCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            CData_Flow flow = param as CData_Flow ?? CommandBase.SelectedFlow;
            if (flow == null)
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
                return;
            }

            FlowCustomDialogWindow win = new FlowCustomDialogWindow();
            win.MTreeFlow = flow;
            win.ShowDialog();
            List<CData_Job> tmpData = win.JobList;
        }

        public override bool CanExecute(object parameter)
        {
            // Enabled when a flow is selected or passed as parameter.
            return CommandBase.SelectedFlow != null || parameter is CData_Flow;
        }

        
    }
}
