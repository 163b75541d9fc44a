/*
 * Batch start in the local simulation. For each requested container, it finds the flow whose
 * FlowID, as text, equals tccid, fills the shared single-start request, runs LocalDeal3101 and
 * records one result from the shared single-start reply.
 */
using System.Linq;
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal3161 : ILocalDeal
    {
        /// <summary>
        /// 批量启动：每个容器（tccid为容器编号）按单个启动3101在模拟上启动，逐个返回结果
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3161.clear();
            foreach (SendInfo3161Model item in CommInfo.mSendInfo3161.List)
            {
                // The match is on plain decimal text, so a tccid of 12 finds flow 12, but 0012
                // does not.
                CData_Flow flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().FirstOrDefault(c => c.FlowID.ToString() == item.tccid);
                CommInfo.mSendInfo3101.clear();
                // A flow's Parent.Parent is its project. An unknown tccid sends IDs of 0, and the
                // result name falls back to the tccid.
                CommInfo.mSendInfo3101.appid = flow == null ? 0 : flow.Parent.Parent.AppID;
                CommInfo.mSendInfo3101.flowid = flow == null ? 0 : flow.FlowID;
                CommInfo.mSendInfo3101.runmode = (int)item.runmode;
                new LocalDeal3101().run();
                CommInfo.mRecvInfo3161.Results.Add(new RecvInfo3161Model { retcode = CommInfo.mRecvInfo3101.XYM == ERetCode.success ? 0 : 1, tccname = flow == null ? item.tccid : flow.FlowName, retmsg = CommInfo.mRecvInfo3101.retmsg });
            }
            // The batch reply is success even when single starts fail; each item's retcode is 0
            // for success and 1 otherwise.
            CommInfo.mRecvInfo3161.XYM = ERetCode.success;
        }
    }
}
