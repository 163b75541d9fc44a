/*
 * Sends a request with message code 2711 that names a flow by ids, names and uniqueid, and records
 * only success or failure with SocketComm.RetMsg. The reply body is not read.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 删除流程
    /// </summary>
    public class Adapter2711:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            // The reply object is not cleared; both branches copy RetMsg, so XYM alone tells
            // success from failure, and any other field keeps its earlier value.
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode==0)
            {
                CommInfo.mRecvInfo2711.XYM = ERetCode.success;
                CommInfo.mRecvInfo2711.retmsg = SocketComm.RetMsg;

            }
            else
            {
                CommInfo.mRecvInfo2711.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2711.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Seven fields, each followed by '|': svrid, appid, flowid, svrname, appname,
            // flowname, uniqueid; for example, ids 1, 2, 3 with names S, A, F and uniqueid U give
            // 1|2|3|S|A|F|U|.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2711.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2711.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2711.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2711.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2711.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2711.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2711.uniqueid);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(2711, sbSendMessage.ToString());
          
        }

        public Adapter2711(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
