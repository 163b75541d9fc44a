/*
 * Compiles the selected control containers in two stages and reports the outcome in the
 * compile-info pane. Deal first saves every open document. It then collects flows from whichever
 * pane is active through GetFlowsFromDesigner, runs the local compiler on each, and counts those
 * that log an Error entry. Flows that compile cleanly locally are sent by ID in one request to the
 * back end, whose per-flow results are added to the counters. A summary of totals, successes and
 * failures closes the run, and CanExecute uses the same flow lookup to decide whether the command
 * is available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalteVex;
using System.Windows;
using System.Windows.Controls;

namespace Designer
{
    /// <summary>
    /// 编译工单
    /// </summary>
    public class CompileFlowCommand : DesignerCommand
    {
        /// <summary>
        /// Flows for the current run; Deal replaces this with the list from GetFlowsFromDesigner,
        /// and the back-end request keeps a reference to it in its tag.
        /// </summary>
        private List<CData_Flow> flowlist = new List<CData_Flow>();
        /// <summary>
        /// Appends a flow only once, detected with IndexOf, and never one whose state is fstEnd.
        /// </summary>
        private void AddFlowToList(CData_Flow flowobject)
        {
            //如果工单已存在，或者工单已经操作完成，则不要加入列表
            if (flowlist.IndexOf(flowobject) >= 0 || flowobject.State == EFlowState.fstEnd)
                return;
            flowlist.Add(flowobject);
        }

        public CompileFlowCommand()
        {
            this.WaitText = "正在编译容器...";
        }

        protected override void RunWithReport()
        {
            Deal();
        }

        void Deal()
        {
            // errRecords counts local failures and then back-end failures, while okRecords counts
            // only back-end successes. Example: 3 flows, 1 with a local error, gives errRecords 1
            // and sends 2 IDs; if the back end passes both, the summary reads 3 compiled, 2
            // succeeded, 1 failed.
            int okRecords = 0;
            int errRecords = 0;
            Designer.Global.MainForm.MStatusBar.SetWaitText("编译前开始自动保存...");
            // Runs the save-all command before anything is compiled.
            Designer.Commands.CMDSaveAllDocument.Run();
            flowlist.Clear();
            flowlist = GetFlowsFromDesigner();
            // With no flows the method returns before the compile pane is shown or the previous
            // output is cleared.
            if (flowlist.Count == 0)
                return;
            //前台编译
            Designer.Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.Show();
            // Marks the compile form busy; it is set back to false only at the end of this method.
            Designer.Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.CompileForm.IsCompileBegin = true;
            Global.ZalteVex.MCompileInfo.Clear();
            // Clears the previous run's messages and error list so the per-flow Error query below
            // sees only entries from this run.
            Global.ZalteVex.DataContainer_CompileErrInfo.List.Clear();
            Designer.Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.CompileForm.ComboBox.Items.Add("全部");
            List<int> flowIDList = new List<int>();
            //前台编译
            foreach (var flowobject in flowlist)
            {
                Designer.Global.ZalteVex.CIRCompile.CompileFlow(flowobject);
                //获取当前工单id的编译信息
                var flowlistTemp = Designer.Global.ZalteVex.DataContainer_CompileErrInfo.List.Where(j => j.AppName == flowobject.AppName && j.FlowName == flowobject.FlowName && j.InfoType == ZalteVex.EComileInfoType.Error).ToList();
                if (flowlistTemp.Count > 0)
                {
                    errRecords++;
                }
                else
                {
                    Designer.Global.ZalteVex.MCompileInfo.Add(flowobject.FlowName, string.Format("{0}前台编译成功", flowobject.FlowName), 2);
                    flowIDList.Add(flowobject.FlowID);
                }
                Designer.Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.CompileForm.ComboBox.Items.Add(flowobject.FlowName);
            }
            //后台编译
            if (errRecords < flowlist.Count)
            {
                Designer.Global.MainForm.MStatusBar.SetWaitText(string.Format("后台正在编译..."));
                Designer.Global.ZalteVex.MCompileInfo.Add(string.Format("\n----------------前台编译完成,准备后台编译----------------\n"), 0);

                CIRComm.CommInfo.mSendInfo2611.clear();
                // Server and application IDs come from the first flow's app (Parent.Parent) and
                // apply to the whole request.
                CIRComm.CommInfo.mSendInfo2611.svrid = flowlist[0].Parent.Parent.CtlNode.CtlID;
                CIRComm.CommInfo.mSendInfo2611.appid = flowlist[0].Parent.Parent.AppID;
                CIRComm.CommInfo.mSendInfo2611.flowIdList = flowIDList;
                CIRComm.CommInfo.mSendInfo2611.records = flowIDList.Count;
                CIRComm.CommInfo.mSendInfo2611.tag = flowlist;
                CIRComm.CIRAdapters.MAdapter2611.Run();
                if (CIRComm.CommInfo.mRecvInfo2611.XYM == CIRComm.ERetCode.success)
                {
                    foreach (CIRComm.CompileInfo info in CIRComm.CommInfo.mRecvInfo2611.compileInfoList)
                    {
                        if (info.isSuccess)
                        {
                            okRecords++;
                        }
                        else
                        {
                            errRecords++;
                        }
                        Designer.Global.ZalteVex.MCompileInfo.Add(info.flowName, string.Format("{0}后台{1}\r\n", info.flowName, info.compileDescription), 5);
                    }
                    Designer.Global.ZalteVex.MCompileInfo.Add(string.Format("\n---------------------后台编译完成------------------------\n"), 0);
                }
                else
                {
                    Designer.Global.ZalteVex.MCompileInfo.Add("\n后台编译异常\n", CIRComm.CommInfo.mRecvInfo2611.retmsg, 0);
                    // A failed request marks every flow as failed, replacing the local error
                    // count; okRecords is still 0 here.
                    errRecords = flowlist.Count;
                }
            }
            Designer.Global.ZalteVex.MCompileInfo.Add("=============================================================", 0);
            Designer.Global.ZalteVex.MCompileInfo.Add("本次编译完成", 0);
            Designer.Global.ZalteVex.MCompileInfo.Add("    编译控制容器数：" + flowlist.Count.ToString(), 0);
            Designer.Global.ZalteVex.MCompileInfo.Add("    成功控制容器数：" + okRecords.ToString(), 0);
            Designer.Global.ZalteVex.MCompileInfo.Add("    失败控制容器数：" + errRecords.ToString(), 0);
            Designer.Global.ZalteVex.MCompileInfo.Add("=============================================================", 0);
            Designer.Global.ZalteVex.MCompileInfo.Add("注意：编译成功后，请发布到Monitor监控工作区！", 0);
            Designer.Global.ZalteVex.MCompileInfo.Add("  ", 5);
            Designer.Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.CompileForm.IsCompileBegin = false;
            Designer.Global.MainForm.MStatusBar.SetWaitText("编译完成");
        }
        /// <summary>
        /// 获取工单列表
        /// </summary>
        /// <returns></returns>
        private List<CData_Flow> GetFlowsFromDesigner()
        {
            List<CData_Flow> flowlist = new List<CData_Flow>();
            // Chooses flows by the active pane. The resource tree uses its selection, a module
            // designer gives the flow holding its module, and a variable editor gives its own
            // flow. Any other pane, or a designer without data, gives an empty list.
            if (Designer.Global.MainForm.dockManager.ActiveContent is DockableContentResourceTree)
            {
                flowlist.AddRange(GetFlowFromResourceTree());
            }
            else if (Designer.Global.MainForm.dockManager.ActiveContent is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner designForm = Designer.Global.MainForm.dockManager.ActiveContent as DocumentContentModulDesigner;
                if (designForm.MDataModul != null)
                    flowlist.Add(designForm.MDataModul.Parent.Parent);
            }
            else if (Designer.Global.MainForm.dockManager.ActiveContent is DocumentContentEditVariable)
            {
                DocumentContentEditVariable designForm = Designer.Global.MainForm.dockManager.ActiveContent as DocumentContentEditVariable;
                if (designForm.MDataFlow != null)
                    flowlist.Add(designForm.MDataFlow);
            }

            return flowlist;
        }

        private List<CData_Flow> GetFlowFromResourceTree()
        {
            // Maps the tree selection to flows: a flow itself, a TCC's List, every flow of an app,
            // the flow two levels above a module, the flow named by a parameter container, or a
            // module container's Parent. Anything else gives an empty list.
            var selectObject = Designer.Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            List<CData_Flow> flowlist = new List<CData_Flow>();
            if (selectObject is CData_Flow)
            {
                flowlist.Add(selectObject as CData_Flow);
            }
            else if (selectObject is CData_TCC)
            {
                flowlist = (selectObject as CData_TCC).List;
            }
            else if (selectObject is CData_App)
            {
                // 取副本：Deal 下次开始时清空 flowlist，不能清掉工程自己的容器列表
                flowlist = (selectObject as CData_App).DataContainer_Flow.List.ToList();
            }
            else if (selectObject is CData_Modul)
            {
                var modulObject = selectObject as CData_Modul;
                flowlist.Add(modulObject.Parent.Parent);
            }
            else if (selectObject is CDataContainer_Para)
            {
                var dcPara = selectObject as CDataContainer_Para;
                // The name lookup returns null when the container is not found.
                var paraFlow = Designer.Global.ZalteVex.GetDataObject_Flow(dcPara.AppName, dcPara.FlowName);
                if (paraFlow != null)
                    flowlist.Add(paraFlow);
            }
            else if (selectObject is CDataContainer_Modul)
            {
                var dcModul = selectObject as CDataContainer_Modul;
                flowlist.Add(dcModul.Parent);
            }

            return flowlist;
        }

        public override bool CanExecute
        {
            get
            {
                // Disabled while the application is waiting; otherwise enabled only when the
                // active pane yields at least one flow, rebuilding that list on every query.
                if (FensaNia.CIRApplication.IsWait) return false;

                return GetFlowsFromDesigner().Count > 0;
            }
        }
    }
}
