/*
 * Adapter1511 requests operation logs with transaction 1511, sending a begin date, end date and
 * operating user from CommInfo.mSendInfo1511. It unpacks the reply into CDataOperateLog entries in
 * CommInfo.mRecvInfo1511.container. The reply is a count followed by '&'-separated records, each
 * with nine '|'-separated fields. On a non-zero RetCode, only the failed flag and
 * SocketComm.RetMsg are stored.
 */
using System;
using System.Linq;
using System.Text;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter1511 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1511.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1511.XYM = ERetCode.success;
                string arr_line = "";
                int count = 0;
                string tmpvalue = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                // A count that is missing, non-numeric or not positive leaves the container empty,
                // while XYM still reads success.
                if (int.TryParse(tmpvalue, out count) && count > 0)
                {
                    // Records begin after the first '|'. For example, "3|a&b&c" gives "a&b&c".
                    arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < count; i++)
                    {
                        string firstvalue = PubBase.base_GetValue(arr_line, '&', i + 1);

                        ZalteVex.CDataOperateLog cdataOperateLog = new ZalteVex.CDataOperateLog();
                        // The entry is added before it is filled, so if the Jym parse below
                        // throws, the partial entry remains in the container.
                        CommInfo.mRecvInfo1511.container.Add(cdataOperateLog);

                        cdataOperateLog.Username = PubBase.base_GetValue(firstvalue, '|', 1);
                        cdataOperateLog.UserType = PubBase.base_GetValue(firstvalue, '|', 2);
                        // Field 3 must be an integer; otherwise int.Parse throws and the exception
                        // leaves the method.
                        cdataOperateLog.Jym = int.Parse(PubBase.base_GetValue(firstvalue, '|', 3));
                        cdataOperateLog.Jymdesc = PubBase.base_GetValue(firstvalue, '|', 4);
                        cdataOperateLog.OperInfo = PubBase.base_GetValue(firstvalue, '|', 5);

                        cdataOperateLog.Index1 = PubBase.base_GetValue(firstvalue, '|', 6);
                        cdataOperateLog.Index2 = PubBase.base_GetValue(firstvalue, '|', 7);
                        cdataOperateLog.Index3 = PubBase.base_GetValue(firstvalue, '|', 8);


                        DateTime dt = new DateTime();

                        // Field 9 is the operation time. It is set only when it parses.
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(firstvalue, '|', 9), out dt))
                        {
                            cdataOperateLog.OperTime = dt;
                        }
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1511.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1511.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            StringBuilder sbBody = new StringBuilder();
            // Each value is followed by '|', even when empty, so the three values keep their
            // positions.
            sbBody.Append(CommInfo.mSendInfo1511.begindate);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1511.enddate);
            sbBody.Append("|");
            sbBody.Append(CommInfo.mSendInfo1511.operuser);
            sbBody.Append("|");

            SocketComm.SetSendMsg(1511, sbBody.ToString());
        }
        public Adapter1511(CIRComm.ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
