/*
 * Answers the 8041 login locally with success and an empty cdkey; no credentials are checked.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：登录认证交易，功能：用以控制器身份及权限的认证
    /// </summary>
    public class LocalDeal8041 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8041.XYM = ERetCode.success;
            CommInfo.mRecvInfo8041.cdkey = "";
        }
    }
}
