/*
 * Sends svrid, appid, flowid and parallel as a '|'-terminated message under code 3151. In
 * CommInfo.mRecvInfo3151 it records only success or failure, and it does not read the body of a
 * successful reply.
 */
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter3151 : AdapterBase
    {
        public Adapter3151(ILocalDeal localDeal)
            : base(localDeal)
        { }

        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3151.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3151.XYM = ERetCode.failed;
                // retmsg is written only in this branch, so after a success it still holds
                // whatever an earlier call left there.
                CommInfo.mRecvInfo3151.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder _SendMsg = new StringBuilder();
            // With svrid 1, appid 2, flowid 3 and parallel 4, the text sent is "1|2|3|4|".
            _SendMsg.Append(CommInfo.mSendInfo3151.svrid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3151.appid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3151.flowid);
            _SendMsg.Append("|");
            _SendMsg.Append(CommInfo.mSendInfo3151.parallel);
            _SendMsg.Append("|");
            SocketComm.SetSendMsg(3151, _SendMsg.ToString());
        }
    }
}
