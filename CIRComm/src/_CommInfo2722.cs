/*
 * Request and reply for transaction 2722, which carries an old and a new module name within a
 * flow; the reply has only a code and a message.
 */
using FensaNia;

namespace CIRComm
{
    public class SendInfo2722
    {
        protected int JYM = 2722; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public int flowid;	// 流程编号	9(10)
        public string svrname; // 服务器名
        public string appname; // 工程名
        public string flowname; // 流程名
        public string newmodulname; // 新模块名
        public string oldmodulname; // 旧模块名
        public string uniqueid; // UUID
        public void clear()
        {
            // All five names are reset; the IDs and uniqueid keep their values.
            svrname = string.Empty;
            appname = string.Empty;
            flowname = string.Empty;
            newmodulname = string.Empty;
            oldmodulname = string.Empty;
        }
    }

    public class RecvInfo2722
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
