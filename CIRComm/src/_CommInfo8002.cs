/*
 * Request and reply for transaction 8002, which asks about one control node; the reply carries the
 * node's state and info text.
 */
using FensaNia;

///  作业：管理员取SVRNODE运行情况
namespace CIRComm
{
    public class SendInfo8002
    {
        protected int JYM = 8002; // 交易码

        public int ctlnodeid; // 节点id
        public int flag; //鉴定标识 1-节点编号,2-节点运行信息

        public void clear()
        {
        }
    }

    public class RecvInfo8002
    {
        public ERetCode XYM;// 响应码
        public string retmsg; // 响应文本
        public ZalteVex.ECtlNodeState state; // 运行状态
        public string info; // 运行信息

        public void clear()
        {
            // Only the texts are reset; XYM and state keep their previous values.
            retmsg = string.Empty;
            info = string.Empty;
        }
    }

}
