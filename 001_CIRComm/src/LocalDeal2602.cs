using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 重启容器
    /// </summary>
    public class LocalDeal2602 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 本地运行
        /// </summary>
        public void run()
        {
            // This handler only sets the result code and changes no flow state.
            CommInfo.mRecvInfo2602.XYM = ERetCode.success;
        }

        #endregion
    }
}
