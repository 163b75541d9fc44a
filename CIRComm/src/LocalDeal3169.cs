/*
 * Batch change of parallelism in the local simulation. Each container's flow is found by FlowID
 * text, the shared single-change request is filled and LocalDeal3151 is run, and its reply becomes
 * one result per item.
 */
using System.Linq;
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal3169 : ILocalDeal
    {
        /// <summary>
        /// 批量修改并行度：每个容器（tccid为容器编号）按单个修改3151在模拟上修改，逐个返回结果
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3169.clear();
            foreach (SendInfo3169Model item in CommInfo.mSendInfo3169.List)
            {
                // Matches on plain decimal text. An unknown tccid sends IDs of 0, and the result
                // name falls back to the tccid.
                CData_Flow flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().FirstOrDefault(c => c.FlowID.ToString() == item.tccid);
                CommInfo.mSendInfo3151.appid = flow == null ? 0 : flow.Parent.Parent.AppID;
                CommInfo.mSendInfo3151.flowid = flow == null ? 0 : flow.FlowID;
                CommInfo.mSendInfo3151.parallel = item.parallel;
                new LocalDeal3151().run();
                CommInfo.mRecvInfo3169.Results.Add(new RecvInfo3169Model { retcode = CommInfo.mRecvInfo3151.XYM == ERetCode.success ? 0 : 1, tccname = flow == null ? item.tccid : flow.FlowName, retmsg = CommInfo.mRecvInfo3151.retmsg });
            }
            // The batch reply is success even if some items failed; see each item's retcode.
            CommInfo.mRecvInfo3169.XYM = ERetCode.success;
        }
    }
}
