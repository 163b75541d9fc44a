using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 停止容器
    /// </summary>
    public class RecvInfo3230
    {
        /// <summary>
        /// An int here, unlike the ERetCode used by most replies.
        /// </summary>
        public int XYM;

        /// <summary>
        /// 返回容器信息
        /// </summary>
        public string flowstate;

        public void clear()
        {

        }
    }
}
