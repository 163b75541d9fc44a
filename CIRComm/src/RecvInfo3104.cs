using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Reply to 3104; it has the same shape as the 3103 reply.
    /// </summary>
    public class RecvInfo3104
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public ERetCode XYM;
        /// <summary>
        /// 返回信息
        /// </summary>
        public string retmsg;
        /// <summary>
        /// 作业流状态
        /// </summary>
        public EFlowState flowstate;

        public void clear()
        {
        }
    }
}
