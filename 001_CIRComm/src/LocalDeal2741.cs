namespace CIRComm
{
    /// <summary>
    /// 交易：工程检入交易，功能：检入所有上传的工程数据到开发环境中。
    /// </summary>
    public class LocalDeal2741 : ILocalDeal
    {
        /// <summary>
        /// 模拟容控一次完整的工作流程
        /// </summary>
        public void run()
        {
            // Nothing is stored; the check-in is always reported as successful.
            CommInfo.mRecvInfo2741.XYM = ERetCode.success;
            CommInfo.mRecvInfo2741.retmsg = "交易成功";
        }
    }
}
