/*
 * Local login handler: success means the simulation model has a control node with the requested
 * server name; any other name fails.
 */
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal1101 : ILocalDeal
    {
        /// <summary>
        /// 本地登录服务器：模拟模型中有该名称的控制节点即成功
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo1101.XYM = LocalDealGlobal.ZalteVex.GetDataObject_CtlNode(CommInfo.mSendInfo1101.svrname) != null ? ERetCode.success : ERetCode.failed;
        }
    }
}
