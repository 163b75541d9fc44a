using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Request 3103, which acts on a flow according to opflag.
    /// </summary>
    public class SendInfo3103
    {
        protected int JYM = 3103;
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
        /// 操作标志
        /// </summary>
        public int opflag;
        /// <summary>
        /// Does nothing, so every field, opflag included, carries over between uses.
        /// </summary>
        public void clear()
        {
        }
    }
}
