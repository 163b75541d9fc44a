/*
 * Request and reply for transaction 2724, which carries a module name and its XML text within a
 * flow; the reply has only a code and a message.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo2724
    {
        protected int JYM = 2724; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public int flowid;	// 流程编号	9(10)
        public string svrname; // 服务器名
        public string appname; // 工程名
        public string flowname; // 流程名
        public string modulname; // 模块名
        public string uniqueid; // UUID
        public string xmlinfo; // XML信息
        public void clear()
        {
            // The names and the XML text are reset; the IDs and uniqueid keep their values.
            svrname = string.Empty;
            appname = string.Empty;
            flowname = string.Empty;
            modulname = string.Empty;
            xmlinfo = string.Empty;
        }
    }

    public class RecvInfo2724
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
