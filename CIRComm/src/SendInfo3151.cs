using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Request 3151, which acts on a flow; issure forces it.
    /// </summary>
    public class SendInfo3151
    {
        protected int JYM = 3151;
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
        /// 强制标志
        /// </summary>
        public bool issure;
        public int parallel = 5;
        /// <summary>
        /// Returns parallel to 5 and issure to false, and keeps the ids.
        /// </summary>
        public void clear()
        {
            parallel = 5;
            issure = false;
        }
    }
}
