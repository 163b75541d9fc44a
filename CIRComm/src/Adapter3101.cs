/*
 * Sends a request with message code 3101 carrying a flow's ids, a run mode, a rate and a parameter
 * string, and on success records the flow as running. The reply body is not read; only the return
 * code and message decide the outcome.
 */
using System.Linq;
using System.Text;

using ZalteVex;



namespace CIRComm
{
    /// <summary>
    /// 获取任务运行的当前状态
    /// </summary>
    public class Adapter3101:AdapterBase
    {
        /// <summary>
        /// The reply object is cleared before it is filled. On success flowstate is always set to
        /// running, and nothing is read from the reply body.
        /// </summary>
        protected override void GetRemotoRecvInfo()
        {
            base.GetRemotoRecvInfo();
            CommInfo.mRecvInfo3101.clear();
            if (SocketComm.RetCode == 0)
            {
                CommInfo.mRecvInfo3101.XYM = ERetCode.success;
                CommInfo.mRecvInfo3101.retmsg = SocketComm.RetMsg;
                CommInfo.mRecvInfo3101.flowstate = ZalteVex.EFlowState.fstRunning;
            }
            else
            {
                CommInfo.mRecvInfo3101.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3101.retmsg = SocketComm.RetMsg;

            }

        }

        protected override void SetRemotoSendInfo()
        {
            base.SetRemotoSendInfo();
            //设置消息体内容

            StringBuilder sbSendMessage = new StringBuilder();
            // Six fields: svrid, appid, flowid, runmode, rate, strparas. An extra '|' follows
            // strparas, so the body ends in an empty trailing field.
            sbSendMessage.Append(CommInfo.mSendInfo3101.svrid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo3101.appid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo3101.flowid);
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo3101.runmode);
            sbSendMessage.Append("|");
            // The rate goes out as 1/virualrate with at most six decimals; for example, 4 gives
            // 0.25 and 3 gives 0.333333. A virualrate of 0 makes the decimal division throw
            // DivideByZeroException.
            sbSendMessage.Append((1 / (decimal)CommInfo.mSendInfo3101.virualrate).ToString("0.######"));//进度速率取倒数，否则不会生成虚拟日志
            sbSendMessage.Append("|");
            sbSendMessage.Append(CommInfo.mSendInfo3101.strparas);
            sbSendMessage.Append("|");
            sbSendMessage.Append("|");

            
            SocketComm.SetSendMsg(3101, sbSendMessage.ToString());
        }

        public Adapter3101(ILocalDeal localDeal)
            : base(localDeal)
        {
        }
    }
}
