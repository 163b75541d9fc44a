/*
 * Sends request 1631 carrying only the isTotal value, and loads the reply into
 * CommInfo.mRecvInfo1631.dataTimeWindow. Each job record is added there, and Build is called once
 * every record has been added. The reply has two levels. Groups are split by a delimiter string
 * and carry a name, a description, a begin time and a job count. Each group holds that many
 * '&'-separated job records with up to 27 '|' fields. The same receive object is also filled by
 * Adapter1631_Tick, so whichever adapter receives last leaves its data there.
 */
using System;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
   

    public class Adapter1631 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            // Cleared before the result check so both branches start from the cleared state.
            CommInfo.mRecvInfo1631.clear();

            if (SocketComm.RetCode == (int)(ERetCode.success))
            {
                CommInfo.mRecvInfo1631.XYM = ERetCode.success;

                #region 解析报文

                SocketComm.RecvBody.base_GetValue('|', 1);

                // Field 2 is the group count and uses int.Parse, so a missing or non-numeric count
                // throws instead of yielding zero groups.
                int icou = int.Parse(SocketComm.RecvBody.base_GetValue('|', 2));
                // Group data begins after the second '|'. For "x|2|G1...", strbuff starts at
                // "G1...".
                string strbuff = SocketComm.RecvBody.Substring(SocketComm.RecvBody.base_GetCharPos('|', 2) + 1);
                // One out variable serves every date parse. Each nullable copies it only when that
                // parse succeeds, so no earlier value leaks into a failed field.
                DateTime value;
                for (int i = 0; i < icou; i++)
                {
                    // Groups are taken by 1-based index using the delimiter string, not a single
                    // character.
                    string onestr = strbuff.base_GetValue("0B57E56505C1", i + 1);
                    string bussname = onestr.base_GetValue('|', 1);
                    string bussdesc = onestr.base_GetValue('|', 2);
                    // A date that base_GetSvrDateTime cannot read becomes null rather than
                    // throwing. Integer fields, by contrast, go through int.Parse and throw.
                    DateTime? BussBeginTime = onestr.base_GetValue('|', 3).base_GetSvrDateTime(out value) ? new DateTime?(value) : null;
                    int ct = int.Parse(onestr.base_GetValue('|', 4));
                    // Job records of this group start after its fourth '|', and ct of them are
                    // read by 1-based '&' index.
                    string jobStr = onestr.Substring(onestr.base_GetCharPos('|', 4) + 1);
                    for (int j = 0; j < ct; j++)
                    {
                        string jobone = jobStr.base_GetValue('&', j + 1);
                        string flowName = jobone.base_GetValue('|', 1);
                        string lastflow = jobone.base_GetValue('|', 2);
                        string lastjobname = jobone.base_GetValue('|', 3);
                        DateTime? beginTime = jobone.base_GetValue('|', 4).base_GetSvrDateTime(out value) ? new DateTime?(value) : null;
                        DateTime? endTime = jobone.base_GetValue('|', 5).base_GetSvrDateTime(out value) ? new DateTime?(value) : null;
                        // Field 6 is stored as Ygcusttime in the struct below.
                        int custTime = int.Parse(jobone.base_GetValue('|', 6));
                        DateTime? ygBeginTime = jobone.base_GetValue('|', 7).base_GetSvrDateTime(out value) ? new DateTime?(value) : null;
                        string bussflowstate = jobone.base_GetValue('|', 8);
                        ECtlBool haserr = jobone.base_GetValue('|', 9).base_GetSvrBoolean();
                        ECtlBool hasquit = jobone.base_GetValue('|', 10).base_GetSvrBoolean();
                        ECtlBool haspause = jobone.base_GetValue('|', 11).base_GetSvrBoolean();
                        DateTime? lastbegintime = jobone.base_GetValue('|', 12).base_GetSvrDateTime(out value) ? new DateTime?(value) : null;
                        int lastcusttime = int.Parse(jobone.base_GetValue('|', 13));
                        ECtlBool lasthaserr = jobone.base_GetValue('|', 14).base_GetSvrBoolean();
                        ECtlBool lasthasquit = jobone.base_GetValue('|', 15).base_GetSvrBoolean();
                        ECtlBool lasthaspause = jobone.base_GetValue('|', 16).base_GetSvrBoolean();
                        // Field 17 is not read; the integer fields continue from 18 to 27.
                        int currcusttime = int.Parse(jobone.base_GetValue('|', 18));
                        int count_norun = int.Parse(jobone.base_GetValue('|', 19));
                        int count_running = int.Parse(jobone.base_GetValue('|', 20));
                        int count_error = int.Parse(jobone.base_GetValue('|', 21));
                        int count_failed = int.Parse(jobone.base_GetValue('|', 22));
                        int count_success = int.Parse(jobone.base_GetValue('|', 23));
                        int count_foceok = int.Parse(jobone.base_GetValue('|', 24));
                        int count_disable = int.Parse(jobone.base_GetValue('|', 25));
                        int count_warning = int.Parse(jobone.base_GetValue('|', 26));
                        int count_outperiod = int.Parse(jobone.base_GetValue('|', 27));



                        // Each job becomes one struct. The group's bussname, bussdesc and begin
                        // time are repeated on every job of that group.
                        CommInfo.mRecvInfo1631.dataTimeWindow.AddStruct(new
                            ZalteVexTimeWindowStruct()
                        {
                            Bussbegintime = BussBeginTime,
                            Bussflowstate =bussflowstate,
                             Bussname = bussname,
                            Begintime  = beginTime,
                            Endtime = endTime,
                            Flowname = flowName,
                            Haserr = haserr,
                            Haspause = haspause,
                            Hasquit = hasquit,
                            Lastbegintime = lastbegintime,
                            Lastcusttime = lastcusttime,
                            Lastflow=lastflow,
                            Lasthaserr = lasthaserr,
                            Lasthaspause = lasthaspause,
                            Lasthasquit = lasthasquit,
                            Lastjobname = lastjobname,
                            Ygbegintime = ygBeginTime,
                            Ygcusttime = custTime,
                            Count_disable = count_disable,
                            Count_error = count_error,
                            Count_failed = count_failed,
                            Count_foceok = count_foceok,
                            Count_norun = count_norun,
                            Count_outperiod = count_outperiod,
                            Count_running = count_running,
                            Count_success = count_success,
                            Count_warning = count_warning,
                            Currcusttime = currcusttime,
                            Bussdesc =bussdesc,
                        });
                    }
                }
                // 初始化处理处理
                CommInfo.mRecvInfo1631.dataTimeWindow.Build();
                #endregion
            }
            else
            {
                // On failure dataTimeWindow gets no entries and Build is not called.
                CommInfo.mRecvInfo1631.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1631.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // The cast makes string.Format render a null isTotal as empty, giving the body "|". A
            // value of 1 gives "1|".
            string sendInfo = string.Format("{0}|", (int?)CommInfo.mSendInfo1631.isTotal);
            SocketComm.SetSendMsg(1631, sendInfo);
        }

        public Adapter1631(ILocalDeal localDeal)
            : base(localDeal)
        {

        }

    }
   
}
