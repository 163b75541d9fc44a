/*
 * Replies success with 成功 without reading mSendInfo3011 or touching the model; the reply carries
 * nothing else.
 */
using ZalteVex;
using System.Net.Sockets;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// 获取通道
    /// </summary>
    public class LocalDeal3011 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 本地运行
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3011.XYM = ERetCode.success;
            CommInfo.mRecvInfo3011.retmsg = "成功";
        }

        #endregion
    }
}
