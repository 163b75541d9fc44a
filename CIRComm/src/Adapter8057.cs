/*
 * Sends the username and password from CommInfo.mSendInfo8057 as two '|'-terminated fields under
 * code 8057. Only CommInfo.mRecvInfo8057.XYM is set from RetCode; nothing from the reply body or
 * RetMsg is kept.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 修改用户登录密码
    /// </summary>
    /// 2015-09-14 14:49:07 
    public class Adapter8057 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Any nonzero RetCode counts as failure.
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8057.XYM = ERetCode.success;
                return;
            }
            CommInfo.mRecvInfo8057.XYM = ERetCode.failed;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.Append(CommInfo.mSendInfo8057.username + "|");
            sendMsg.Append(CommInfo.mSendInfo8057.password + "|");
            SocketComm.SetSendMsg(8057, sendMsg.ToString());
            base.SetRemotoSendInfo();
        }

        public Adapter8057(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
