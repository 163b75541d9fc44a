/*
 * Sends a request with message code 1203 that names a flow by ids and names plus a
 * data-environment code, and copies the raw reply body into CommInfo.mRecvInfo1203.flowinfo. The
 * reply object is never cleared, so fields the current branch does not write keep whatever they
 * held before.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1203:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1203.XYM = ERetCode.success;
                // The body is stored unparsed, and retmsg is not updated on success.
                CommInfo.mRecvInfo1203.flowinfo = SocketComm.RecvBody; 
            }
            else
            {
                CommInfo.mRecvInfo1203.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1203.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Environment code: flowcfg 1, work 2, hostory 3, enterp 4, and anything else 0.
            int DateEenTp = 0;
            if (CommInfo.mSendInfo1203.DataEnvFlag == EDataEnvFlag.flowcfg) { DateEenTp = 1; }
            if (CommInfo.mSendInfo1203.DataEnvFlag == EDataEnvFlag.work) { DateEenTp = 2; }
            if (CommInfo.mSendInfo1203.DataEnvFlag == EDataEnvFlag.hostory) { DateEenTp = 3; }
            if (CommInfo.mSendInfo1203.DataEnvFlag == EDataEnvFlag.enterp) { DateEenTp = 4; }
            // Seven fields, each followed by '|': svrid, appid, flowid, svrname, appname,
            // flowname, environment code; for example, hostory puts 3 in the seventh field.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo1203.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1203.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1203.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1203.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1203.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1203.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(DateEenTp);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(1203, sbSendMessage.ToString());
          
        }

        public Adapter1203(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
