/*
 * Adapter1612 requests transaction 1612 with a date range, tcc name, minimum ticks and maximum
 * record count from CommInfo.mSendInfo1612. It unpacks the reply into CDataTopCost entries in
 * CommInfo.mRecvInfo1612.container. Each '&'-separated record has seven '|'-fields: names, three
 * times, a run count and a run state.
 */
using System;
using System.Linq;
using System.Text;

using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1612 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1612.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1612.XYM = ERetCode.success;
                string arr_line = "";
                int count = 0;
                string tmpvalue = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);

                // The count is read from field 1, but records start after the third '|', so fields
                // 2 and 3 of the body are skipped. For example, "2|x|y|r1&r2" gives "r1&r2". A
                // count that is non-numeric or not positive leaves the container empty.
                if (int.TryParse(tmpvalue, out count) && count > 0)
                {
                    //工作流名称|作业名称|调度时间|开始时间|完成时间|运行次数|运行状态
                    arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 3) + 1);

                    // A single dt serves every record and every time field. Each time is set only
                    // when its own parse succeeds.
                    DateTime dt = new DateTime();

                    for (int i = 0; i < count; i++)
                    {
                        string firstvalue = PubBase.base_GetValue(arr_line, '&', i + 1);

                        ZalteVex.CDataTopCost cdataTopCost = new ZalteVex.CDataTopCost();
                        // The entry is added before it is filled, so if a later int.Parse throws,
                        // the partial entry remains in the container.
                        CommInfo.mRecvInfo1612.container.Add(cdataTopCost);

                        cdataTopCost.TccName = PubBase.base_GetValue(firstvalue, '|', 1);
                        cdataTopCost.JobName = PubBase.base_GetValue(firstvalue, '|', 2);
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(firstvalue, '|', 3), out dt))
                        {
                            cdataTopCost.InqTime = dt;
                        }
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(firstvalue, '|', 4), out dt))
                        {
                            cdataTopCost.BeginTime = dt;
                        }
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(firstvalue, '|', 5), out dt))
                        {
                            cdataTopCost.EndTime = dt;
                        }
                        // Fields 6 and 7 must be integers, or int.Parse throws and the exception
                        // leaves the method.
                        cdataTopCost.CurrTC = int.Parse(PubBase.base_GetValue(firstvalue, '|', 6));
                        cdataTopCost.RunState = int.Parse(PubBase.base_GetValue(firstvalue, '|', 7));
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1612.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1612.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            // There are five values, each followed by '|'. Empty values keep their slots, so the
            // positions do not shift.
            StringBuilder sbBody = new StringBuilder();
            sbBody.Append(CommInfo.mSendInfo1612.begindate);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1612.enddate);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1612.tccname);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1612.minticks);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1612.maxrecords);
            sbBody.Append("|");
            SocketComm.SetSendMsg(1612, sbBody.ToString());
        }
        public Adapter1612(CIRComm.ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
