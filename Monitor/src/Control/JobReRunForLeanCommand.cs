/*
 * Asks the server to run a job together with its dependency nodes by sending the 3203 request with
 * flag 1 after the user confirms. Server id and app id come from the ancestor six Parent steps
 * above the job, the flow id from its flow four steps up. A failure shows the server message and
 * puts it into EndText; success changes no local state.
 */
using FensaNia;
using CIRComm;
using ZalteVex;

namespace Monitor.Control
{
    /// <summary>
    /// 重跑选中作业及依赖节点
    /// </summary>
    public class JobReRunForLeanCommand : CommandBase
    {
        public JobReRunForLeanCommand() {
            BeginText = "正在运行作业...";
            EndText = "运行作业成功";
        }

        public override void RunWithReport(object param)
        {
            CData_Job job = param as CData_Job ?? CommandBase.SelectedJob;
            if (job == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            if (CIRMessageBox.ShowConfirm(string.Format("确定要运行作业 {0} 的所有依赖节点吗 ?", job.Name)) == System.Windows.MessageBoxResult.No)
            {
                EndText = "操作取消";
                return;
            }

            CommInfo.mSendInfo3203.clear();
            CommInfo.mSendInfo3203.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3203.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo3203.flowid = job.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3203.jobname = job.Name;
            CommInfo.mSendInfo3203.modulname = job.ModulName;
            CommInfo.mSendInfo3203.flag = 1;
            CIRAdapters.MAdapter3203.Run();
            if (CommInfo.mRecvInfo3203.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3203.retmsg);
                EndText = "运行作业操作失败:" + CommInfo.mRecvInfo3203.retmsg;
                return;
            }
            EndText = "运行作业成功";
        }

        public override bool CanExecute(object parameter)
        {
            CData_Job job = parameter as CData_Job ?? CommandBase.SelectedJob;
            // Offered only for a job whose flow has MFlowType Flow, so jobs in flows of other
            // types cannot be run this way.
            return job == null ? false : job.Parent.Parent.Parent.Parent.MFlowType == ETCCType.Flow;
        }
    }
}
