/*
 * Marks a job as succeeded for the 3204 request, failing if its RunState is already jrsSUCCESS;
 * the flow state is not checked.
 */
namespace CIRComm
{
    using ZalteVex;

    /// <summary>
    /// 交易：作业成功状态设置交易，功能：作业成功状态设置
    /// </summary>
    public class LocalDeal3204 : ILocalDeal
    {
        public void run()
        {
            // Each lookup result along appid, flowid, module name and job name is used directly,
            // so every level must exist.
            var jobObject = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo3204.appid).DataContainer_Flow.GetByID(CommInfo.mSendInfo3204.flowid).DataContainer_Modul.GetByName(CommInfo.mSendInfo3204.modulname).DataContainer_Job.GetByName(CommInfo.mSendInfo3204.jobname);
            if (jobObject.RunState==EJobRunState.jrsSUCCESS)
            {
                CommInfo.mRecvInfo3204.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3204.retmsg = "该作业已成功执行,无需设置";
                return;
            }
            jobObject.RunState = EJobRunState.jrsSUCCESS;
            CommInfo.mRecvInfo3204.XYM = ERetCode.success;
        }
    }
}
