/*
 * Sets one job's priority in the local model, with the flow found by ID and the job by name.
 */
using System.Linq;

using ZalteVex;

namespace CIRComm
{
    public class LocalDeal3302 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo3302.clear();
            CommInfo.mRecvInfo3302.XYM = ERetCode.failed;
            // The reply starts as failed and becomes success only if both the flow and the job are
            // found.
            CData_Flow tmpflow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().FirstOrDefault(c => c.FlowID == CommInfo.mSendInfo3302.flowid);
            if (tmpflow != null)
            {
                CData_Job job = tmpflow.GetJobByName(CommInfo.mSendInfo3302.jobname);
                if (job != null)
                {
                    // vfSelf marks the priority as set on the job itself.
                    job.Priority = new CAttrValue<int>() { value = CommInfo.mSendInfo3302.priority, vflag = EValueFlag.vfSelf };
                    CommInfo.mRecvInfo3302.XYM = ERetCode.success;
                    CommInfo.mRecvInfo3302.retmsg = "修改优先级成功！";
                }
            }
        }
    }
}
