using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Request 3206, with the same fields as 3205.
    /// </summary>
    public class SendInfo3206
    {
        protected int JYM = 3206;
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
        /// 参数方案
        /// </summary>
        public string flag;
        /// <summary>
        /// 模块名称
        /// </summary>
        public string modulname;

        /// <summary>
        /// Blanks only the strings; the numeric ids svrid, appid, flowid and jobid are kept.
        /// </summary>
        public void clear()
        {
            jobname = string.Empty;
            flag = string.Empty;
            modulname = string.Empty;

        }
    }
}
