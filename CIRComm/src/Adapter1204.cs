/*
 * Sends a request with message code 1204 for one module of a flow, named by ids and names plus a
 * data-environment code, and copies the raw reply body into CommInfo.mRecvInfo1204.moduleinfo. The
 * reply object is not cleared, so moduleinfo keeps its earlier value on failure and retmsg keeps
 * its earlier value on success.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1204:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1204.XYM = ERetCode.success;
                CommInfo.mRecvInfo1204.moduleinfo = SocketComm.RecvBody; 
            }
            else
            {
                CommInfo.mRecvInfo1204.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1204.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Same mapping as the other environment-coded requests: flowcfg 1, work 2, hostory 3,
            // enterp 4, and any other value 0.
            int DateEenTp = 0;
            if (CommInfo.mSendInfo1204.DataEnvFlag == EDataEnvFlag.flowcfg) { DateEenTp = 1; }
            if (CommInfo.mSendInfo1204.DataEnvFlag == EDataEnvFlag.work) { DateEenTp = 2; }
            if (CommInfo.mSendInfo1204.DataEnvFlag == EDataEnvFlag.hostory) { DateEenTp = 3; }
            if (CommInfo.mSendInfo1204.DataEnvFlag == EDataEnvFlag.enterp) { DateEenTp = 4; }
            // Eight fields, each followed by '|': svrid, appid, flowid, svrname, appname,
            // flowname, modulename, environment code.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo1204.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1204.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1204.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1204.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1204.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1204.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1204.modulename);
            sbSendMessage.Append("|");
            sbSendMessage.Append(DateEenTp);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(1204, sbSendMessage.ToString());
        }

        public Adapter1204(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
