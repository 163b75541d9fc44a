using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1601 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// Answered locally from the simulation's jobs: a job locked (IsPause) or not enabled is listed;
        /// retmsg is set after clear() so that clear() cannot blank it.
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo1601.XYM = ERetCode.success;
            CommInfo.mRecvInfo1601.clear();
            foreach (CData_Flow flow in LocalDealGlobal.ZalteVex.GetAllCData_Flow())
            {
                foreach (CData_Job job in flow.GetAllJob())
                {
                    if (job.IsPause || job.IsEnable != EJobEnable.Enabled)
                    {
                        CommInfo.mRecvInfo1601.container.Add(new CDataDisableAndLockJob { IsLocked = job.IsPause, IsDisabled = job.IsEnable != EJobEnable.Enabled, Tccid = flow.FlowID, TccName = flow.FlowName, Jobid = job.NodeID, JobName = job.Name, JobDesc = job.Comment });
                    }
                }
            }
            CommInfo.mRecvInfo1601.count = CommInfo.mRecvInfo1601.container.List.Count;
            CommInfo.mRecvInfo1601.retmsg = "查询成功";
        }

        #endregion

    }
}
