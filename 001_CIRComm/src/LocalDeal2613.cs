using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 2613本地处理
    /// </summary>
    public class LocalDeal2613 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// Answered locally by setting success only; other fields keep their values.
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo2613.XYM = ERetCode.success;
        }

        #endregion
    }
}
