using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Request 3104, which names a flow by server, app and flow number.
    /// </summary>
    public class SendInfo3104
    {
        protected int JYM = 3104;
        /// <summary>
        /// 调度服务器编号
        /// </summary>
        public int svrid;
        /// <summary>
        /// 应用编号
        /// </summary>
        public int appid;
        /// <summary>
        /// 作业流编号
        /// </summary>
        public int flowid;

        /// <summary>
        /// Does nothing, so the ids carry over to the next use.
        /// </summary>
        public void clear()
        {
        }
    }
}
