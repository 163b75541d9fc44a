/*
 * Request and reply for transaction 2710. The request names a server, project and flow with a flow
 * type and session ID; the reply returns a new flow name and ID.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class SendInfo2710
    {
        protected int JYM = 2710; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public string svrname; // 服务器名
        public string appname; // 工程名
        public string flowname; // 流程名
        public string uniqueid; // UUID
        public ETCCType flowtype;

        public void clear()
        {
            // Only the three names are reset; the IDs, uniqueid and flowtype keep their values.
            svrname = string.Empty;
            appname = string.Empty;
            flowname = string.Empty;
        }
    }

    public class RecvInfo2710
    {
        public ERetCode XYM;// 响应码
        public string retmsg; // 响应文本
        public string newflowname;
        public int newflowid;

        /// <summary>
        /// Empty, so newflowname and newflowid keep their values between calls.
        /// </summary>
        public void clear()
        {
        }
    }

}
