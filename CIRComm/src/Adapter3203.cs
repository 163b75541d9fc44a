/*
 * Sends message 3203 with svrid, appid, flowid, jobid, jobname and flag, each ending in '|', and
 * records only success or failure. The reply body is ignored, and the server text is kept only on
 * failure.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter3203 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // mRecvInfo3203 is not cleared, so on success retmsg keeps whatever an earlier failure
            // left there.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3203.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3203.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3203.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo3203.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3203.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3203.flowid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3203.jobid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3203.jobname);
            temp.Append("|");
            // For svrid 1, appid 2, flowid 3, jobid 4, jobname A and flag 0 the body is
            // "1|2|3|4|A|0|".
            temp.Append(CommInfo.mSendInfo3203.flag);
            temp.Append("|");
            SocketComm.SetSendMsg(3203, temp.ToString());
        }

        public Adapter3203(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
