/*
 * Sends a request with message code 2712 carrying a flow's ids plus a new and an old flow name,
 * and records success or failure with SocketComm.RetMsg. The reply body is not read.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    public class Adapter2712:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Both branches copy RetMsg, so only XYM tells the caller whether the request
            // succeeded.
            if (SocketComm.RetCode==0)
            {
                CommInfo.mRecvInfo2712.XYM = ERetCode.success;
                CommInfo.mRecvInfo2712.retmsg = SocketComm.RetMsg;

            }
            else
            {
                CommInfo.mRecvInfo2712.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2712.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Eight fields, each followed by '|': svrid, appid, flowid, svrname, appname,
            // newflowname, oldflowname, uniqueid. The new name is written before the old one, so
            // the order of these two appends fixes which is which in the body.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2712.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2712.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2712.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2712.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2712.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2712.newflowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2712.oldflowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2712.uniqueid);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(2712, sbSendMessage.ToString());
        }

        public Adapter2712(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
