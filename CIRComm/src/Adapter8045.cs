/*
 * Sends an empty body under code 8045 and records only the outcome. The result is cleared right
 * after the base receive step. It is then marked success, or marked failed with SocketComm.RetMsg
 * kept in retmsg; the reply body is never read.
 */
using ZalteVex;
using FensaNia;
namespace CIRComm
{
    /// <summary>
    /// 获取工程组成员信息
    /// </summary>
    /// 2016-05-13 15:42:41 
    public class Adapter8045 : AdapterBase
    {
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            // Clearing before the RetCode test resets the result on both paths.
            CommInfo.mRecvInfo8045.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo8045.XYM = ERetCode.success;
                return;
            }
            CommInfo.mRecvInfo8045.retmsg = SocketComm.RetMsg;
            CommInfo.mRecvInfo8045.XYM = ERetCode.failed;
        }

        protected override void SetRemotoSendInfo()
        {
            SocketComm.SetSendMsg(8045, "");
            base.SetRemotoSendInfo();
        }

        public Adapter8045(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
