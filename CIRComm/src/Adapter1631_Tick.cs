/*
 * Sends the same 1631 request and parses the same reply layout as Adapter1631, but through
 * SocketCommTick2 instead of SocketComm. It writes into the same CommInfo.mRecvInfo1631, so its
 * result replaces whatever Adapter1631 stored, and the reverse. Groups are split by a delimiter
 * string, and jobs within a group by '&'. Each job record yields one ZalteVexTimeWindowStruct
 * added to dataTimeWindow, and Build runs after the last one.
 */
using System;
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class Adapter1631_Tick : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            // The shared receive object is cleared here too, wiping any result left by Adapter1631
            // before this reply is checked.
            CommInfo.mRecvInfo1631.clear();

            // The status and body come from SocketCommTick2, so this adapter's result depends only
            // on that connection.
            if (SocketCommTick2.RetCode == (int)ERetCode.success)
            {
                CommInfo.mRecvInfo1631.XYM = ERetCode.success;

                #region 解析报文

                SocketCommTick2.RecvBody.base_GetValue('|', 1);

                // Group count in field 2. int.Parse throws on an empty or non-numeric value.
                int icou = int.Parse(SocketCommTick2.RecvBody.base_GetValue('|', 2));
                // The group section starts just past the second '|' of the body.
                string strbuff = SocketCommTick2.RecvBody.Substring(SocketCommTick2.RecvBody.base_GetCharPos('|', 2) + 1);

                DateTime value;
                for (int i = 0; i < icou; i++)
                {
                    // Group i+1 is the (i+1)-th piece between delimiter strings.
                    string onestr = strbuff.base_GetValue("0B57E56505C1", i + 1);
                    string bussname = onestr.base_GetValue('|', 1);
                    string bussdesc = onestr.base_GetValue('|', 2);
                    // An unreadable date becomes null; the same conversion is used for every date
                    // field below.
                    DateTime? BussBeginTime = onestr.base_GetValue('|', 3).base_GetSvrDateTime(out value) ? new DateTime?(value) : null;
                    int ct = int.Parse(onestr.base_GetValue('|', 4));
                    // ct jobs follow the group's fourth '|', each read by 1-based '&' index.
                    string jobStr = onestr.Substring(onestr.base_GetCharPos('|', 4) + 1);
                    for (int j = 0; j < ct; j++)
                    {
                        string jobone = jobStr.base_GetValue('&', j + 1);
                        string flowName = jobone.base_GetValue('|', 1);
                        string lastflow = jobone.base_GetValue('|', 2);
                        string lastjobname = jobone.base_GetValue('|', 3);
                        DateTime? beginTime = jobone.base_GetValue('|', 4).base_GetSvrDateTime(out value) ? new DateTime?(value) : null;
                        DateTime? endTime = jobone.base_GetValue('|', 5).base_GetSvrDateTime(out value) ? new DateTime?(value) : null;
                        // custTime, from field 6, is assigned to Ygcusttime.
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
                        // Fields jump from 16 to 18; field 17 is not read. Fields 18 to 27 are
                        // integers and throw if not numeric.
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


                        // Group-level name, description and begin time are copied onto every job
                        // struct of the group.
                        CommInfo.mRecvInfo1631.dataTimeWindow.AddStruct(new
                            ZalteVexTimeWindowStruct()
                        {
                            Bussbegintime = BussBeginTime,
                            Bussflowstate = bussflowstate,
                            Bussname = bussname,
                            Begintime = beginTime,
                            Endtime = endTime,
                            Flowname = flowName,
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

                            Bussdesc = bussdesc,

                        });
                    }
                }
                // 初始化处理处理
                CommInfo.mRecvInfo1631.dataTimeWindow.Build();
                #endregion
            }
            else
            {
                // A failed reply adds no structs and does not call Build.
                CommInfo.mRecvInfo1631.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1631.retmsg = SocketCommTick2.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // With a null isTotal the body is just "|", because Format prints a null int? as
            // empty.
            string sendInfo = string.Format("{0}|", (int?)CommInfo.mSendInfo1631.isTotal);
            SocketCommTick2.SetSendMsg(1631, sendInfo);
        }

        public Adapter1631_Tick(ILocalDeal localDeal)
            : base(localDeal)
        {

        }

    }

}
