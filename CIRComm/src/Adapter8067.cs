/*
 * Reads six SMS and mail settings under code 8067 with an empty body. After the result is cleared,
 * a success copies the first six '|'-separated reply fields into CommInfo.mRecvInfo8067, and a
 * failure keeps RetMsg in retmsg.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 获取运行环境配置
    /// </summary>
    /// 2016-10-14 15:45:19 
    public class Adapter8067 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo8067.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8067.XYM = ERetCode.success;
                // The field order is sms_api_url, sms_api_type, sms_encode, mail_api_url,
                // mail_api_type, mail_encode. Adapter8068 sends the same six in the same order, so
                // reordering one side without the other would put values in the wrong members.
                CommInfo.mRecvInfo8067.sms_api_url = PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                CommInfo.mRecvInfo8067.sms_api_type = PubBase.base_GetValue(SocketComm.RecvBody, '|', 2);
                CommInfo.mRecvInfo8067.sms_encode = PubBase.base_GetValue(SocketComm.RecvBody, '|', 3);
                CommInfo.mRecvInfo8067.mail_api_url = PubBase.base_GetValue(SocketComm.RecvBody, '|', 4);
                CommInfo.mRecvInfo8067.mail_api_type = PubBase.base_GetValue(SocketComm.RecvBody, '|', 5);
                CommInfo.mRecvInfo8067.mail_encode = PubBase.base_GetValue(SocketComm.RecvBody, '|', 6);
                return;
            }
            CommInfo.mRecvInfo8067.XYM = ERetCode.failed;
            CommInfo.mRecvInfo8067.retmsg = SocketComm.RetMsg;
        }

        protected override void SetRemotoSendInfo()
        {
            SocketComm.SetSendMsg(8067, "");
            base.SetRemotoSendInfo();
        }

        public Adapter8067(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
