/*
 * Adapter1632 sends transaction 1632 with four values from CommInfo.mSendInfo1632. It reads each
 * reply record into a ZalteVexTimeWindowStruct in CommInfo.mRecvInfo1632.List. A record holds
 * eighteen '|'-fields: names, nullable times, integer durations, a state string and several flags
 * for the current and last runs. Each struct is built only after its whole record has parsed.
 */
using System;
using System.Collections.Generic;
using FensaNia;
using ZalteVex;


namespace CIRComm
{
    public class Adapter1632 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            CommInfo.mRecvInfo1632.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1632.XYM = ERetCode.success;

                // There is no positive-count guard. A count of 0 or less simply skips the loop,
                // but a non-numeric count makes int.Parse throw.
                int count = int.Parse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1));
                // Records begin after the first '|'. For example, "1|a|b|..." gives "a|b|...".
                string arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                // A single dt is reused for every time field and every record. Each nullable time
                // takes it only when its own parse succeeds.
                DateTime dt = new DateTime();
                for (int i = 0; i < count; i++)
                {
                    string onerecord = PubBase.base_GetValue(arr_line, '&', i + 1);
                    
                    string flowname = PubBase.base_GetValue(onerecord, '|', 1);
                    string lastflow = PubBase.base_GetValue(onerecord, '|', 2);
                    string lastjobname = PubBase.base_GetValue(onerecord, '|', 3);

                    // Each nullable time stays null when its field is empty or does not parse,
                    // rather than falling back to a default date.
                    DateTime? begintime = null;
                    if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(onerecord, '|', 4), out dt)) begintime = dt;
                    DateTime? endtime = null;
                    if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(onerecord, '|', 5), out dt)) endtime = dt;
                    // Fields 6, 13 and 18 must be integers. Otherwise int.Parse throws and the
                    // exception leaves the method.
                    int ygcusttime = int.Parse(PubBase.base_GetValue(onerecord, '|', 6));
                    DateTime? ygbegintime = null;
                    if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(onerecord, '|', 7), out dt)) ygbegintime = dt;

                    // The flow state is kept as its raw string.
                    string bussflowstate = PubBase.base_GetValue(onerecord, '|', 8);
                    ECtlBool haserr = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(onerecord, '|', 9));
                    ECtlBool hasquit = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(onerecord, '|', 10));
                    ECtlBool haspause = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(onerecord, '|', 11));

                    DateTime? lastbegintime = null;
                    if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(onerecord, '|', 12), out dt)) lastbegintime = dt;
                    int lastcusttime = int.Parse(PubBase.base_GetValue(onerecord, '|', 13));
                    ECtlBool lasthaserr = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(onerecord, '|', 14));
                    ECtlBool lasthasquit = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(onerecord, '|', 15));
                    ECtlBool lasthaspause = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(onerecord, '|', 16));

                    DateTime? bussbegintime = null;
                    if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(onerecord, '|', 17), out dt)) bussbegintime = dt;
                    int currcusttime = int.Parse(PubBase.base_GetValue(onerecord, '|', 18));
                    

                    // The struct is added only after all eighteen fields have parsed, so a throw
                    // above leaves no partial entry for this record.
                    CommInfo.mRecvInfo1632.List.Add(new ZalteVexTimeWindowStruct
                    {
                        Begintime = begintime,
                        Bussbegintime = bussbegintime,
                        Bussflowstate = bussflowstate,
                        Endtime = endtime,
                        Flowname = flowname,
                        Haserr = haserr,
                        Haspause = haspause,
                        Hasquit = hasquit,
                        Lastbegintime = lastbegintime,
                        Lastcusttime = lastcusttime,
                        Lastflow = lastflow,
                        Lasthaserr = lasthaserr,
                        Lasthaspause = lasthaspause,
                        Lasthasquit = lasthasquit,
                        Lastjobname = lastjobname,
                        Ygbegintime = ygbegintime,
                        Ygcusttime = ygcusttime,
                        Currcusttime = currcusttime
                    });
                 }
            }
            else
            {
                CommInfo.mRecvInfo1632.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1632.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // The four values are each followed by '|'. For example, with bussname "B", flowname
            // "F" and empty last flow and job, the body is "B|F|||".
            string strVer = string.Format("{0}|{1}|{2}|{3}|",
                CommInfo.mSendInfo1632.bussname, CommInfo.mSendInfo1632.flowname, CommInfo.mSendInfo1632.lastflow, CommInfo.mSendInfo1632.lastjobname);

            SocketComm.SetSendMsg(1632, strVer);

        }
        public Adapter1632(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
