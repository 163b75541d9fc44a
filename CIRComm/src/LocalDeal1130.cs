/*
 * Answers the 1130 request locally by reporting success with an empty data list, so no ID pairs
 * are ever returned.
 */
namespace CIRComm
{

    /// <summary>
    /// 交易：作业信息获取交易，功能：获取指定控制器下所有流程容器及作业的内部ID与外部ID对应关系重置信息
    /// </summary>
    public class LocalDeal1130 : ILocalDeal
    {
        /// <summary>
        /// 模拟容控一次完整的工作流程
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo1130.XYM = ERetCode.success;
            CommInfo.mRecvInfo1130.data.Clear();
        }
    }
}
