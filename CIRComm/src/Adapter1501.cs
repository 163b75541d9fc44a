/*
 * Adapter1501 asks SocketComm for job run history with transaction 1501 and unpacks the reply into
 * CDataJobHistory entries in CommInfo.mRecvInfo1501.container. The request is six '|'-terminated
 * values taken from CommInfo.mSendInfo1501. The reply holds a count followed by '&'-separated
 * records, each with eight '|'-separated fields. The receive object is cleared first. It is then
 * marked success and filled, or marked failed and given SocketComm.RetMsg.
 */
using System;
using System.Linq;
using System.Text;
using FensaNia;

namespace CIRComm
{
    public class Adapter1501 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1501.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1501.XYM = ERetCode.success;
                string arr_line = "";
                int count = 0;
                string tmpvalue = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                // If the count is missing, non-numeric or not positive, the container stays empty
                // while XYM is still success.
                if (int.TryParse(tmpvalue, out count) && count > 0)
                {
                    // Records begin after the first '|'. For example, "2|a&b" gives "a&b".
                    arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < count; i++)
                    {
                        string firstvalue = PubBase.base_GetValue(arr_line, '&', i + 1);

                        ZalteVex.CDataJobHistory cdataJobHis = new ZalteVex.CDataJobHistory();
                        // The entry is added before it is filled. If int.Parse on the run state
                        // throws, the partial entry stays in the container and the exception
                        // leaves the method.
                        CommInfo.mRecvInfo1501.container.Add(cdataJobHis);

                        cdataJobHis.TccName = PubBase.base_GetValue(firstvalue, '|', 1);
                        cdataJobHis.JobName = PubBase.base_GetValue(firstvalue, '|', 2);
                        cdataJobHis.RunState = (ZalteVex.EJobRunState)(int.Parse(PubBase.base_GetValue(firstvalue, '|', 3)));
                        cdataJobHis.RunResult = PubBase.base_GetValue(firstvalue, '|', 4);

                        // A single dt serves all three time fields. Each field is set only when
                        // its own parse succeeds; otherwise it keeps the object's initial value.
                        DateTime dt = new DateTime();

                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(firstvalue, '|', 5), out dt))
                        {
                            cdataJobHis.InqTime = dt;
                        }
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(firstvalue, '|', 6), out dt))
                        {
                            cdataJobHis.BeginTime = dt;
                        }
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(firstvalue, '|', 7), out dt))
                        {
                            cdataJobHis.EndTime = dt;
                        }
                        cdataJobHis.RunAgent = PubBase.base_GetValue(firstvalue, '|', 8);
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1501.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1501.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            
            StringBuilder sbBody = new StringBuilder();
            // Each value is appended as its text. A null or empty value still gets its '|', so the
            // later values keep their positions.
            sbBody.Append(CommInfo.mSendInfo1501.begintime);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1501.endtime);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1501.tccname);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1501.jobname);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1501.agentid);
            sbBody.Append("|");
            
            sbBody.Append(CommInfo.mSendInfo1501.statelist);
            sbBody.Append("|");
            

            SocketComm.SetSendMsg(1501, sbBody.ToString());
        }
        public Adapter1501(CIRComm.ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
