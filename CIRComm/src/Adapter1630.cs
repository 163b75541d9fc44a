/*
 * Adapter1630 sends transaction 1630 with the bussname from CommInfo.mSendInfo1630. It reads the
 * reply into ZalteVexTimeWindowBussPoint items in CommInfo.mRecvInfo1630.List. Each '&'-separated
 * record carries a tcc name, a job name, a flag and a point type.
 */
using System;
using System.Collections.Generic;
using FensaNia;
using ZalteVex;


namespace CIRComm
{
    public class Adapter1630 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1630.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1630.XYM = ERetCode.success;
           
                // Unlike the TryParse checks in other adapters, a non-numeric count makes
                // int.Parse throw. A count of zero or below leaves the list empty.
                int count =  int.Parse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1));
                if (count > 0)
                {
                    
                    // Records begin after the first '|'. For example, "1|t|j|1|2" gives "t|j|1|2".
                    string arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < count; i++)
                    {
                        string onerecord = PubBase.base_GetValue(arr_line, '&', i + 1);

                        string tccname = PubBase.base_GetValue(onerecord, '|', 1);
                        string jobname = PubBase.base_GetValue(onerecord, '|', 2);
                        ECtlBool isdef = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(onerecord, '|', 3));
                        // Enum.Parse accepts either a member name or a numeric string. Any other
                        // text throws.
                        EBussPointType pointtype = (EBussPointType)Enum.Parse(typeof(EBussPointType), PubBase.base_GetValue(onerecord, '|', 4));

                        ZalteVexTimeWindowBussPoint temp = new ZalteVexTimeWindowBussPoint();
                        temp.Tccname = tccname;
                        temp.Jobname = jobname;
                        temp.Isdef = isdef;
                        temp.PointType = pointtype;
                        
                        // The item is added only after all four fields have parsed, so a parse
                        // failure leaves no partial item.
                        CommInfo.mRecvInfo1630.List.Add(temp);
                    }

                    
                }
            }
            else
            {
                CommInfo.mRecvInfo1630.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1630.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // The body is just the bussname followed by '|'.
            string strVer = string.Format("{0}|", 
                CommInfo.mSendInfo1630.bussname);

            SocketComm.SetSendMsg(1630, strVer);

        }
        public Adapter1630(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
