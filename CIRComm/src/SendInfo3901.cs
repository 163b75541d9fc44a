using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 分析3901
    /// </summary>
    public class SendInfo3901
    {
        /// <summary>
        /// This request has no JYM field.
        /// </summary>
        public int svrid;
        public int appid;
        public int flowid;
        public string jobname;
        public string uniqueid;
        /// <summary>
        /// Parameters are sent as one string.
        /// </summary>
        public string paralist;
        /// <summary>
        /// Resets every field to zero or blank, so reuse starts clean.
        /// </summary>
        public void clear()
        {
            svrid = 0;
            appid = 0;
            flowid = 0;
            jobname = string.Empty;
            uniqueid = string.Empty;
            paralist = string.Empty;
        }
    }

    /// <summary>
    /// 分析3901
    /// </summary>
    public class RecvInfo3901
    {
        /// <summary>
        /// This reply describes the program, parameters and agent for one job.
        /// </summary>
        public ERetCode XYM;//返回码
        public string retmsg;//返回信息
        /// <summary>
        /// 作业流编号
        /// </summary>
        public int flowid;
        /// <summary>
        /// 作业流名称
        /// </summary>
        public string flowname;
        /// <summary>
        /// 作业编号
        /// </summary>
        public int jobid;
        /// <summary>
        /// 作业名称
        /// </summary>
        public string jobname;
        /// <summary>
        /// 程序名称
        /// </summary>
        public string progname;
        /// <summary>
        /// 参数
        /// </summary>
        public string para;
        /// <summary>
        /// 实际参数
        /// </summary>
        public string exppara;
        /// <summary>
        /// 代理程序
        /// </summary>
        public string agent;

        /// <summary>
        /// Resets everything except XYM.
        /// </summary>
        public void clear()
        {
            retmsg = string.Empty;
            flowid = 0;
            flowname = string.Empty;
            jobid = 0;
            jobname = string.Empty;
            progname = string.Empty;
            para = string.Empty;
            exppara = string.Empty;
            agent = string.Empty;
        }
    }
}
