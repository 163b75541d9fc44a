/*
 * Loads an archive back into a container locally. It finds the app and flow, loads the named
 * archive over the flow's files and reloads the flow. It then builds flowinfo from the flow
 * configuration and every module's name and XML, joined with fixed marker strings.
 */
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 2613本地处理
    /// </summary>
    public class LocalDeal2613 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 装载归档：用归档文件替换开发区文件，重新载入模拟模型，返回与2740相同格式的容器信息
        /// </summary>
        public void run()
        {
            // Starting from failed with an empty flowinfo means both not-found cases return a
            // failure without any flow text.
            CommInfo.mRecvInfo2613.XYM = ERetCode.failed;
            CommInfo.mRecvInfo2613.flowinfo = string.Empty;
            CData_App app = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo2613.appid);
            CData_Flow flow = app == null ? null : app.DataContainer_Flow.GetByID(CommInfo.mSendInfo2613.flowid);
            if (flow == null || !LocalIOControl.LoadArchive(app.AppName, flow.FlowID, CommInfo.mSendInfo2613.archiveName))
            {
                CommInfo.mRecvInfo2613.retmsg = "未找到容器归档" + CommInfo.mSendInfo2613.archiveName;
                return;
            }
            LocalDeal2601.ReloadFlow(flow);
            // The flow is looked up again by id after the reload, so the module list below comes
            // from the container's current entry rather than the reference taken before
            // ReloadFlow.
            flow = app.DataContainer_Flow.GetByID(CommInfo.mSendInfo2613.flowid);
            StringBuilder flowinfo = new StringBuilder(LocalIOControl.ReadFlowConf(app.AppName, flow.FlowID));
            flowinfo.Append("0B57E56505C2");
            foreach (CData_Modul modul in flow.DataContainer_Modul.List)
            {
                // Each module adds its name, one marker, its XML, that marker again, then a
                // different closing marker; one more marker ends the whole text.
                flowinfo.Append(modul.ModulName).Append("0B57E56505C4").Append(modul.XMLString).Append("0B57E56505C4").Append("0B57E56505C3");
            }
            flowinfo.Append("0B57E56505C1");
            CommInfo.mRecvInfo2613.flowinfo = flowinfo.ToString();
            CommInfo.mRecvInfo2613.XYM = ERetCode.success;
            CommInfo.mRecvInfo2613.retmsg = "装载归档成功";
        }


        #endregion
    }
}
