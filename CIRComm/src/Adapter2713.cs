/*
 * Sends message code 2713 with sixteen '|'-terminated fields describing a flow's attributes, taken
 * from CommInfo.mSendInfo2713, and records success or failure with SocketComm.RetMsg. The reply
 * body is not read and the reply object is not cleared, so only XYM and retmsg change.
 */
using System.Linq;
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 修改流程属性
    /// </summary>
    public class Adapter2713:AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Success and failure both store RetMsg; XYM alone distinguishes them.
            if (SocketComm.RetCode==0)
            {
                CommInfo.mRecvInfo2713.XYM = ERetCode.success;
                CommInfo.mRecvInfo2713.retmsg = SocketComm.RetMsg;

            }
            else
            {
                CommInfo.mRecvInfo2713.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2713.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // Field order: svrid, appid, flowid, svrname, appname, flowname, flowdesc,
            // startmodulname, logsavedays, maxjob, CtlBatch, issubflow, privilege, usergroups,
            // owners, uniqueid. Unlike dataflag and flowtype in other requests, none of these is
            // cast to int first, so each is written in its type's default text form.
            StringBuilder sbSendMessage = new StringBuilder();
            sbSendMessage.Append(CommInfo.mSendInfo2713.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.svrname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.appname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.flowname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.flowdesc);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.startmodulname);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.logsavedays);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.maxjob);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.CtlBatch);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.issubflow);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.privilege);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.usergroups);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo2713.owners);
            sbSendMessage.Append("|");
            // uniqueid is the last field, as in the other flow and module requests with 27xx
            // codes.
            sbSendMessage.Append(CommInfo.mSendInfo2713.uniqueid);
            sbSendMessage.Append("|");
            //设置消息体内容
            SocketComm.SetSendMsg(2713, sbSendMessage.ToString());
        }

        public Adapter2713(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
