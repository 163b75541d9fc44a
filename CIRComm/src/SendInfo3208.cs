using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// Request 3208, which sets whether a job is enabled.
    /// </summary>
    public class SendInfo3208
    {
        protected int JYM = 3208;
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
        /// Holds the enable state to apply to the named job.
        /// </summary>
        public EJobEnable enable;

        /// <summary>
        /// 模块名称
        /// </summary>
        public string modulname;

        /// <summary>
        /// Does nothing, so enable keeps its last value.
        /// </summary>
        public void clear()
        {
        }
    }
}
