/*
 * Request and reply for transaction 2723, which carries a module name and a module description
 * within a flow; the reply has only a code and a message.
 */
using FensaNia;

namespace CIRComm
{
    public class SendInfo2723
    {
        protected int JYM = 2723; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public int flowid;	// 流程编号	9(10)
        public string svrname; // 服务器名
        public string appname; // 工程名
        public string flowname; // 流程名
        public string modulname; // 模块名
        public string moduldesc; // 模块描述
        public string uniqueid; // UUID
        public void clear()
        {
            // The five text fields are reset; the IDs and uniqueid are kept.
            svrname = string.Empty;
            appname = string.Empty;
            flowname = string.Empty;
            modulname = string.Empty;
            moduldesc = string.Empty;
        }
    }

    public class RecvInfo2723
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
