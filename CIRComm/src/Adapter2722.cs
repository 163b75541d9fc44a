/*
 * Sends a request with message code 2722 carrying a flow's ids and names plus a new and an old
 * module name, and records success or failure with SocketComm.RetMsg. The reply body is not read.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    public class Adapter2722:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Both branches store RetMsg; only XYM differs, and the reply object is not cleared
            // first.
            if (SocketComm.RetCode==0)
            {
                CommInfo.mRecvInfo2722.XYM = ERetCode.success;
                CommInfo.mRecvInfo2722.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2722.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2722.retmsg = SocketComm.RetMsg;

            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Nine fields, each followed by '|': svrid, appid, flowid, svrname, appname, flowname,
            // newmodulname, oldmodulname, uniqueid. As in the 2712 request, the new name is
            // written before the old one.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2722.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2722.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2722.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2722.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2722.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2722.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2722.newmodulname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2722.oldmodulname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2722.uniqueid);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(2722, sbSendMessage.ToString());
        }
        
        public Adapter2722(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
