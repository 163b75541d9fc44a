/*
 * Locks or unlocks a job for the 3205 request by setting IsPause, with flag '1' to lock and '0' to
 * unlock.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：作业锁定解锁交易，功能：设置作业为锁定或解锁
    /// </summary>
    public class LocalDeal3205 : ILocalDeal
    {
        public void run()
        {
            // Every level of the job path must exist, since each lookup result is dereferenced
            // directly.
            var jobObject = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo3205.appid).DataContainer_Flow.GetByID(CommInfo.mSendInfo3205.flowid).DataContainer_Modul.GetByName(CommInfo.mSendInfo3205.modulname).DataContainer_Job.GetByName(CommInfo.mSendInfo3205.jobname);
            // Repeating a lock or an unlock fails with a message instead of succeeding silently.
            // Any flag other than '1' or '0' changes nothing and still returns success.
            if (CommInfo.mSendInfo3205.flag == "1")
            {
                if(jobObject.IsPause)
                {
                    CommInfo.mRecvInfo3205.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo3205.retmsg = "该作业已锁,无需设置";
                    return;
                }
                jobObject.IsPause = true;
            }
            else if (CommInfo.mSendInfo3205.flag == "0")
            {
                
                if (!jobObject.IsPause)
                {
                    CommInfo.mRecvInfo3205.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo3205.retmsg = "该作业已解锁,无需设置";
                    return;
                }
                jobObject.IsPause = false;
            }
            
            CommInfo.mRecvInfo3205.XYM = ERetCode.success;
        }
    }
}
