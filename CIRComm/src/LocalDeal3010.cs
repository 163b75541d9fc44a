/*
 * Replies success with 成功 without reading mSendInfo3010 or touching the model; the reply carries
 * nothing else.
 */
using ZalteVex;
using System.Net.Sockets;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// 获取工程通道信息
    /// </summary>
    public class LocalDeal3010 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 本地运行
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3010.XYM = ERetCode.success;
            CommInfo.mRecvInfo3010.retmsg = "成功";
        }

        #endregion
    }
}
