/*
 * Answers a break-loop request in the local model.
 */
using System.Linq;
using ZalteVex;

//中断循环组文件
namespace CIRComm
{
    public class LocalDeal3310 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo3310.clear();

            CommInfo.mRecvInfo3310.XYM = ERetCode.failed;

            CData_Flow tmpflow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().FirstOrDefault(c => c.FlowID == CommInfo.mSendInfo3310.flowid);
            if (tmpflow != null)
            {
                CData_Job job = tmpflow.GetJobByName(CommInfo.mSendInfo3310.jobname);
                if (job != null)
                {
                    // Success means only that the flow ID and job name were found; the job itself
                    // is not changed here.
                    CommInfo.mRecvInfo3310.XYM = ERetCode.success;
                    CommInfo.mRecvInfo3310.retmsg = "中断循环成功！";
                }
            }
        }
    }
}
