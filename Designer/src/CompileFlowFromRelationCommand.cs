/*
 * Compiles the flow behind the active designer document, first in the front end and then, if that
 * passes, through a back-end request. All open documents are saved first. Each flow's front-end
 * errors are read from the global compile-error list, and the flows that passed are sent as one
 * 2611 request. The results go to the compile-info panel, which ends with a summary of counts. The
 * front-end step fills the shared MCompileInfo and DataContainer_CompileErrInfo lists, so both are
 * cleared before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AvalonDock;
using System.Windows;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// 由关联设计器触发的编译
    /// </summary>
    public class CompileFlowFromRelationCommand : DesignerCommand
    {
        public CompileFlowFromRelationCommand()
        {
            WaitText = "正在编译容器...";
        }

        /// <summary>
        /// Rebuilt on every run from GetFlowsFromDesigner, and that method adds at most one flow,
        /// so this list holds zero or one flow.
        /// </summary>
        List<CData_Flow> flowlist = new List<CData_Flow>();

        /// <summary>
        /// Skips flows already in the list and ended flows.
        /// </summary>
        private void AddFlowToList(CData_Flow flow)
        {
            if (flowlist.IndexOf(flow) >= 0 || flow.State == EFlowState.fstEnd)
            {
                return;
            }
            flowlist.Add(flow);
        }

        protected override void RunWithReport()
        {
            Deal();
        }

        private void Deal()
        {
            //编译前自动保存
            Global.MainForm.MStatusBar.SetWaitText("编译前开始自动保存...");
            // Saving runs before the flow list is built, so the compile works on what is now on
            // disk rather than on unsaved editor state.
            Commands.CMDSaveAllDocument.Run();
            flowlist.Clear();
            flowlist = GetFlowsFromDesigner();
            // An empty list ends the run before the compile panel is shown or any log is cleared.
            if (flowlist.Count == 0)
            {
                return;
            }
            Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.Show();
            Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.CompileForm.IsCompileBegin = true;
            int successNumber = 0;
            int failNumber = 0;
            // Both lists are cleared before compiling because the per-flow error check below
            // searches the whole error list, and entries left over from an earlier run would mark
            // a flow as failed.
            Global.ZalteVex.MCompileInfo.Clear();
            Global.ZalteVex.DataContainer_CompileErrInfo.List.Clear();
            // The combo box gets a leading 全部 entry and then the name of every compiled flow,
            // whether it passed or failed.
            Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.CompileForm.ComboBox.Items.Add("全部");
            List<int> flowIDList = new List<int>();
			foreach (CData_Flow item in flowlist)
            {
                Global.ZalteVex.CIRCompile.CompileFlow(item);
                // A flow fails the front end only if an entry of type Error matches both its app
                // name and its flow name; entries of other types do not count.
                if (Global.ZalteVex.DataContainer_CompileErrInfo.List.Where(j => j.AppName == item.AppName && j.FlowName == item.FlowName && j.InfoType == EComileInfoType.Error).ToList().Count > 0)
                {
                    failNumber++;
                }
                else
                {
                    // Only flows that pass the front end are queued by ID for the back end, and
                    // successNumber is not raised here, so the summary's success count comes only
                    // from back-end results.
                    Global.ZalteVex.MCompileInfo.Add(item.FlowName, string.Format("容器{0}前台编译成功", item.FlowName), 2);
                    flowIDList.Add(item.FlowID);
                }
                Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.CompileForm.ComboBox.Items.Add(item.FlowName);
            }
            // Example: one flow that fails the front end gives failNumber 1 and Count 1, so the
            // back end is skipped and the summary reads 0 succeeded and 1 failed.
            if (failNumber < flowlist.Count) // 发给EM编的条件，至少有一个前台编译通过
            {
                //后台编译
                Global.MainForm.MStatusBar.SetWaitText(string.Format("后台正在编译容器"));
                Global.ZalteVex.MCompileInfo.Add(string.Format("\n----------------容器前台编译完成,准备后台编译----------------\n"), 0);

                CIRComm.CommInfo.mSendInfo2611.clear();
                // The server and app IDs come from the first flow's Parent.Parent, and records
                // equals the number of queued IDs. The tag still carries the whole flow list,
                // including flows that failed.
                CIRComm.CommInfo.mSendInfo2611.svrid = flowlist[0].Parent.Parent.CtlNode.CtlID;
                CIRComm.CommInfo.mSendInfo2611.appid = flowlist[0].Parent.Parent.AppID;
                CIRComm.CommInfo.mSendInfo2611.flowIdList = flowIDList;
                CIRComm.CommInfo.mSendInfo2611.records = flowIDList.Count;
                CIRComm.CommInfo.mSendInfo2611.tag = flowlist;
                CIRComm.CIRAdapters.MAdapter2611.Run();
                // Each returned CompileInfo adds to either the success or the fail count. Example:
                // one flow passes the front end and the back end reports it failed, so the summary
                // shows 0 succeeded and 1 failed.
                if (CIRComm.CommInfo.mRecvInfo2611.XYM == CIRComm.ERetCode.success)
                {
                    foreach (CIRComm.CompileInfo ci in CIRComm.CommInfo.mRecvInfo2611.compileInfoList)
                    {
                        if (ci.isSuccess) { successNumber++; } else { failNumber++; }
                        Global.ZalteVex.MCompileInfo.Add(ci.flowName, string.Format("容器{0}后台{1}\r\n", ci.flowName, ci.compileDescription), 5);
                    }
                    Global.ZalteVex.MCompileInfo.Add(string.Format("\n---------------------容器后台编译完成------------------------\n"), 0);
                }
                else
                {
                    Global.ZalteVex.MCompileInfo.Add("\n后台编译异常\n", 0);
                    failNumber = flowlist.Count;//不严谨,只是给failNumber赋值
                }
            }

            Global.ZalteVex.MCompileInfo.Add("=============================================================", 0);
            Global.ZalteVex.MCompileInfo.Add("本次编译完成", 0);
            Global.ZalteVex.MCompileInfo.Add("    编译容器数：" + flowlist.Count.ToString(), 0);
            Global.ZalteVex.MCompileInfo.Add("    成功容器数：" + successNumber.ToString(), 0);
            Global.ZalteVex.MCompileInfo.Add("    失败容器数：" + failNumber.ToString(), 0);
            Global.ZalteVex.MCompileInfo.Add("=============================================================", 0);
            Global.ZalteVex.MCompileInfo.Add("注意：编译成功后，请发布到Monitor监控工作区！", 0);
            Global.ZalteVex.MCompileInfo.Add("  ", 5);
            // IsCompileBegin is set back to false only after the full summary has been written.
            Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.CompileForm.IsCompileBegin = false;
            Global.MainForm.MStatusBar.SetWaitText("编译完成");
        }

        /// <summary>
        /// An active module designer gives its module's Parent.Parent flow, and an active variable
        /// editor gives its flow. Any other active content, or no open documents, falls back to
        /// GetFlowFromResourceTree. The result holds at most one flow.
        /// </summary>
        private List<CData_Flow> GetFlowsFromDesigner()
        {
            List<CData_Flow> returnData = new List<CData_Flow>();
            if (Global.MainForm.DocumentHost.Items.Count > 0)
            {
                if (Global.MainForm.dockManager.ActiveContent is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveContent as DocumentContentModulDesigner;
                    if (doc.MDataModul != null)
                    {
                        returnData.Add(doc.MDataModul.Parent.Parent);
                    }
                }
                else if (Global.MainForm.dockManager.ActiveContent is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable doc = Global.MainForm.dockManager.ActiveContent as DocumentContentEditVariable;
                    if (doc.MDataFlow != null)
                    {
                        returnData.Add(doc.MDataFlow);
                    }
                }
                else
                {
                    returnData.AddRange(GetFlowFromResourceTree());
                }
            }
            else
            {
                returnData.AddRange(GetFlowFromResourceTree());
            }

            return returnData;
        }

        /// <summary>
        /// Reads the document host's selected item, not the resource tree. Only a module designer
        /// that has a module gives a flow, so the result has zero or one entry.
        /// </summary>
        List<CData_Flow> GetFlowFromResourceTree()
        {
            DocumentContentModulDesigner doc = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
            List<CData_Flow> returnData = new List<CData_Flow>();
            if (doc != null && doc.MDataModul != null)
            {
                returnData.Add(doc.MDataModul.Parent.Parent);
            }
            return returnData;
        }

        public override bool CanExecute
        {
            get
            {
                // Returns false while the application is waiting. It resolves the flows again on
                // every query, so it follows the active document.
                return !CIRApplication.IsWait && (GetFlowsFromDesigner().Count > 0);
            }
        }
    }
}
