/*
 * Enables or disables a job for the 3208 request by setting IsEnable from the requested EJobEnable
 * value.
 */
namespace CIRComm
{
    using ZalteVex;

    /// <summary>
    /// 交易：作业有效性设置交易，功能：作业有效无效设置
    /// </summary>
    public class LocalDeal3208 : ILocalDeal
    {
        public void run()
        {
            // The project, flow, module and job must all exist, since each lookup result is used
            // directly.
            var jobObject = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo3208.appid).DataContainer_Flow.GetByID(CommInfo.mSendInfo3208.flowid).DataContainer_Modul.GetByName(CommInfo.mSendInfo3208.modulname).DataContainer_Job.GetByName(CommInfo.mSendInfo3208.jobname);
            // Any enable value other than Enabled or Disabled falls through to success without a
            // change.
            if (CommInfo.mSendInfo3208.enable == EJobEnable.Enabled)
            {
                // Enabling a job that is already enabled fails, so the caller can tell that no
                // change was made.
                if (jobObject.IsEnable == EJobEnable.Enabled)
                {
                    CommInfo.mRecvInfo3208.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo3208.retmsg = "该作业已有效,无需设置";
                    return;
                }
                jobObject.IsEnable = EJobEnable.Enabled;
            }
            else if (CommInfo.mSendInfo3208.enable == EJobEnable.Disabled)
            {

                // Any value other than Enabled counts as already disabled.
                if (jobObject.IsEnable != EJobEnable.Enabled)
                {
                    CommInfo.mRecvInfo3208.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo3208.retmsg = "该作业已失效,无需设置";
                    return;
                }
                // Example: a job whose IsEnable is neither Enabled nor Disabled fails a disable
                // request with 该作业已失效 and keeps its value.
                jobObject.IsEnable = EJobEnable.Disabled;
            }
            CommInfo.mRecvInfo3208.XYM = ERetCode.success;
        }
    }
}
