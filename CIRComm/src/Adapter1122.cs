/*
 * Sends a request with message code 1122 built from CommInfo.mSendInfo1122, and stores the raw
 * reply body in CommInfo.mRecvInfo1122.filemsg. The receive side clears the reply object first,
 * then fills either the success fields or the failure message.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1122:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Because the object is cleared first, the success path never sets retmsg and the
            // failure path never sets filemsg; both are left as clear() leaves them.
            CommInfo.mRecvInfo1122.clear();
            if (SocketComm.RetCode == 0)
            {

                CommInfo.mRecvInfo1122.XYM = ERetCode.success;
                CommInfo.mRecvInfo1122.filemsg = SocketComm.RecvBody;
            }
            else
            {
                CommInfo.mRecvInfo1122.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1122.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Seven fields, each followed by '|': svrid, appid, flowid, jobid, dataflag as its
            // integer value, bizdate, jobname.
            StringBuilder sbSendMessage = new StringBuilder();

            sbSendMessage.Append(CommInfo.mSendInfo1122.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1122.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1122.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1122.jobid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(((int)CommInfo.mSendInfo1122.dataflag).ToString());
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1122.bizdate);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1122.jobname);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(1122, sbSendMessage.ToString());

        }

        public Adapter1122(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
