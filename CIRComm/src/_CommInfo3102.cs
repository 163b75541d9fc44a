/*
 * Request and reply for transaction 3102, a single flow stop. The request carries server, project
 * and flow IDs with a numeric stop type; the reply adds a flow state and a numeric result to the
 * code and message.
 */
using ZalteVex;
using FensaNia;

namespace CIRComm
{
    public class SendInfo3102
    {
        protected int JYM = 3102; //交易码
        
        public int svrid;
        public int appid;
        public int flowid;
        public int stoptype;
        
        /// <summary>
        /// Leaves every request field unchanged.
        /// </summary>
        public void clear()
        {
        }
    }

    public class RecvInfo3102
    {
        public ERetCode XYM; // 响应码
        public string retmsg; // 响应文本

        public EFlowState flowstate;
        public int result;

        /// <summary>
        /// Empty, so flowstate and result keep the values from the last reply.
        /// </summary>
        public void clear()
        {
        }
    }
}
