/*
 * Reads one user's message definitions under code 8064, sending CommInfo.mSendInfo8064.username
 * plus '|', and rebuilds CommInfo.mRecvInfo8064.MessageContainer. The reply has the layout
 * Adapter8063 reads: a count, then '&'-separated records. Each record here has twelve fields: the
 * first five as in 8063, then a subscribe flag, three user-defined channel flags and three default
 * channel flags.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 获取个人消息定义
    /// </summary>
    /// 2016-09-30 17:44:06 
    public class Adapter8064 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // The container is cleared before the RetCode test, so every path starts from an empty
            // one.
            CommInfo.mRecvInfo8064.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8064.XYM = ERetCode.success;
                int myInt32 = 0;
                // A missing, non-numeric or non-positive count leaves XYM at success with nothing
                // added.
                if (int.TryParse(PubBase.base_GetValue(SocketComm.RecvBody, '|', 1), out myInt32) && myInt32 > 0)
                {
                    string remoteMsg = SocketComm.RecvBody.Substring(PubBase.base_GetCharPos(SocketComm.RecvBody, '|', 1) + 1);
                    for (int i = 0; i < myInt32; i++)
                    {
                        string infoStr = PubBase.base_GetValue(remoteMsg, '&', i + 1);
                        CDataMessageSubscribe msg = new CDataMessageSubscribe();
                        CommInfo.mRecvInfo8064.MessageContainer.Add(msg);
                        // int.Parse throws on a bad numeric field, which ends the method while the
                        // messages added on earlier passes stay in the container.
                        msg.Msgid = (EMsgID)int.Parse(PubBase.base_GetValue(infoStr, '|', 1));
                        msg.Msgtype = (EMsgType)int.Parse(PubBase.base_GetValue(infoStr, '|', 2));
                        msg.Msgrange = (EMsgRange)int.Parse(PubBase.base_GetValue(infoStr, '|', 3));
                        msg.Msglevel = (EMsgLevel)int.Parse(PubBase.base_GetValue(infoStr, '|', 4));
                        msg.Msgdesc = PubBase.base_GetValue(infoStr, '|', 5);
                        msg.Issubscribe = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 6));
                        // Fields 7 to 9 are read only when the subscribe flag is ECtlBool.False;
                        // otherwise the Define_ values stay as the new CDataMessageSubscribe set
                        // them. Fields 10 to 12 are read by fixed position either way.
                        if (msg.Issubscribe == ECtlBool.False)
                        {
                            msg.Define_weixin = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 7));
                            msg.Define_mobile = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 8));
                            msg.Define_email = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 9));
                        }
                        msg.Default_weixin = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 10));
                        msg.Default_mobile = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 11));
                        msg.Default_email = PubBase.base_GetSvrBoolean(PubBase.base_GetValue(infoStr, '|', 12));
                    }
                    return;
                }
            }
            else
            {
                CommInfo.mRecvInfo8064.XYM = ERetCode.failed;
            }
        }

        protected override void SetRemotoSendInfo()
        {
            SocketComm.SetSendMsg(8064, CommInfo.mSendInfo8064.username + "|");
            base.SetRemotoSendInfo();
        }

        public Adapter8064(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
