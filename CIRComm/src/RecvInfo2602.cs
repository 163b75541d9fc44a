using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Reply to 2602; flowinfo carries the flow details as one string.
    /// </summary>
    public class RecvInfo2602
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
        /// 作业流信息
        /// </summary>
        public string flowinfo;
        /// <summary>
        /// Empty, so retmsg and flowinfo keep their previous reply's values.
        /// </summary>
        public void clear()
        {
        }
    }
}
