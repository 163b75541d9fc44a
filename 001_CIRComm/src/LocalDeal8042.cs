namespace CIRComm
{
    /// <summary>
    /// 交易：当前环境配置获取交易，功能：获取当前环境的配置参数.
    /// </summary>
    public class LocalDeal8042 : ILocalDeal
    {
        public void run()
        {
            // Always succeeds and returns no configuration.
            CommInfo.mRecvInfo8042.XYM = ERetCode.success;
            CommInfo.mRecvInfo8042.retmsg = "";
        }
    }
}
