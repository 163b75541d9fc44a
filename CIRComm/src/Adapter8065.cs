/*
 * Saves a user's message definitions under code 8065 and reports the outcome in
 * CommInfo.mRecvInfo8065, keeping RetMsg on failure. The body is the username, then a count, then
 * one record per message whose Issubscribe is ECtlBool.False. Each record holds the message id and
 * the three Define_ flags as integers and ends in "|&". These are the same messages for which
 * Adapter8064 reads the user-defined flags.
 */
using ZalteVex;
using FensaNia;
using System.Text;
namespace CIRComm
{
    /// <summary>
    /// 设置个人消息定义
    /// </summary>
    /// 2016-10-13 09:27:44 
    public class Adapter8065 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo8065.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8065.XYM = ERetCode.success;
                return;
            }
            CommInfo.mRecvInfo8065.XYM = ERetCode.failed;
            CommInfo.mRecvInfo8065.retmsg = SocketComm.RetMsg;
        }

        protected override void SetRemotoSendInfo()
        {
            StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.AppendFormat("{0}|", CommInfo.mSendInfo8065.username);
            int count = 0;
            StringBuilder MessageSubscribeStr = new StringBuilder();
            // A null container or an empty list skips the loop and leaves count at 0.
            if (CommInfo.mSendInfo8065.MessageContainer != null &&
                CommInfo.mSendInfo8065.MessageContainer.List.Count > 0)
            {
                foreach (CDataMessageSubscribe msg in CommInfo.mSendInfo8065.MessageContainer.List)
                {
                    if (msg.Issubscribe == ECtlBool.False)
                    {
                        count += 1;
                        MessageSubscribeStr.AppendFormat("{0}|", (int)msg.Msgid);
                        MessageSubscribeStr.AppendFormat("{0}|", (int)msg.Define_weixin);
                        MessageSubscribeStr.AppendFormat("{0}|", (int)msg.Define_mobile);
                        MessageSubscribeStr.AppendFormat("{0}|&", (int)msg.Define_email);
                    }
                }
            }
            // The count is written only after the loop because it depends on how many messages
            // passed the filter. For example, with two such messages the body is "u|2|" followed
            // by the two records.
            if (count > 0)
            {
                sendMsg.AppendFormat("{0}|", count);
                sendMsg.Append(MessageSubscribeStr);
            }
            else
            {
                // With no qualifying message, the fixed text "1|433|1|0|0|" follows the username
                // in place of a computed count and records.
                sendMsg.AppendFormat("1|433|1|0|0|", count);
            }
            string sendLN = sendMsg.ToString();
            SocketComm.SetSendMsg(8065, sendLN);
            base.SetRemotoSendInfo();
        }

        public Adapter8065(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
