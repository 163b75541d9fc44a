/*
 * Sends a request with message code 1123 built from CommInfo.mSendInfo1123, and stores the reply
 * body unparsed in CommInfo.mRecvInfo1123.filemsg. The receive path clears the reply object before
 * choosing between the success and failure fields.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 清除批量的数据
    /// </summary>
    public class Adapter1123:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // After this clear, the success path sets only XYM and filemsg, and the failure path
            // only XYM and retmsg.
            CommInfo.mRecvInfo1123.clear();
            if (SocketComm.RetCode == 0)
            {

                CommInfo.mRecvInfo1123.XYM = ERetCode.success;
                CommInfo.mRecvInfo1123.filemsg = SocketComm.RecvBody;
            }
            else
            {
                CommInfo.mRecvInfo1123.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1123.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Five fields, each followed by '|': svrid, appid, flowid, dataflag as an integer,
            // bizdate; unlike the 1122 request, no jobid or jobname is sent.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo1123.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1123.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1123.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(((int)CommInfo.mSendInfo1123.dataflag).ToString());
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo1123.bizdate);
            sbSendMessage.Append("|");
            SocketComm.SetSendMsg(1123, sbSendMessage.ToString());

        }

        public Adapter1123(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
