/*
 * Adapter1331 builds the transaction 1331 request on SocketComm and turns the reply into
 * CommInfo.mRecvInfo1331, which holds a success flag, a flag read from field 2, a count and a list
 * of message records. SetRemotoSendInfo sends a leading 1 and the unique id from
 * CommInfo.mSendInfo1331. GetRemotoRecvInfo clears the receive object and then refills it from
 * SocketComm.RecvBody, or stores SocketComm.RetMsg when RetCode is non-zero. Each override calls
 * its base method first.
 */
using System;
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class Adapter1331 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();

            // The clear runs before the RetCode check, so a failed reply never leaves records from
            // an earlier call in the list.
            CommInfo.mRecvInfo1331.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo1331.XYM = ERetCode.success;
                int count = 0;
                string tmpvalue = FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                // If the count is missing, non-numeric, zero or negative, the list stays empty and
                // count stays unset, but XYM is still success.
                if (int.TryParse(tmpvalue, out count) && count > 0)
                {
                    ECtlBool iscurrinfo = PubBase.base_GetSvrBoolean(FensaNia.PubBase.base_GetValue(SocketComm.RecvBody, '|', 2));
                    CommInfo.mRecvInfo1331.iscurrinfo = iscurrinfo;
                    CommInfo.mRecvInfo1331.count = count;
                    // Records start after the second '|', which skips the count and the flag. For
                    // example, the body "2|1|r1&r2" gives "r1&r2", and that is then split on '&'.
                    string arr_line = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 2) + 1);
                    for (int i = 0; i < count; i++)
                    {
                        string firstvalue = PubBase.base_GetValue(arr_line, '&', i + 1);

                        ZalteVex.CDataMessageInfo cdataMsg = new ZalteVex.CDataMessageInfo();
                        // The entry is added before its fields are filled. If int.Parse below
                        // throws on a malformed type or id, the half-filled entry stays in the
                        // list and the exception leaves the method.
                        CommInfo.mRecvInfo1331.List.Add(cdataMsg);

                        cdataMsg.Msgno = PubBase.base_GetValue(firstvalue, '|', 1);
                        cdataMsg.Msgtype = (ZalteVex.EMsgType)int.Parse(PubBase.base_GetValue(firstvalue, '|', 2));
                        cdataMsg.Msgid = (ZalteVex.EMsgID)int.Parse(PubBase.base_GetValue(firstvalue, '|', 3));

                        cdataMsg.Index1 = PubBase.base_GetValue(firstvalue, '|', 4);
                        cdataMsg.Index2 = PubBase.base_GetValue(firstvalue, '|', 5);
                        cdataMsg.Index3 = PubBase.base_GetValue(firstvalue, '|', 6);

                        DateTime dt = new DateTime();

                        // If the time does not parse, Happentime keeps the value the new object
                        // started with.
                        if (PubBase.base_GetSvrDateTime(PubBase.base_GetValue(firstvalue, '|', 7), out dt))
                        {
                            cdataMsg.Happentime = dt;
                        }

                        cdataMsg.Msginfo = PubBase.base_GetValue(firstvalue, '|', 8);
                    }
                }
            }
            else
            {
                CommInfo.mRecvInfo1331.XYM = ERetCode.failed;
                CommInfo.mRecvInfo1331.retmsg = SocketComm.RetMsg;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();

            // With uniqueid 42, strVer is "1|42|" and the body sent is "1|42||".
            string strVer = string.Format("{0}|{1}|", 1, CommInfo.mSendInfo1331.uniqueid);
            SocketComm.SetSendMsg(1331, string.Format("{0}|", strVer));

        }
        public Adapter1331(CIRComm.ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
