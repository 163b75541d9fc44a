/*
 * Defines two UI commands that talk to the server through shared, static request and response
 * buffers in CommInfo. Each command takes its target from the parameter or the current selection,
 * asks the user to confirm, fills the cleared request buffer, runs the matching adapter and checks
 * the returned code, then sets EndText to report the result. Breaking a cycle is allowed only for
 * running or cycling jobs whose CycleCount is not 1. The parallelism value comes from a dialog and
 * is copied onto the flow on success.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using Monitor.UI;
using Monitor.UI.DialogWindow;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.Control
{
    #region 终止循环

    public class JobBreakCycleCommand : CommandBase
    {
        public JobBreakCycleCommand()
        {
            this.BeginText = "正在中断循环作业...";
            this.EndText = "中断循环作业成功";
        }

        public override void RunWithReport(object param)
        {
            CData_Job job = param as CData_Job ?? SelectedJob;
            if (job == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }
            if (CIRMessageBox.ShowConfirm(string.Format("确定要中断循环作业 {0} ?", job.Name)) == MessageBoxResult.No)
            {
                this.EndText = "操作取消";
                return;
            }
            // The request buffer is shared, so it is cleared first to drop fields left by an
            // earlier call; the flow ID is read from the job's fourth ancestor.
            CommInfo.mSendInfo3310.clear();
            CommInfo.mSendInfo3310.flowid = job.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3310.jobname = job.Name;
            CIRAdapters.MAdapter3310.Run();
            if (CommInfo.mRecvInfo3310.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo("中断循环作业操作失败");
                this.EndText = "中断循环作业操作失败";
                return;
            }
            this.EndText = "中断循环作业操作成功";
        }

        public override bool CanExecute(object parameter)
        {
            CData_Job job = parameter as CData_Job ?? SelectedJob;
            if (job == null || job.CycleCount == 1)
                return false;
            if (job.RunState == EJobRunState.jrsRUNNING || job.RunState==EJobRunState.jrsCYCLE)
            {
                return true;
            }
            return false;
        }
    }

	#endregion

    #region 控制器并行度管理

    public class FlowParallelCommand : CommandBase
    {
        public FlowParallelCommand()
        {
            this.BeginText = "正在修改控制器并行度...";
            this.EndText = "修改控制器并行度成功";
        }

        public override void RunWithReport(object param)
        {
            CData_Flow flow = param as CData_Flow ?? SelectedFlow;
            if (flow == null)
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
                return;
            }
            // Cleared before the dialog opens because issure and parallel are read back from this
            // buffer after it closes; without clearing, an earlier call's issure could still read
            // true.
            CommInfo.mSendInfo3151.clear();
            FlowParallelDialogWindow flowParallel = new FlowParallelDialogWindow(flow);
            flowParallel.ShowDialog();
            if (!CommInfo.mSendInfo3151.issure)
            {
                this.EndText = "操作取消";
                return;
            }
            CIRAdapters.MAdapter3151.Run();
            if (CommInfo.mRecvInfo3151.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3151.retmsg);
                this.EndText = "修改控制器并行度失败:"+CommInfo.mRecvInfo3151.retmsg;
                return;
            }
            // The local flow is updated only after a success code, so its MaxJob matches what the
            // server accepted.
            flow.MaxJob = CommInfo.mSendInfo3151.parallel;
            this.EndText = "修改控制器并行度成功";
        }

        public override bool CanExecute(object parameter)
        {
            return SelectedFlow != null || parameter is CData_Flow;
        }
    }

    #endregion
}
