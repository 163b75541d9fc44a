namespace CIRComm
{
    /// <summary>
    /// 交易：指定作业运行信息查询交易，功能：获取该作业运行相关的信息。
    /// </summary>
    public class LocalDeal3210 : ILocalDeal
    {
        public void run()
        {
            // Success is reported with a message that no job information is provided.
            CommInfo.mRecvInfo3210.retmsg = "该版本暂未提供指定作业运行信息查询";
            CommInfo.mRecvInfo3210.XYM = ERetCode.success;
        }
    }
}
