/*
 * Requests the message type list under code 8063 with an empty body and rebuilds
 * CommInfo.mRecvInfo8063.MessageContainer from the reply. The reply starts with a record count,
 * followed by that many '&'-separated records. Each record holds msgid, type, range and level as
 * integers, then a description, then three default channel flags converted by
 * PubBase.base_GetSvrBoolean.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 获取消息类型清单
    /// </summary>
    /// 2016-09-29 13:23:05 
    public class Adapter8063 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Clearing first means a failed call or a zero count leaves an empty result.
            CommInfo.mRecvInfo8063.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8063.XYM = ERetCode.success;
                int myInt32 = 0;
                // If the count is missing, non-numeric or not positive, XYM stays success and the
                // method ends with no messages added.
                if (int.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out myInt32) && myInt32 > 0)
                {
                    // Everything after the first '|' is the records text; for example, "2|R1&R2&"
                    // gives "R1&R2&".
                    string remoteMsg = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < myInt32; i++)
                    {
                        string infoStr = PubBase.base_GetValue(remoteMsg, '&', i + 1);
                        CDataMessageSubscribe msg = new CDataMessageSubscribe();
                        CommInfo.mRecvInfo8063.MessageContainer.Add(msg);
                        // These use int.Parse, which throws on empty or non-numeric text. The
                        // casts accept any integer without checking it against the enum members.
                        msg.Msgid = (EMsgID)int.Parse(PubBase.base_GetValue(infoStr, '|', 1));
                        msg.Msgtype = (EMsgType)int.Parse(PubBase.base_GetValue(infoStr, '|', 2));
                        msg.Msgrange = (EMsgRange)int.Parse(PubBase.base_GetValue(infoStr, '|', 3));
                        msg.Msglevel = (EMsgLevel)int.Parse(PubBase.base_GetValue(infoStr, '|', 4));
                        msg.Msgdesc = PubBase.base_GetValue(infoStr, '|', 5);
                        msg.Default_weixin = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 6));
                        msg.Default_mobile = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 7));
                        msg.Default_email = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 8));
                    }
                    return;
                }
            }
            else
            {
                CommInfo.mRecvInfo8063.XYM = ERetCode.failed;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            SocketComm.SetSendMsg(8063, "");
            base.SetRemotoSendInfo();
        }

        public Adapter8063(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
