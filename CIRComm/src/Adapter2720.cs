/*
 * Sends a request with message code 2720 naming a flow and a module. On success it stores field 1
 * of the reply body as the module name, alongside SocketComm.RetMsg. The reply object is not
 * cleared, so on failure modulname keeps its earlier value.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    public class Adapter2720:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode==0)
            {
                CommInfo.mRecvInfo2720.XYM = ERetCode.success;
                // Only field 1 is read; any further fields in the body are ignored.
                CommInfo.mRecvInfo2720.modulname = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody,'|',1);
                CommInfo.mRecvInfo2720.retmsg = SocketComm.RetMsg;
            }
            else
            {
                CommInfo.mRecvInfo2720.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2720.retmsg = SocketComm.RetMsg;

            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Eight fields, each followed by '|': svrid, appid, flowid, svrname, appname,
            // flowname, modulname, uniqueid.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2720.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2720.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2720.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2720.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2720.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2720.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2720.modulname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2720.uniqueid);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(2720, sbSendMessage.ToString());
        }
        
        public Adapter2720(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
