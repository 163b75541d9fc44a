/*
 * Sends message 3204 with svrid, appid, flowid, jobid and jobname, each followed by '|'. From the
 * reply status it sets only XYM and, on failure, retmsg. Unlike 3203 and 3205, it carries no flag
 * field.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter3204 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // The receive info is not cleared, so a success leaves retmsg from an earlier call in
            // place.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3204.XYM = ERetCode.success;
            }
            else
            {
                CommInfo.mRecvInfo3204.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3204.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            System.Text.StringBuilder temp = new System.Text.StringBuilder();
            temp.Append(CommInfo.mSendInfo3204.svrid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3204.appid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3204.flowid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3204.jobid);
            temp.Append("|");
            temp.Append(CommInfo.mSendInfo3204.jobname);
            // The message ends with the separator after jobname, for example "1|2|3|4|A|".
            temp.Append("|");
            SocketComm.SetSendMsg(3204, temp.ToString());
        }

        public Adapter3204(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
