namespace CIRComm
{
    using System.Linq;

    /// <summary>
    /// 交易：作业停止交易，功能：设置作业为停止
    /// </summary>
    public class LocalDeal3206 : ILocalDeal
    {
        public void run()
        {
            var appobject=LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo3206.appid);
            var modelobject = appobject.DataContainer_Flow.GetByID(CommInfo.mSendInfo3206.flowid);
            // The job is matched by name and module within the flow and project; both callers send
            // them (job ids repeat across modules).
            var jobObject = LocalDealGlobal.ZalteVex.GetAllCData_Job().FirstOrDefault(c => c.Name == CommInfo.mSendInfo3206.jobname && c.ModulName == CommInfo.mSendInfo3206.modulname && c.FlowName == modelobject.FlowName && c.AppName == modelobject.AppName);
            if (jobObject == null)
            {
                CommInfo.mRecvInfo3206.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3206.retmsg = "未找到作业";
                return;
            }
            // Stop uses the same IsPause field as locking, so a locked job counts as already
            // stopped. Flag "2" stops a job run by hand (3901); any other flag is a no-op that
            // reports success.
            if (CommInfo.mSendInfo3206.flag == "1")
            {
                if (jobObject.IsPause)
                {
                    CommInfo.mRecvInfo3206.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo3206.retmsg = "该作业已停止,无需设置";
                    return;
                }
                jobObject.IsPause = true;
            }
            else if (CommInfo.mSendInfo3206.flag == "2" && jobObject.RunState == ZalteVex.EJobRunState.jrsRUNNING)
            {
                jobObject.RunState = ZalteVex.EJobRunState.jrsBRKERR;
                jobObject.EndTime = System.DateTime.Now;
                jobObject.RunMsg = "作业已被停止";
            }


            CommInfo.mRecvInfo3206.XYM = ERetCode.success;
        }
    }
}
