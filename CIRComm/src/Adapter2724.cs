/*
 * Sends a request with message code 2724 that names a module of a flow and appends an XML payload,
 * and records success or failure with SocketComm.RetMsg. The reply body is not read, and only XYM
 * differs between the two reply branches.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 重新设置XML
    /// </summary>
    public class Adapter2724 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo2724.XYM = ERetCode.success;
                CommInfo.mRecvInfo2724.retmsg = SocketComm.RetMsg;
                
            }
            else
            {
                CommInfo.mRecvInfo2724.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2724.retmsg = SocketComm.RetMsg;

            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Eight '|'-terminated fields (svrid, appid, flowid, svrname, appname, flowname,
            // modulname, uniqueid), followed by xmlinfo as the rest of the body.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2724.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2724.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2724.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2724.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2724.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2724.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2724.modulname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2724.uniqueid);
            sbSendMessage.Append("|");
            // xmlinfo is the last item and has no trailing '|', unlike every field before it. The
            // body therefore ends with the XML text itself, and an empty xmlinfo leaves it ending
            // in the '|' after uniqueid.
            sbSendMessage.Append(CommInfo.mSendInfo2724.xmlinfo);
            //设置消息体内容
            SocketComm.SetSendMsg(2724, sbSendMessage.ToString());
        }

        public Adapter2724(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
