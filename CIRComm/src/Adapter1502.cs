/*
 * Adapter1502 requests a job log with transaction 1502, sending the tcc name, job name, begin time
 * and end time. It reads the reply into CDataJobLog entries in CommInfo.mRecvInfo1502.container.
 * Unlike the other replies, this body has no leading count. Records are separated by one
 * multi-character separator string, and each record holds a date and a text separated by another.
 */
using System;
using System.Linq;
using System.Text;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1502 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1502.clear();
            // The container is fetched after clear(), so it is the one the receive object holds
            // once cleared.
            ZalteVex.CDataJobLogContainer container = CommInfo.mRecvInfo1502.container;
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1502.XYM = ERetCode.success;
                string body = SocketComm.RecvBody;
                // count starts at -1 because the loop increments it first, so the first record
                // read is index 1.
                int count = -1;

                while (true)
                {
                    count++;
                    
                    string onerecord = PubBase.base_GetValue(body, "0B57E56505C2", count + 1);
                    // The first empty record ends the loop. An empty body therefore yields no
                    // entries, and an empty record in the middle stops reading at that point.
                    if (string.IsNullOrEmpty(onerecord)) break;

                    string strDate = PubBase.base_GetValue(onerecord, "0B57E56505C1", 1);
                    string strMsg = PubBase.base_GetValue(onerecord, "0B57E56505C1", 2);

                    ZalteVex.CDataJobLog cdata = new ZalteVex.CDataJobLog();
                    container.Add(cdata);
                    DateTime dt = new DateTime();
                    // If the date does not parse, EndTime stays unset, but the log text is still
                    // kept.
                    if (FensaNia.PubBase.base_GetSvrDateTime(strDate, out dt)) cdata.EndTime = dt;
                    cdata.LogText = strMsg;
                }
            }
            else
            {
                CommInfo.mRecvInfo1502.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1502.retmsg = SocketComm.RetMsg;
            }
        }
        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder sbBody = new StringBuilder();
            sbBody.Append(CommInfo.mSendInfo1502.tccname);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1502.jobname);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1502.begintime);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1502.endtime);
            sbBody.Append("|");


            SocketComm.SetSendMsg(1502, sbBody.ToString());
        }
        public Adapter1502(CIRComm.ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
