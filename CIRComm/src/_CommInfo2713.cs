/*
 * Request and reply for transaction 2713, carrying a flow's attributes. These include description,
 * start module, maximum concurrent jobs, log days, CTL batch, subflow flag, privilege, user groups
 * and owners. The reply has only a code and a message.
 */
using FensaNia;

namespace CIRComm
{
    public class SendInfo2713
    {
        protected int JYM = 2713; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public int flowid;	// 流程编号	9(10)
        public string svrname; // 服务器名
        public string appname; // 工程名
        public string flowname; // 流程名
        public string flowdesc; // 流程描述
        public string startmodulname;	// 启动模块	X(152)
        public int maxjob;	// 并发数	9(10)
        public int logsavedays;// 日志保存时间
        public string CtlBatch;	// CTL批名	X(1000)
        public int issubflow;  // 是否供子流程调用
        public string privilege; // 权限字
        public string usergroups;
        public string owners;
        public string uniqueid; // uuid

        public void clear()
        {
            // Only the six text fields are reset; the numbers, privilege, usergroups, owners and
            // uniqueid keep their values.
            svrname = string.Empty;
            appname = string.Empty;
            flowname = string.Empty;
            flowdesc = string.Empty;
            startmodulname = string.Empty;
            CtlBatch = string.Empty;
        }
    }

    public class RecvInfo2713
    {
        public ERetCode XYM;// 响应码
        public string retmsg; // 响应文本

        /// <summary>
        /// Empty, so the code and message stay from the previous use.
        /// </summary>
        public void clear()
        {
        }
    }

}
