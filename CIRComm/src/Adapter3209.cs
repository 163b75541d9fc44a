/*
 * Sends a job's ids, its name and a flag under code 3209. It records in CommInfo.mRecvInfo3209
 * whether the exchange succeeded and keeps SocketComm's message on failure.
 */
using System.Text;
using System.Net.Sockets;

namespace CIRComm
{
    public class Adapter3209 : AdapterBase
    {
        public Adapter3209(ILocalDeal localDeal)
            : base(localDeal)
        {

        }
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // A RetCode of 0 is the only success value, and any other code counts as failure.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3209.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3209.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3209.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder _SendMsg = new StringBuilder();
            _SendMsg.Append(CommInfo.mSendInfo3209.svrid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3209.appid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3209.flowid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3209.jobid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3209.jobname);
            _SendMsg.Append("|");
            // The fields go out in this order with a trailing '|'. For example, svrid 1, appid 2,
            // flowid 3, jobid 7, jobname "load" and flag 0 give "1|2|3|7|load|0|".
            _SendMsg.Append(CommInfo.mSendInfo3209.flag);
            _SendMsg.Append("|");
            SocketComm.SetSendMsg(3209, _SendMsg.ToString());
        }
    }
}
