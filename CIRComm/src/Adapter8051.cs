/*
 * Sends the XML text in CommInfo.mSendInfo8051.userInfoXML as the whole body of code 8051, with no
 * trailing '|'. The outcome goes to CommInfo.mRecvInfo8051.XYM, and a failure does not copy RetMsg
 * into the result.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 修改用户信息
    /// </summary>
    /// 2015-09-01 10:40:31 
    public class Adapter8051 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8051.XYM = ERetCode.success;
                return;
            }
            CommInfo.mRecvInfo8051.XYM = ERetCode.failed;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.Append(CommInfo.mSendInfo8051.userInfoXML);
            SocketComm.SetSendMsg(8051, sendMsg.ToString());
            base.SetRemotoSendInfo();
        }

        public Adapter8051(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
