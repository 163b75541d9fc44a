/*
 * Request and reply for transaction 2712, which carries an old and a new flow name alongside the
 * server, project and flow IDs; the reply has only a code and a message.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class SendInfo2712
    {
        protected int JYM = 2712; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public int flowid;	// 流程编号	9(10)
        public string svrname; // 服务器名
        public string appname; // 工程名
        public string newflowname; // 新流程名
        public string oldflowname; // 旧流程名
        public string uniqueid; // UUID
        public void clear()
        {
            // All four names are reset; the IDs and uniqueid are kept.
            svrname = string.Empty;
            appname = string.Empty;
            newflowname = string.Empty;
            oldflowname = string.Empty;
        }
    }

    public class RecvInfo2712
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
