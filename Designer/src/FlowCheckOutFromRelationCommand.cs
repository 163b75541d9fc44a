/*
 * Checks out the flow that owns the module in the selected designer document and swaps the
 * server's copy of it into the local model. Run gathers that flow, flowReport sends its ID through
 * mSendInfo2740 and keeps the flows the reply marks as successful, and LoadFlowsInfo parses the
 * returned flow text, replacing each old flow object, its tree node and its module code. Before a
 * flow is replaced, CloseDocuments closes its open module designer and variable documents and
 * records them in reloadList. ReloadDocuments then reopens them by name against the new objects
 * and reselects the one that was selected. reloadList is cleared only after a successful reply, so
 * it holds only documents from the current check-out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using FensaNia;
using CIRComm;
using CIRResources;
using ZalteVex;
using Designer;

namespace Designer
{
    public class FlowCheckOutFromRelationCommand : DesignerCommand
    {
        /// <summary>
        /// 选择的窗体
        /// </summary>
        private object SelectedDocument = null;

        /// <summary>
        /// 需要重新加载的单元
        /// </summary>
        private class ReloadDocument
        {
            /// <summary>
            /// AppName, FLowName and ModuleName together find a module again after the flow is
            /// replaced; for variable documents ModuleName stays null.
            /// </summary>
            public string AppName { get; set; }

            public string FLowName { get; set; }

            public string ModuleName { get; set; }

            /// <summary>
            /// Chooses the reopen path in ReloadDocuments: true reopens a module designer, false a
            /// flow variable editor.
            /// </summary>
            public bool IsModule { get; set; }

            /// <summary>
            /// Set only for module documents; it carries the designer's view toggle over to the
            /// reopened designer.
            /// </summary>
            public bool IsShowView { get; set; }

            public int FlowID { get; set; }

            /// <summary>
            /// True when this document was the selected one as its CloseDocuments call began; with
            /// several flows closed in a row, more than one record can be marked, and
            /// ReloadDocuments selects the last one.
            /// </summary>
            public bool IsCurrent { get; set; }
        }

        /// <summary>
        /// Filled by CloseDocuments and read by ReloadDocuments; flowReport also searches it by
        /// flow name to decide whether to open a default document.
        /// </summary>
        private List<ReloadDocument> reloadList = new List<ReloadDocument>();

        private List<AvalonDock.DocumentContent> closeList = new List<AvalonDock.DocumentContent>();

        /// <summary>
        /// 模块名
        /// </summary>
        private string moduleName = string.Empty;

        /// <summary>
        /// 参数编辑ID
        /// </summary>
        private int flowID = -1;

        /// <summary>
        /// 构造方法
        /// </summary>
        public FlowCheckOutFromRelationCommand()
        {
            this.WaitText = "正在签出容器...";
        }

        /// <summary>
        /// 签出
        /// </summary>
        private void LoadFlowsInfo(string flowsinfo, List<CData_Flow> successFlowList)
        {
            //记录
            this.SelectedDocument = Global.MainForm.DocumentHost.SelectedItem;
            // The selection is read before any document is closed; for a module designer the app,
            // flow and module names are joined, e.g. "A", "F" and "M" give "AFM".
            if (SelectedDocument is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner dataDesigner = SelectedDocument as DocumentContentModulDesigner;
                moduleName = dataDesigner.MDataModul.AppName + dataDesigner.MDataModul.FlowName + dataDesigner.MDataModul.ModulName;
            }
            else if (SelectedDocument is DocumentContentEditVariable)
            {
                DocumentContentEditVariable dataDesigner = SelectedDocument as DocumentContentEditVariable;
                flowID = dataDesigner.MDataFlow.FlowID;
            }

            // An empty reply text or no successful flows ends here, before any document is closed,
            // so nothing is reloaded.
            if (string.IsNullOrEmpty(flowsinfo) || successFlowList == null || successFlowList.Count == 0)
            {
                return;
            }

            // Records are read by a 1-based index with the separator in the call until
            // base_GetValue returns null; each record has a flow part and a job part split by the
            // second separator.
            int i = 1;
            while (true)
            {
                string tccstr = PubBase.base_GetValue(flowsinfo, "0B57E56505C1", i++);
                if (tccstr == null)
                {
                    break;
                }
                string flowstr = PubBase.base_GetValue(tccstr, "0B57E56505C2", 1);
                string jobstr = PubBase.base_GetValue(tccstr, "0B57E56505C2", 2);
                // A null result from ConvertFromXML skips the record without touching the old
                // flow.
                CData_Flow flowobject = Global.ZalteVex.ParFlowFile.ConvertFromXML(flowstr);
                if (flowobject != null)
                {
                    // Records for flows the server did not report as checked out are skipped; the
                    // flow names in successFlowList must be unique, as SingleOrDefault throws on a
                    // second match.
                    if (successFlowList.FindIndex(c => c.FlowName == flowobject.FlowName) == -1)
                    {
                        continue;
                    }
                    CData_Flow flow = successFlowList.SingleOrDefault(c => c.FlowName == flowobject.FlowName);

                    //-----找到原容器树节点
                    CIRUI.CIRTreeViewItem mFlowTreeItem = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.MTreeView.FindItemFromRootByTag(flow) as CIRUI.CIRTreeViewItem;
                    if (mFlowTreeItem == null)
                    {
                        return;
                    }

                    // Documents bound to the old flow object are closed and remembered here, while
                    // the old flow still exists, so they can be reopened on the new object later.
                    CloseDocuments(flow);

                    //-----保存原容器树节点相关信息
                    CIRUI.CIRTreeViewItem mAppNode = (mFlowTreeItem.Parent as CIRUI.CIRTreeViewItem);
                    // The old node's position under its app node is saved so the new node takes
                    // the same place, e.g. a third child (index 2) is reinserted at index 2.
                    int flowindex = mAppNode.Items.IndexOf(mFlowTreeItem);
                    mFlowTreeItem.IsSelected = true;

                    // The target app comes from the parsed flow's InitAppName, not from the old
                    // node's parent.
                    CData_App appObject = Global.ZalteVex.DataContainer_App.GetByName(flowobject.InitAppName);
                    if (appObject == null)
                    {
                        // Leaving here skips the remaining records; the old flow is deleted only
                        // after this check, so it stays in place.
                        break;
                    }

                    //-----从原数据中移除容器及节点
                    flow.Parent.Delete(flow);
                    // The old flow is removed from its parent before the new one is added, so the
                    // app does not hold two flows with one name.
                    appObject.DataContainer_Flow.Add(flowobject);

                    //-----打开任务
                    int j = 1;
                    // The job part splits into entries by a third separator, each into a module
                    // name and code by a fourth; an entry lacking either part, or naming a module
                    // the new flow lacks, is skipped.
                    while (true)
                    {
                        string jobstrobject = PubBase.base_GetValue(jobstr, "0B57E56505C3", j++);
                        if (jobstrobject == null)
                        {
                            break;
                        }
                        string modulName = PubBase.base_GetValue(jobstrobject, "0B57E56505C4", 1);
                        string codestr = PubBase.base_GetValue(jobstrobject, "0B57E56505C4", 2);
                        if (modulName != null && codestr != null)
                        {
                            CData_Modul modul = flowobject.DataContainer_Modul.GetByName(modulName);
                            if (modul != null)
                            {
                                modul.XMLString = codestr;
                                Global.ZalteVex.CIRCompile.CompileModulCodeToTree(modul);
                            }
                        }
                    }

                    //-----编译应用
                    Global.ZalteVex.CIRCompile.CompileFlow(flowobject);

                    //--插入容器树节点
                    mFlowTreeItem = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.InsertOneNode(mAppNode, flowobject, flowindex);
                    mFlowTreeItem.IsSelected = true;

                    Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.SetFlowCheckOut();

                    // The checked-out flag is set on the new object only after the tree and
                    // compile steps.
                    flowobject.IsCheckOut = true;

                    //电子档案签出情况
                    CIRComm.CommInfo.mSendInfo1581.clear();
                    CIRComm.CommInfo.mSendInfo1581.tccid = flowobject.FlowID.ToString();
                    CIRComm.CIRAdapters.MAdapter1581.Run();

                    if (CommInfo.mRecvInfo1581.XYM == ERetCode.success)
                    {
                        flowobject.Archives = CommInfo.mRecvInfo1581.archives;
                    }
                    //属性刷新
                    Global.MainForm.MAvalonDockCtl.MDockableContentProperty.Refresh();
                }
            }
            // Runs once after all records, also after the break at the app check, so documents
            // closed for that flow are reopened by name against the model as it then stands.
            ReloadDocuments();
        }


        /// <summary>
        /// 关闭文档
        /// </summary>
        private void CloseDocuments(CData_Flow mFlow)
        {
            //记下原活动文档
            object selectedDoc = Global.MainForm.DocumentHost.SelectedItem;

            // selectedDoc was captured before the loop because removing documents can change the
            // host's selection.
            for (int i = 0; i < Global.MainForm.DocumentHost.Items.Count; i++)
            {
                object document = Global.MainForm.DocumentHost.Items[i];
                if (document is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner ModulDoc = document as DocumentContentModulDesigner;
                    // Matching is by reference: a module document belongs when its module's
                    // grandparent is this flow object, a variable document when its MDataFlow is.
                    if (ModulDoc.MDataModul.Parent.Parent == mFlow)
                    {
                        ReloadDocument reload = new ReloadDocument();
                        this.reloadList.Add(reload);
                        reload.IsCurrent = document == selectedDoc;

                        reload.IsModule = true;
                        reload.IsShowView = ModulDoc.ModulDesigner.IsShowView;
                        reload.AppName = ModulDoc.MDataModul.AppName;
                        reload.FLowName = ModulDoc.MDataModul.FlowName;
                        reload.ModuleName = ModulDoc.MDataModul.ModulName;

                        Global.MainForm.DocumentHost.Items.Remove(document);
                        // Removing an item shifts the later items down, so i steps back to revisit
                        // the same index; removing item 2 of 5 makes the former item 3 the new
                        // item 2.
                        i--;
                    }
                }
                else if (document is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable varialbeDoc = document as DocumentContentEditVariable;
                    if (varialbeDoc.MDataFlow == mFlow)
                    {
                        ReloadDocument reload = new ReloadDocument();
                        this.reloadList.Add(reload);
                        reload.IsCurrent = document == selectedDoc;

                        reload.IsModule = false;
                        reload.FlowID = varialbeDoc.MDataFlow.FlowID;
                        reload.FLowName = varialbeDoc.MDataFlow.FlowName;
                        reload.AppName = varialbeDoc.MDataFlow.AppName;

                        Global.MainForm.DocumentHost.Items.Remove(document);
                        i--;
                    }
                }
            }

        }


        /// <summary>
        /// 重新加载文档
        /// </summary>
        private void ReloadDocuments()
        {
            // Both are set together for a record marked IsCurrent; a later marked record
            // overwrites an earlier one.
            AvalonDock.DocumentContent contentToActivate = null;
            object selectItem = null;

            for (int i = 0; i < reloadList.Count; i++)
            {
                ReloadDocument reload = reloadList[i];
                if (reload.IsModule)
                {
                    // Records are resolved by names, which yields the new objects after a
                    // replacement; a record whose module or flow is no longer found is dropped
                    // silently.
                    CData_Modul modul = Global.ZalteVex.GetDataObject_Modul(reload.AppName, reload.FLowName, reload.ModuleName);
                    if (modul != null)
                    {
                        DocumentContentModulDesigner relationDoc = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul);
                        // The view toggle is restored before the relation graph is drawn and the
                        // tree loaded, so both reflect it.
                        relationDoc.ModulDesigner.IsShowView = reload.IsShowView;
                        relationDoc.ModulDesigner.RelationForm.MDrawFlow.Draw();
                        relationDoc.ModulDesigner.TreeForm.LoadTree();
                        if (reload.IsCurrent)
                        {
                            selectItem = relationDoc;
                            contentToActivate = relationDoc;
                        }
                    }
                }
                else
                {
                    CData_Flow flow = Global.ZalteVex.GetDataObject_Flow(reload.AppName, reload.FLowName);
                    if (flow != null)
                    {
                        DocumentContentEditVariable varibleDoc = Global.MainForm.MAvalonDockCtl.ShowFlowVarialbeDesigner(flow);
                        if (reload.IsCurrent)
                        {
                            selectItem = varibleDoc;
                            contentToActivate = varibleDoc;
                        }
                    }
                }
                // Lets pending UI messages run after each document opens, before the next one.
                CIRApplication.DoEvents();
            }

            // Selection and activation happen once, after every document is open, so the
            // previously selected document ends up in front.
            if (selectItem != null)
            {
                Global.MainForm.DocumentHost.SelectedItem = selectItem;
                contentToActivate.Activate();
            }

        }

        /// <summary>
        /// 容器统计报告
        /// </summary>
        /// <param name="flowInfoList">flowInfo的集合</param>
        private void flowReport(List<CData_Flow> flowInfoList)
        {
            // A null or empty list returns without contacting the server; Run passes an empty list
            // when no module designer is selected.
            if (flowInfoList == null || flowInfoList.Count == 0)
            {
                return;
            }
            CommInfo.mSendInfo2740.clear();
            List<int> idLIst = new List<int>();
            flowInfoList.ForEach(t => idLIst.Add(t.FlowID));

            // Server and app IDs come only from the first flow's grandparent, so every flow in the
            // list is sent as belonging to that app.
            CommInfo.mSendInfo2740.svrid = flowInfoList[0].Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo2740.appid = flowInfoList[0].Parent.Parent.AppID;
            CommInfo.mSendInfo2740.flowIdList = idLIst;
            CommInfo.mSendInfo2740.records = idLIst.Count;
            CommInfo.mSendInfo2740.uniqueid = CIRGlobal.UniqueID;

            CIRComm.CIRAdapters.MAdapter2740.Run();

            // On a failed reply the reason is shown and nothing local is changed.
            if (CommInfo.mRecvInfo2740.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError(string.Format("容器签出失败!\r\n\r\n原因:{0}", CommInfo.mRecvInfo2740.retmsg));
                return;
            }

            // Flows are matched to the reply by name: send A and B, get A successful and B failed,
            // and flowlist holds only A.
            List<CData_Flow> flowlist = flowInfoList.FindAll(c => CommInfo.mRecvInfo2740.checkoutList.Exists(f => f.isSuccess && f.flowName == c.FlowName));
            this.reloadList.Clear();
            this.LoadFlowsInfo(CommInfo.mRecvInfo2740.flowinfo, flowlist);

            // For a single-flow check-out with none of its documents reopened, the new flow's
            // StartModul designer is opened and activated.
            if (flowInfoList.Count == 1 && flowlist.Count > 0)
            {
                CData_Flow defaultFlow = Global.ZalteVex.GetDataObject_Flow(flowlist[0].AppName, flowlist[0].FlowName);
                if (defaultFlow != null && reloadList.FindIndex(c => c.FLowName.Equals(defaultFlow.FlowName)) == -1)
                {
                    DocumentContentModulDesigner doc = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(defaultFlow.StartModul);
                    Global.MainForm.DocumentHost.SelectedItem = doc;
                    doc.Activate();
                }
            }
            //失败的签出列表
            List<CheckoutInfo> checkoutErrorList = CommInfo.mRecvInfo2740.checkoutList.FindAll(f => !f.isSuccess);
            StringBuilder sb = new StringBuilder();
            // The summary dialog appears only when at least one flow failed; the success count is
            // taken from flowlist.
            if (checkoutErrorList.Count > 0)
            {
                sb.AppendLine(string.Format("成功签出数： {0}    失败签出数： {1}", flowlist.Count, checkoutErrorList.Count));
                if (checkoutErrorList.Count > 0)
                {
                    sb.AppendLine("---------------------------------------------------------------------");
                }

                // count is captured by the lambda and incremented per failure, numbering the lines
                // from 1.
                int count = 1;
                checkoutErrorList.ForEach(f =>
                {
                    sb.AppendLine(" " + (count++) + ". " + f.flowName + "失败原因:" + f.checkoutDescription);
                });
                CheckoutMessage sysmsg = new CheckoutMessage(sb);

                sysmsg.ShowDialog();
            }
        }

        public override void Run()
        {
            this.closeList.Clear();
            flowReport(GetFlowFromResourceTree());
        }

        /// <summary>
        /// Returns a one-item list with the flow that owns the module of the selected module
        /// designer document, or an empty list for any other selection; it never returns null.
        /// </summary>
        private List<CData_Flow> GetFlowFromResourceTree()
        {
            DocumentContentModulDesigner modulDesigner = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
            if (modulDesigner == null)
            {
                return new List<CData_Flow>();
            }
            return new List<CData_Flow>() { modulDesigner.MDataModul.Parent.Parent };
        }

        public override bool CanExecute
        {
            get
            {
                // The command is enabled only while a module designer document is selected.
                List<CData_Flow> flowlist = GetFlowFromResourceTree();

                if (flowlist == null || flowlist.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
