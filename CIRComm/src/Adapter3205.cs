/*
 * Sends message 3205 with svrid, appid, flowid, jobid, jobname and flag, each followed by '|', in
 * the same layout as 3203, and reports only success or failure. The reply body is not read; on
 * failure the server text goes to retmsg.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter3205 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // mRecvInfo3205 is not cleared, so after a success retmsg can still hold text from an
            // earlier failure.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3205.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3205.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3205.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo3205.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3205.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3205.flowid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3205.jobid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3205.jobname);
            temp.Append("|");
            // flag is the last field and is followed by '|' like the others, for example
            // "1|2|3|4|A|1|".
            temp.Append(CommInfo.mSendInfo3205.flag);
            temp.Append("|");
            SocketComm.SetSendMsg(3205, temp.ToString());
        }

        public Adapter3205(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
