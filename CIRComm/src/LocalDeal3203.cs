/*
 * Reruns a job for the 3203 request by resetting its RunState to jrsINIT, but only while its flow
 * is fstRunning.
 */
namespace CIRComm
{
    using ZalteVex;

    /// <summary>
    /// 交易：作业重做，功能：作业重做
    /// </summary>
    public class LocalDeal3203 : ILocalDeal
    {
        public void run()
        {
            var flowObject = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo3203.appid).DataContainer_Flow.GetByID(CommInfo.mSendInfo3203.flowid);
            if (flowObject.State != EFlowState.fstRunning)
            {
                CommInfo.mRecvInfo3203.retmsg = string.Format("其容器{0}未运行,不能重做该作业", flowObject.FlowName);
                CommInfo.mRecvInfo3203.XYM=ERetCode.failed;
                return;
            }
            // Module and job are found by name and each lookup result is used directly, so the
            // project, flow, module and job must all exist.
            var jobObject = flowObject.DataContainer_Modul.GetByName(CommInfo.mSendInfo3203.modulname).DataContainer_Job.GetByName(CommInfo.mSendInfo3203.jobname);
            jobObject.RunState = EJobRunState.jrsINIT;
            CommInfo.mRecvInfo3203.XYM = ERetCode.success;
        }
    }
}
