using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 开始容器
    /// </summary>
    public class RecvInfo3101
    {
        /// <summary>
        /// Result code for the request.
        /// </summary>
        public ERetCode XYM;

        /// <summary>
        /// 容器状态机
        /// </summary>
        public EFlowState flowstate;

        /// <summary>
        /// 视口数量
        /// </summary>
        public int flowcount;

        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;

        /// <summary>
        /// Resets the count and message only; XYM and flowstate keep their previous values.
        /// </summary>
        public void clear()
        {
            flowcount = 0;
            retmsg = string.Empty;
        }
    }
}
