/*
 * Asks code 8052 with the fixed body "0|". On success it stores the entire reply body, unparsed,
 * in CommInfo.mRecvInfo8052.userInfoXML.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 获取用户信息
    /// </summary>
    /// 2015-09-01 14:41:08 
    public class Adapter8052 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // retmsg is copied before the RetCode test, so it is filled on success as well as on
            // failure. On failure, userInfoXML keeps its earlier value.
            CommInfo.mRecvInfo8052.retmsg = SocketComm.RetMsg;
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8052.XYM = ERetCode.success;
                CommInfo.mRecvInfo8052.userInfoXML = SocketComm.RecvBody;
                return;
            }
            CommInfo.mRecvInfo8052.XYM = ERetCode.failed;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.Append("0|");         //群组ID
            SocketComm.SetSendMsg(8052, sendMsg.ToString());
            base.SetRemotoSendInfo();
        }

        public Adapter8052(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
