/*
 * Request and reply for transaction 1122. The request identifies a job by server, project, flow
 * and job names and IDs, plus data environment and business date; the reply carries a code, a
 * message and file text.
 */
using FensaNia;

namespace CIRComm
{
    public class SendInfo1122
    {
        protected int JYM = 1122; // 交易码
        public string svrname;
        public int svrid;
        public string appname;	// 工程名称	X(90)
        public int appid;// 工程ID
        public string flowname;	// 流程名称	X(90)
        public int flowid; // 流程ID
        public string jobname;	// 组件名称	X(90)
        public int jobid; // 组件ID
        public EDataEnvFlag dataflag;		// 应用		X
        public string bizdate; // 业务环境日期

        /// <summary>
        /// Leaves all request fields unchanged.
        /// </summary>
        public void clear()
        {}
    }
    
    public class RecvInfo1122
    {
        public ERetCode XYM;
        public string retmsg;
        public string filemsg;
        
        public void clear()
        {
            // Resets both texts to empty but keeps XYM.
            retmsg = string.Empty;
            filemsg = string.Empty;
        }
    }
}
