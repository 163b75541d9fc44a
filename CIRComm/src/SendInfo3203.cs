using FensaNia;
using ZalteVex;
namespace CIRComm
{
    /// <summary>
    /// Request 3203, which acts on one job using an int operation code.
    /// </summary>
    public class SendInfo3203
    {
        protected int JYM = 3203;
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
        /// 作业编号
        /// </summary>
        public int jobid;
        /// <summary>
        /// 作业名称
        /// </summary>
        public string jobname;
        /// <summary>
        /// 操作码
        /// </summary>
        public int flag;
        /// <summary>
        /// 模块名称
        /// </summary>
        public string modulname;

        /// <summary>
        /// Does nothing, so every field carries over between uses.
        /// </summary>
        public void clear()
        {
        }
    }
}
