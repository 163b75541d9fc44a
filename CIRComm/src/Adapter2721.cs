/*
 * Sends a request with message code 2721 naming one module of a flow and records the outcome; the
 * reply body is never read. Both branches copy SocketComm.RetMsg, so XYM is the only field that
 * tells success from failure.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 删除模块信息
    /// </summary>
    public class Adapter2721:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            // The reply object is not cleared before these assignments.
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2721.XYM = ERetCode.success;
                CommInfo.mRecvInfo2721.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2721.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2721.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Eight fields, each followed by '|', in the same order as the 2720 request: svrid,
            // appid, flowid, svrname, appname, flowname, modulname, uniqueid. Only the message
            // code differs.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2721.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2721.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2721.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2721.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2721.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2721.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2721.modulname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2721.uniqueid);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(2721, sbSendMessage.ToString());
        }
        
        public Adapter2721(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
