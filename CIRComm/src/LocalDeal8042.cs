/*
 * Returns failed with a fixed message for every 8042 request; nothing in the request is read.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：当前环境配置获取交易，功能：获取当前环境的配置参数.
    /// </summary>
    public class LocalDeal8042 : ILocalDeal
    {
        public void run()
        {
            // 本地登录没有服务端可注册，注册码一律不受理
            CommInfo.mRecvInfo8042.XYM = ERetCode.failed;
            CommInfo.mRecvInfo8042.retmsg = "本地登录不能注册";
        }
    }
}
