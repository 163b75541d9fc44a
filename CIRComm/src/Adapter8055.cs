/*
 * Asks code 8055 with the body "0|". When RetCode is 0, it copies the first four '|'-separated
 * fields of the reply, in order, into name, xm, admin_pri and groupnames on
 * CommInfo.mRecvInfo8055.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 获取当前登录用户信息
    /// </summary>
    /// 2015-11-10 14:18:32 
    public class Adapter8055 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8055.XYM = ERetCode.success;
                // Values are stored untrimmed and nothing is cleared first, so after a failure
                // these four keep the previous call's values and only XYM changes.
                CommInfo.mRecvInfo8055.name = PubBase.base_GetValue(SocketComm.RecvBody, '|', 1);
                CommInfo.mRecvInfo8055.xm = PubBase.base_GetValue(SocketComm.RecvBody, '|', 2);
                CommInfo.mRecvInfo8055.admin_pri = PubBase.base_GetValue(SocketComm.RecvBody, '|', 3);
                CommInfo.mRecvInfo8055.groupnames = PubBase.base_GetValue(SocketComm.RecvBody, '|', 4);
                return;
            }
            CommInfo.mRecvInfo8055.XYM = ERetCode.failed;
        }

        protected override void SetRemotoSendInfo()
        {
            System.Text.StringBuilder sendMsg = new System.Text.StringBuilder();
            sendMsg.Append("0|");
            SocketComm.SetSendMsg(8055, sendMsg.ToString());
            base.SetRemotoSendInfo();
        }

        public Adapter8055(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
