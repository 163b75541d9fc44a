/*
 * Turns off a job's date check by sending the 3209 request with flag "0" and, on success, setting
 * IsPeriodEnb to false locally; a failure shows the server message and puts it into EndText.
 */
using FensaNia;
using CIRComm;
using ZalteVex;

namespace Monitor.Control
{
    /// <summary>
    /// 禁用作业日期判断
    /// </summary>
    public class JobPeriodDisableCommand : CommandBase
    {
        public JobPeriodDisableCommand() {
            BeginText = "正在禁用作业日期判断...";
            EndText = "禁用作业日期判断成功";
        }

        public override void RunWithReport(object param)
        {
            CData_Job job = param as CData_Job ?? CommandBase.SelectedJob;
            if (job == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            CommInfo.mSendInfo3209.clear();
            // Ids come from the job's ancestors: six Parent steps up give the server id and app
            // id, four give the flow id.
            CommInfo.mSendInfo3209.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3209.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo3209.flowid = job.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3209.jobname = job.Name;
            CommInfo.mSendInfo3209.modulname = job.ModulName;
            CommInfo.mSendInfo3209.flag = "0";
            CIRAdapters.MAdapter3209.Run();
            if (CommInfo.mRecvInfo3209.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3209.retmsg);
                EndText = "禁用作业日期判断操作失败:" + CommInfo.mRecvInfo3209.retmsg;
                return;
            }

            job.IsPeriodEnb = false;
            EndText = "禁用作业日期判断操作成功";
        }

        public override bool CanExecute(object parameter)
        {
            CData_Job job = parameter as CData_Job ?? CommandBase.SelectedJob;
            // Offered only when the job's flow, four Parent steps up, has MFlowType Flow; with no
            // job the command is disabled.
            return job == null ? false : job.Parent.Parent.Parent.Parent.MFlowType == ETCCType.Flow;
        }
    }
}
