/*
 * The open request always fails in local login mode, with a fixed message.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal8045 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8045.XYM = ERetCode.failed;
            CommInfo.mRecvInfo8045.retmsg = "本地登录不能开通";
        }
    }
}
