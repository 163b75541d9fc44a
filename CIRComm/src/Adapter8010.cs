/*
 * Requests the service information list under message code 8010 and turns the reply into
 * CommInfo.mRecvInfo8010. SetRemotoSendInfo puts the fixed body "0|" on SocketComm and then calls
 * the base send step. GetRemotoRecvInfo first calls the base receive step and then reads
 * SocketComm.RetCode, RecvBody and RetMsg. On success, the part of the body after its fourth '|'
 * is split into '&'-separated records of 24 '|'-separated fields, and each non-blank record
 * becomes one RecvInfo8010.C8010 in InfoList. On failure, only XYM and retmsg are set.
 */
using ZalteVex;
using FensaNia;
using System;
namespace CIRComm
{
    /// <summary>
    /// 获取服务信息列表
    /// </summary>
    /// 2015-08-29 15:16:30 
    public class Adapter8010 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // A RetCode of 0 is the only success case. Any other value falls through to the two
            // failure assignments at the end, because the success branch always returns before
            // them.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8010.XYM = ERetCode.success;
                // The first four '|'-separated header fields are dropped: base_GetCharPos gives
                // the position of the fourth '|', and +1 starts the substring just after it. For a
                // body "a|b|c|d|R1&R2&" the records text is "R1&R2&".
                string remoteMsg = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 4) + 1);
                // The previous list is emptied rather than kept, so a reply with no records leaves
                // InfoList empty instead of holding the last result.
                if (CommInfo.mRecvInfo8010.InfoList != null)
                {
                    CommInfo.mRecvInfo8010.InfoList.Clear();
                }
                // One scratch variable serves every int.TryParse below. Each assignment sits
                // inside its own success test, so a field whose text fails to parse keeps the
                // value the new C8010 started with.
                int myInt32;
                // Split keeps empty pieces, so a trailing '&' yields a final empty string; the
                // Trim test below skips it and any whitespace-only piece.
                foreach (string infoStr in remoteMsg.Split('&'))
                {
                    if (!string.IsNullOrEmpty(infoStr.Trim()))
                    {
                        RecvInfo8010.C8010 _t = new RecvInfo8010.C8010();
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 1), out myInt32))
                        {
                            _t.id = myInt32;
                        }
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 2), out myInt32))
                        {
                            _t.svrid = myInt32;
                        }
                        // Text fields are trimmed here, while the integer fields go untrimmed to
                        // int.TryParse, which accepts leading and trailing whitespace by default.
                        _t.type = PubBase.base_GetValue(infoStr, '|', 3).Trim();
                        _t.name = PubBase.base_GetValue(infoStr, '|', 4).Trim();
                        _t.nodemem = PubBase.base_GetValue(infoStr, '|', 5).Trim();
                        _t.ip = PubBase.base_GetValue(infoStr, '|', 6).Trim();
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 7), out myInt32))
                        {
                            _t.port = myInt32;
                        }
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 8), out myInt32))
                        {
                            _t.runmaxnum = myInt32;
                        }
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 9), out myInt32))
                        {
                            _t.plugmaxnum = myInt32;
                        }
                        _t.errdelay = PubBase.base_GetValue(infoStr, '|', 10).Trim();
                        _t.msgcommlog = PubBase.base_GetValue(infoStr, '|', 11).Trim();
                        _t.msgscancel = PubBase.base_GetValue(infoStr, '|', 12).Trim();
                        _t.logsavedays = PubBase.base_GetValue(infoStr, '|', 13).Trim();
                        _t.vjobflag = PubBase.base_GetValue(infoStr, '|', 14).Trim();
                        _t.vjobrtime = PubBase.base_GetValue(infoStr, '|', 15).Trim();
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 16), out myInt32))
                        {
                            _t.lastnode = myInt32;
                        }
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 17), out myInt32))
                        {
                            _t.nextnode = myInt32;
                        }
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 18), out myInt32))
                        {
                            // The number is cast straight to ECtlNodeState, and C# does not check
                            // that it matches a declared member, so an unknown code is stored as
                            // it is.
                            _t.state = (ECtlNodeState)myInt32;
                        }
                        if (int.TryParse(PubBase.base_GetValue(infoStr, '|', 19), out myInt32))
                        {
                            _t.currrunnum = myInt32;
                        }
                        _t.maxvirresval = PubBase.base_GetValue(infoStr, '|', 20).Trim();
                        _t.currvirresval = PubBase.base_GetValue(infoStr, '|', 21).Trim();
                        // These two fields use float.Parse instead of TryParse. float.Parse throws
                        // on empty or non-numeric text and reads the decimal separator by the
                        // current culture, so such a record ends parsing with an exception instead
                        // of keeping a default.
                        _t.cpu_user = float.Parse(PubBase.base_GetValue(infoStr, '|', 22).Trim());
                        _t.diskused = float.Parse(PubBase.base_GetValue(infoStr, '|', 23).Trim());
                        _t.statedesc = PubBase.base_GetValue(infoStr, '|', 24).Trim();
                        // Records are appended in the order they appear in the reply.
                        CommInfo.mRecvInfo8010.InfoList.Add(_t);
                    }
                }
                return;
            }
            CommInfo.mRecvInfo8010.XYM = ERetCode.failed;
            CommInfo.mRecvInfo8010.retmsg = SocketComm.RetMsg;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.Append("0|");          //groupid
            SocketComm.SetSendMsg(8010, sendMsg.ToString());
            // SetSendMsg is called before the base send step, the same order every adapter in this
            // group keeps.
            base.SetRemotoSendInfo();
        }

        public Adapter8010(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
