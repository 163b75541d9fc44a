/*
 * Request and reply for transaction 2730, which sends a list of CData_Para with a separate count
 * for a flow; the reply has only a code and a message.
 */
using ZalteVex;
using FensaNia;
using System.Collections.Generic;

namespace CIRComm
{
    public class SendInfo2730
    {
        protected int JYM = 2730; // 交易码

        public int svrid; // 服务器编号
        public int appid; // 工程编号
        public int flowid;	// 流程编号	9(10)
        public string svrname; // 服务器名
        public string appname; // 工程名
        public string flowname; // 流程名
        public string uniqueid; // UUID
        /// <summary>
        /// A field of its own, separate from paralist.Count.
        /// </summary>
        public int count; //个数
        public List<CData_Para> paralist;

        public void clear()
        {
            // count and paralist are left as they are; only the names are reset.
            svrname = string.Empty;
            appname = string.Empty;
            flowname = string.Empty;
        }
    }

    public class RecvInfo2730
    {
        public ERetCode XYM;// 响应码
        public string retmsg; // 响应文本

        public void clear()
        {
        }
    }

}
