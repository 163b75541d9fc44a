/*
 * Replies success to every 8061 request; no configuration is applied.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：生效容控当前环境配置参数交易，功能：生效容控当前环境配置参数.
    /// </summary>
    public class LocalDeal8061 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8061.XYM = ERetCode.success;
        }
    }
}
