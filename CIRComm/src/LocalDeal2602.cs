/*
 * Reloads one flow of one project from its saved files, compiles its modules and then the flow,
 * swaps the new flow object in for the old one, and answers through mRecvInfo2602.
 */
using System.Text;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 重启容器
    /// </summary>
    public class LocalDeal2602 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 本地运行：从本地文件重新读入容器和模块，换下模拟模型中的容器，按 容器XML C2 {模块名 C4 模块XML C4 C3}* 返回
        /// </summary>
        public void run()
        {
            CData_App app = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo2602.appid);
            CData_Flow oldflow = app == null ? null : app.DataContainer_Flow.GetByID(CommInfo.mSendInfo2602.flowid);
            string xml = oldflow == null ? null : LocalIOControl.ReadFlowConf(app.AppName, oldflow.FlowID);
            CData_Flow flow = xml == null ? null : LocalDealGlobal.ZalteVex.ParFlowFile.ConvertFromXML(xml);
            // A missing link anywhere in the chain (project, old flow, saved XML or parse result)
            // ends here with nodata, and the model is left untouched.
            if (flow == null)
            {
                CommInfo.mRecvInfo2602.XYM = ERetCode.nodata;
                CommInfo.mRecvInfo2602.retmsg = "后台无容器数据";
                return;
            }
            StringBuilder flowinfo = new StringBuilder(xml).Append("0B57E56505C2");
            // Each module's XML is read and compiled before CompileFlow below. The reply gains one
            // module section per module, so a flow without modules answers with its XML and one
            // separator.
            foreach (CData_Modul modul in flow.DataContainer_Modul.List)
            {
                modul.XMLString = LocalIOControl.ReadModule(app.AppName, flow.FlowID, modul.ModulName);
                LocalDealGlobal.ZalteVex.CIRCompile.CompileModulCodeToTree(modul);
                flowinfo.Append(modul.ModulName).Append("0B57E56505C4").Append(modul.XMLString).Append("0B57E56505C4").Append("0B57E56505C3");
            }
            LocalDealGlobal.ZalteVex.CIRCompile.CompileFlow(flow);
            // 排队的模拟命令按工程名、容器名找容器，换下后照旧作用于新容器，故沿用本轮的运行状态和执行方式
            flow.State = oldflow.State;
            flow.RunMode = oldflow.RunMode;
            // Delete comes before Add, so the project holds one flow with this id. An exception in
            // any compile step above leaves the old flow in place.
            app.DataContainer_Flow.Delete(oldflow);
            app.DataContainer_Flow.Add(flow);
            LocalDealGlobal.ZalteVex.GetAllCData_Job(true);

            CommInfo.mRecvInfo2602.flowinfo = flowinfo.ToString();
            CommInfo.mRecvInfo2602.retmsg = "容器" + flow.FlowName + "重载成功";
            CommInfo.mRecvInfo2602.XYM = ERetCode.success;
        }

        #endregion
    }
}
