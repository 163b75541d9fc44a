using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Reply to 3103; flowstate holds the flow's state after the operation.
    /// </summary>
    public class RecvInfo3103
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
