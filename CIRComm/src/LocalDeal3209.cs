/*
 * Turns a job's date check on or off for the 3209 request by setting IsPeriodEnb, with flag '1'
 * for on and '0' for off.
 */
namespace CIRComm
{
    using ZalteVex;

    /// <summary>
    /// 交易：作业日期判断有效性设置交易，功能：作业日期判断有效无效设置
    /// </summary>
    public class LocalDeal3209 : ILocalDeal
    {
        public void run()
        {
            // Every level of the job path must exist, since each lookup result is dereferenced
            // directly.
            var jobObject = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo3209.appid).DataContainer_Flow.GetByID(CommInfo.mSendInfo3209.flowid).DataContainer_Modul.GetByName(CommInfo.mSendInfo3209.modulname).DataContainer_Job.GetByName(CommInfo.mSendInfo3209.jobname);
            // Setting the value the job already has fails. Any other flag leaves the job untouched
            // and reports success.
            if (CommInfo.mSendInfo3209.flag == "1")
            {
                if (jobObject.IsPeriodEnb)
                {
                    CommInfo.mRecvInfo3209.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo3209.retmsg = "该作业日期判断已有效,无需设置";
                    return;
                }
                jobObject.IsPeriodEnb = true;
            }
            else if (CommInfo.mSendInfo3209.flag == "0")
            {

                if (!jobObject.IsPeriodEnb)
                {
                    CommInfo.mRecvInfo3209.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo3209.retmsg = "该作业日期判断已失效,无需设置";
                    return;
                }
                jobObject.IsPeriodEnb = false;
            }
            CommInfo.mRecvInfo3209.XYM = ERetCode.success;
        }
    }
}
