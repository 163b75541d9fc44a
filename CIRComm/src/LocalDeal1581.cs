/*
 * Lists one container's archives locally. tccid is parsed as a flow id and searched for among all
 * flows; if it is found, the archive list for its app name and id becomes the reply, and count is
 * that list's length. An unparsable or unknown tccid still answers success with the cleared reply.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1581 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 容器的发布归档清单（tccid为容器编号）；retmsg is set after clear() so that clear() cannot blank it.
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo1581.XYM = ERetCode.success;
            CommInfo.mRecvInfo1581.clear();
            CommInfo.mRecvInfo1581.retmsg = "查询成功";
            int flowid;
            CData_Flow flow = int.TryParse(CommInfo.mSendInfo1581.tccid, out flowid) ? LocalDealGlobal.ZalteVex.GetAllCData_Flow().Find(c => c.FlowID == flowid) : null;
            if (flow != null)
            {
                CommInfo.mRecvInfo1581.archives = LocalIOControl.GetArchiveList(flow.AppName, flowid);
                CommInfo.mRecvInfo1581.count = CommInfo.mRecvInfo1581.archives.Length;
            }
        }


        #endregion

    }
}
