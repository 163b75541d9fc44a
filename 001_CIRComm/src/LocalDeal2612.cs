using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 2612本地处理
    /// </summary>
    public class LocalDeal2612 :ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// Answered locally as a successful publish, with the update flag set to true.
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo2612.XYM = ERetCode.success;
            CommInfo.mRecvInfo2612.retmsg = "发布成功！";
            CommInfo.mRecvInfo2612.update = true;
        }

        #endregion
    }
}
