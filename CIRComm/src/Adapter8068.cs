/*
 * Saves the six SMS and mail settings from CommInfo.mSendInfo8068 under code 8068 and reports the
 * outcome in CommInfo.mRecvInfo8068, keeping RetMsg on failure.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 保存运行环境配置
    /// </summary>
    /// 2016-10-14 15:45:57 
    public class Adapter8068 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo8068.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8068.XYM = ERetCode.success;
                return;
            }
            CommInfo.mRecvInfo8068.XYM = ERetCode.failed;
            CommInfo.mRecvInfo8068.retmsg = SocketComm.RetMsg;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            // Each value is written through "{0}|", and a null value formats as an empty string.
            // The body therefore always has six '|'-terminated fields, for example "u|t|e|m|t|e|".
            sendMsg.AppendFormat("{0}|", CommInfo.mSendInfo8068.sms_api_url);
            sendMsg.AppendFormat("{0}|", CommInfo.mSendInfo8068.sms_api_type);
            sendMsg.AppendFormat("{0}|", CommInfo.mSendInfo8068.sms_encode);
            sendMsg.AppendFormat("{0}|", CommInfo.mSendInfo8068.mail_api_url);
            sendMsg.AppendFormat("{0}|", CommInfo.mSendInfo8068.mail_api_type);
            sendMsg.AppendFormat("{0}|", CommInfo.mSendInfo8068.mail_encode);
            
            SocketComm.SetSendMsg(8068, sendMsg.ToString());
            base.SetRemotoSendInfo();
        }

        public Adapter8068(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
