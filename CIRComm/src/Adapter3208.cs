/*
 * Sends a job's service, app, flow and job ids, its name and its enable state under code 3208
 * through SocketComm. It records success or failure in CommInfo.mRecvInfo3208 and keeps
 * SocketComm.RetMsg when the call fails.
 */
using System.Text;
using ZalteVex;
using System.Net.Sockets;
using FensaNia;

namespace CIRComm
{
    public class Adapter3208 : AdapterBase
    {
        public Adapter3208(ILocalDeal localDeal)
            : base(localDeal)
        {

        }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3208.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3208.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3208.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder _SendMsg = new StringBuilder();
            // Six fields, each ending in '|': svrid 1, appid 2, flowid 3, jobid 4, jobname "a" and
            // an enable value of 0 give "1|2|3|4|a|0|".
            _SendMsg.Append(CommInfo.mSendInfo3208.svrid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3208.appid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3208.flowid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3208.jobid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3208.jobname);
            _SendMsg.Append("|");
            // The cast sends the enum's numeric value. Appending the enum directly would write its
            // member name instead.
            _SendMsg.Append((int)CommInfo.mSendInfo3208.enable);
            _SendMsg.Append("|");
            SocketComm.SetSendMsg(3208, _SendMsg.ToString());
        }
    }
}
