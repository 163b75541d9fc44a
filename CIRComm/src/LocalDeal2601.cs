/*
 * Recompiles a list of flows for the 2601 request. run looks up each requested flow id in the
 * model and calls ReloadFlow. ReloadFlow swaps the model's flow for one re-read from the
 * development files, compiles its modules and then the flow, and counts the compile errors. The
 * reply holds one CompileInfo per requested id, in request order.
 */
namespace CIRComm
{
    using System.Collections.Generic;
    using System.Linq;
    using ZalteVex;
    using FensaNia;

    /// <summary>
    /// 交易：批量编译模型交易，功能：一次批量编译模型
    /// </summary>
    public class LocalDeal2601 : ILocalDeal
    {
        public void run()
        {
            // Success is set up front; each flow in flowIdList gets its own compile result.
            CommInfo.mRecvInfo2601.XYM = ERetCode.success;
            List<CompileInfo> list = new List<CompileInfo>();
            foreach (int flowid in CommInfo.mSendInfo2601.flowIdList)
            {
                // Find returns the first flow with this FlowID across all projects; an unknown id
                // still gets an entry, named by the id.
                CData_Flow flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().Find(c => c.FlowID == flowid);
                if (flow == null)
                {
                    list.Add(new CompileInfo() { flowName = flowid.ToString(), compileDescription = "未找到容器" });
                    continue;
                }
                list.Add(ReloadFlow(flow));
            }
            CommInfo.mRecvInfo2601.compileInfoList = list;
            CommInfo.mRecvInfo2601.records = list.Count;
        }

        /// <summary>
        /// 后台编译：按开发区文件重新载入流程（替换模拟模型中的原对象），编译各模块和流程，以错误条数定结果
        /// </summary>
        internal static CompileInfo ReloadFlow(CData_Flow oldflow)
        {
            var z = LocalDealGlobal.ZalteVex;
            CData_App app = oldflow.Parent.Parent;
            // The description starts as the read-failure text, so a missing file and unparsable
            // XML both return it unchanged.
            CompileInfo info = new CompileInfo() { flowName = oldflow.FlowName, compileDescription = "读取容器文件失败" };
            string xml = LocalIOControl.ReadFlowConf(app.AppName, oldflow.FlowID);
            CData_Flow flow = xml == null ? null : z.ParFlowFile.ConvertFromXML(xml);
            if (flow == null) return info;
            // The checkout flag is copied to the new object before the old one is deleted from the
            // project's flow container.
            flow.IsCheckOut = oldflow.IsCheckOut;
            app.DataContainer_Flow.Delete(oldflow);
            app.DataContainer_Flow.Add(flow);
            // The compiler shares this error list, and clearing it first makes the later count
            // cover only this flow. Example: two Error entries give isSuccess false and
            // 编译失败，共2个错误, while entries of any other InfoType are not counted.
            z.DataContainer_CompileErrInfo.Clear();
            foreach (CData_Modul modul in flow.DataContainer_Modul.List)
            {
                modul.XMLString = LocalIOControl.ReadModule(app.AppName, flow.FlowID, modul.ModulName);
                z.CIRCompile.CompileModulCodeToTree(modul);
            }
            z.CIRCompile.CompileFlow(flow);
            int errs = z.DataContainer_CompileErrInfo.List.Count(c => c.InfoType == EComileInfoType.Error);
            info.isSuccess = errs == 0;
            info.compileJobCount = flow.GetAllJob().Count;
            info.compileDescription = errs == 0 ? "编译成功" : string.Format("编译失败，共{0}个错误", errs);
            return info;
        }

    }
}
