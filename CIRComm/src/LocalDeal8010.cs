/*
 * Lists every control node of the local model in the 8010 reply. Each node's ID, type, name,
 * description, address, limits, predecessor and state are copied into one entry.
 */
using FensaNia;
using ZalteVex;
namespace CIRComm
{
    public class LocalDeal8010 : ILocalDeal
    {
        /// <summary>
        /// 模拟模型中各控制节点的信息和状态
        /// </summary>
        public void run()
        {
            // Clearing first keeps repeated calls from adding to the previous list.
            CommInfo.mRecvInfo8010.InfoList.Clear();
            foreach (CData_CtlNode node in LocalDealGlobal.ZalteVex.DataContainer_CtlNode.List)
            {
                RecvInfo8010.C8010 info = new RecvInfo8010.C8010();
                info.id = node.CtlID;
                // The server ID is echoed from the request rather than taken from the node.
                info.svrid = CommInfo.mSendInfo8010.svrid;
                // The node type is sent as its numeric enum value in text, for example 2 rather
                // than a name.
                info.type = ((int)node.CtlNodeType).ToString();
                info.name = node.Name;
                info.nodemem = node.Desc;
                info.ip = node.IP;
                info.port = node.Port;
                info.runmaxnum = node.MaxParallel;
                info.errdelay = node.ResetErrorInterval.ToString();
                info.logsavedays = node.LogSaveDays.ToString();
                // A node without a predecessor reports 0.
                info.lastnode = node.LastCtlNode == null ? 0 : node.LastCtlNode.CtlID;
                info.state = node.State;
                info.maxvirresval = node.Maxvirresval.ToString();
                info.statedesc = node.State.GetDescription();
                CommInfo.mRecvInfo8010.InfoList.Add(info);
            }
            // Always success with an empty message, even when the model has no nodes.
            CommInfo.mRecvInfo8010.XYM = ERetCode.success;
            CommInfo.mRecvInfo8010.retmsg = "";
        }
    }
}
