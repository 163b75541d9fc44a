using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1502 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// Answered locally: the simulation holds only the job's current round, so a job that has run in
        /// the asked days gives one log, without end time while it runs; retmsg is set after clear() so
        /// that clear() cannot blank it.
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo1502.XYM = ERetCode.success;
            CommInfo.mRecvInfo1502.clear();
            CData_Job job = LocalDealGlobal.ZalteVex.GetDataObject_Job(CommInfo.mSendInfo1502.tccname, CommInfo.mSendInfo1502.jobname);
            if (job != null && job.RunState != EJobRunState.jrsINIT && LocalDealGlobal.InTime(job.StartTime, CommInfo.mSendInfo1502.begintime, CommInfo.mSendInfo1502.endtime))
            {
                string head = " 流程: " + job.FlowName + " 模块: [" + job.ModulName + "] JOB: [" + job.Name + "] ";
                CDataJobLog log = new CDataJobLog { LogText = job.StartTime.ToString() + head + "开始运行" };
                if (job.RunState != EJobRunState.jrsRUNNING)
                {
                    log.EndTime = job.EndTime;
                    log.LogText += "\r\n" + job.EndTime.ToString() + head + "运行结束 状态: " + job.MoniRunState + " " + job.RunMsg;
                }
                CommInfo.mRecvInfo1502.container.Add(log);
            }
            CommInfo.mRecvInfo1502.retmsg = "查询成功";
        }

        #endregion

    }
}
