/*
 * Accepts every 8043 request locally with success and an empty message, and changes nothing.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：当前环境配置变更交易，功能：变更当前环境的配置参数.
    /// </summary>
    public class LocalDeal8043 : ILocalDeal
    {
        public void run()
        {
            CommInfo.mRecvInfo8043.XYM = ERetCode.success;
            CommInfo.mRecvInfo8043.retmsg = "";
        }
    }
}
