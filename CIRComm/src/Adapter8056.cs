/*
 * Sends CommInfo.mSendInfo8056.groupnames followed by '|' under code 8056 and parses the reply
 * into CommInfo.mRecvInfo8056. The reply starts with three header fields (groupname, desc and a
 * record count), then '&'-separated records of appid, appname, read and write. GetTail cuts out
 * the records part, and the loop reads recordcount records from it into a new list that replaces
 * reguserinfolist.
 */
using ZalteVex;
using FensaNia;
using System.Collections.Generic;
namespace CIRComm
{
    /// <summary>
    /// 获取用户权限信息
    /// </summary>
    /// 2015-09-11 16:16:38 
    public class Adapter8056 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8056.XYM = ERetCode.success;
                CommInfo.mRecvInfo8056.groupname = PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                CommInfo.mRecvInfo8056.desc = PubBase.base_GetValue(SocketComm.RecvBody, '|', 2);
                int myInt32;
                // A failed parse leaves myInt32 at 0, so a missing or non-numeric count gives an
                // empty list rather than an error.
                int.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 3), out myInt32);
                CommInfo.mRecvInfo8056.recordcount = myInt32;
                // Field 4 runs from after the third '|' to the end of the body, since records hold '|' too.
                string remoteMsg = GetTail(SocketComm.RecvBody, '|', 4);
                List<ReguserInfo> _t = new List<ReguserInfo>();
                // The loop is driven by the parsed count, not by how many records the text holds:
                // it asks base_GetValue for records 1 to recordcount.
                for (int i = 1; i <= CommInfo.mRecvInfo8056.recordcount; i++)
                {
                    string infoStr = PubBase.base_GetValue(remoteMsg, '&', i);
                    ReguserInfo reguserInfo = new ReguserInfo();
                    // int.TryParse writes 0 on failure, so appid becomes 0 rather than keeping an
                    // older value.
                    int.TryParse(PubBase.base_GetValue(infoStr, '|', 1), out myInt32);
                    reguserInfo.appid = myInt32;
                    reguserInfo.appname = PubBase.base_GetValue(infoStr, '|', 2);
                    reguserInfo.read = PubBase.base_GetValue(infoStr, '|', 3);
                    reguserInfo.write = PubBase.base_GetValue(infoStr, '|', 4);
                    _t.Add(reguserInfo);
                }
                // A fresh list is assigned, so code still holding the earlier list does not see it
                // change.
                CommInfo.mRecvInfo8056.reguserinfolist = _t;
                return;
            }
            CommInfo.mRecvInfo8056.XYM = ERetCode.failed;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.Append(CommInfo.mSendInfo8056.groupnames + "|");
            SocketComm.SetSendMsg(8056, sendMsg.ToString());
            base.SetRemotoSendInfo();
        }

        public Adapter8056(ILocalDeal localDeal)
            : base(localDeal)
        {
        }

        /// <summary>
        /// Returns the text from field fieldIndex to the end, later separators included. The loop
        /// finds fieldIndex - 1 separators, and the substring starts after the last one. For
        /// "g|d|2|1|a|r|w|&amp;" and 4 it returns "1|a|r|w|&amp;". For fieldIndex 1 or less the
        /// loop does not run and the whole text comes back. With too few separators, or with null
        /// or empty text, it returns an empty string.
        /// </summary>
        private static string GetTail(string text, char separator, int fieldIndex)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            int pos = -1;
            for (int n = 1; n < fieldIndex; n++)
            {
                // Searching from pos + 1 steps past the separator just found; the first pass
                // starts at index 0.
                pos = text.IndexOf(separator, pos + 1);
                if (pos < 0) return string.Empty;
            }
            return text.Substring(pos + 1);
        }
    }
}
