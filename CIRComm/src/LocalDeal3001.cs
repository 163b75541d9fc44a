/*
 * Replies success with 成功 without reading mSendInfo3001 or touching the model; the reply carries
 * nothing else.
 */
using ZalteVex;
using System.Net.Sockets;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// 获取服务器配置
    /// </summary>
    public class LocalDeal3001 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 本地运行
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3001.XYM = ERetCode.success;
            CommInfo.mRecvInfo3001.retmsg = "成功";
        }

        #endregion
    }
}
