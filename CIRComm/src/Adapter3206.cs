/*
 * Sends message 3206 with svrid, appid, flowid, jobid, jobname and flag, each followed by '|', and
 * reports success or failure. Unlike 3203 and 3205, it clears mRecvInfo3206 before setting the
 * result, so the result is written onto cleared values rather than onto those of an earlier reply.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter3206 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // The reset comes after base.GetRemotoRecvInfo and before XYM and retmsg are written,
            // so it cannot undo them.
            CommInfo.mRecvInfo3206.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3206.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3206.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3206.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo3206.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3206.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3206.flowid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3206.jobid);

            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3206.jobname);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3206.flag);
            temp.Append("|");
            // For svrid 1, appid 2, flowid 3, jobid 4, jobname A and flag 1 the body is
            // "1|2|3|4|A|1|".
            SocketComm.SetSendMsg(3206, temp.ToString());
        }

        public Adapter3206(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
