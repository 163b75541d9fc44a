/*
 * Sends job ids and a name under code 3210. It stores the reply body in CommInfo.mRecvInfo3210
 * along with a success or failure flag taken from SocketComm.RetCode.
 */
using System.Text;

namespace CIRComm
{
    public class Adapter3210 : AdapterBase
    {
        public Adapter3210(ILocalDeal localDeal)
            : base(localDeal)
        { }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // The body is copied before the RetCode test. So on both success and failure retmsg
            // carries the reply body, not RetMsg as in the sibling adapters.
            CommInfo.mRecvInfo3210.retmsg = SocketComm.RecvBody;

            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3210.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3210.XYM = ERetCode.failed;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            StringBuilder _SendMsg = new StringBuilder();
            // Five '|'-terminated fields, for example "1|2|3|4|job|".
            _SendMsg.Append(CommInfo.mSendInfo3210.svrid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3210.appid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3210.flowid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3210.jobid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3210.jobname);
            _SendMsg.Append("|");
            SocketComm.SetSendMsg(3210, _SendMsg.ToString());
        }
    }
}
