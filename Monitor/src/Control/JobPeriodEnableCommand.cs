/*
 * Turns a job's date check back on: the 3209 request is sent with flag "1", and a success reply
 * sets IsPeriodEnb to true; a failure shows the server message and leaves the local flag as it
 * was.
 */
using FensaNia;
using CIRComm;
using ZalteVex;

namespace Monitor.Control
{
    /// <summary>
    /// 启用作业日期判断
    /// </summary>
    public class JobPeriodEnableCommand : CommandBase
    {
        public JobPeriodEnableCommand() {
            BeginText = "正在启用作业日期判断...";
            EndText = "启用日期判断成功";
        }

        public override void RunWithReport(object param)
        {
            CData_Job job = param as CData_Job ?? CommandBase.SelectedJob;
            if (job == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            // The object six Parent steps above the job supplies server id and app id, and the
            // flow four steps up supplies the flow id.
            CommInfo.mSendInfo3209.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3209.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo3209.flowid = job.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3209.jobname = job.Name;
            CommInfo.mSendInfo3209.modulname = job.ModulName;
            CommInfo.mSendInfo3209.flag = "1";
            CIRAdapters.MAdapter3209.Run();
            if (CommInfo.mRecvInfo3209.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3209.retmsg);
                EndText = "启用日期判断操作失败:" + CommInfo.mRecvInfo3209.retmsg;
                return;
            }

            job.IsPeriodEnb = true;
            EndText = "启用日期判断操作成功";
        }

        public override bool CanExecute(object parameter)
        {
            CData_Job job = parameter as CData_Job ?? CommandBase.SelectedJob;
            // Enabled only for a job whose flow has MFlowType Flow.
            return job == null ? false : job.Parent.Parent.Parent.Parent.MFlowType == ETCCType.Flow;
        }
    }
}
