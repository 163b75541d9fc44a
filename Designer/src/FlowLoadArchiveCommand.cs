/*
 * Replaces a checked-out control container with the contents of a named archive fetched from the
 * server. Run passes the archive name and the selected TCC to flowReport, which requests the
 * archive and hands its text to LoadFlowsInfo. LoadFlowsInfo closes every open document, recording
 * each through CloseDocuments. For each flow in the archive, it swaps the old in-memory flow and
 * tree node for one rebuilt from the archive XML, recompiles it and refreshes its archive list.
 * ReloadDocuments then reopens the recorded documents by name and reselects the one that was
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalteVex;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using CIRUI;
using FensaNia;

namespace Designer
{
    public class FlowLoadArchiveCommand : DesignerCommand
    {
        /// <summary>
        /// Snapshot of one open document taken before documents are closed: the names to find it
        /// again, whether it is a module designer, its view mode, and whether it was selected.
        /// </summary>
        private class ReloadDocument
        {
            public string AppName
            {
                get;
                set;
            }
            public string FLowName
            {
                get;
                set;
            }
            public string ModuleName
            {
                get;
                set;
            }
            public bool IsModule
            {
                get;
                set;
            }
            public bool IsShowView
            {
                get;
                set;
            }
            public int FlowID
            {
                get;
                set;
            }
            /// <summary>
            /// 设置这个选项，如果设计器中打开了多个容器或容器变量，则重载之后选中这个选项对应的容器文档
            /// </summary>
            public bool IsCurrent
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Set from the document host's selection at the start of LoadFlowsInfo, together with
        /// moduleName or flowID depending on its kind.
        /// </summary>
        object SelectedDocument;
        /// <summary>
        /// Filled by CloseDocuments and read by ReloadDocuments; cleared at the start of each
        /// close.
        /// </summary>
        private List<ReloadDocument> reloadList = new List<ReloadDocument>();
        /// <summary>
        /// 装载归档过程中关闭掉的文档列表
        /// </summary>
        private List<AvalonDock.DocumentContent> closeList = new List<AvalonDock.DocumentContent>();
        string moduleName = String.Empty;
        int flowID = -1;

        public FlowLoadArchiveCommand()
        {
            this.WaitText = "正在装载归档...";
        }

        private void LoadFlowsInfo(string flowsinfo, List<CData_Flow> successFlowList)
        {
            SelectedDocument = Global.MainForm.DocumentHost.SelectedItem;
            if (SelectedDocument is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner module = SelectedDocument as DocumentContentModulDesigner;
                moduleName = module.MDataModul.AppName + module.MDataModul.FlowName + module.MDataModul.ModulName;
            }
            else if (SelectedDocument is DocumentContentEditVariable)
            {
                DocumentContentEditVariable variable = SelectedDocument as DocumentContentEditVariable;
                flowID = variable.MDataFlow.FlowID;
            }

            // Nothing is closed or replaced when the archive text is empty or no flow was passed
            // in.
            if (string.IsNullOrEmpty(flowsinfo) || successFlowList == null || successFlowList.Count == 0)
                return;

            int flowindex = 1;

            CloseDocuments();

            // Walks archive entries with a 1-based index until base_GetValue returns null; each
            // entry holds a flow's XML as its first part and its modules' text as its second.
            while (true)
            {
                string flowinfo = PubBase.base_GetValue(flowsinfo, "0B57E56505C1", flowindex);
                flowindex++;
                if (flowinfo == null)
                {
                    break;
                }
                string flowstr = PubBase.base_GetValue(flowinfo, "0B57E56505C2", 1);
                string modulstr = PubBase.base_GetValue(flowinfo, "0B57E56505C2", 2);
                CData_Flow flowobject = Designer.Global.ZalteVex.ParFlowFile.ConvertFromXML(flowstr);
                // Entries whose XML does not convert, or whose flow name is not among the
                // passed-in flows, are skipped.
                if (flowobject == null)
                {
                    continue;
                }
                if (successFlowList.FindIndex(c => c.FlowName == flowobject.FlowName) == -1)
                    continue;

                CData_Flow selectFlowObject = successFlowList.SingleOrDefault(c => c.FlowName == flowobject.FlowName);

                var resourceTree = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree;
                CIRTreeViewItem selectItem = resourceTree.MTreeView.FindItemFromRootByTag(selectFlowObject);
                // Without a tree node for the flow the method returns at once, so ReloadDocuments
                // is not reached.
                if (selectItem == null)
                    return;
                CIRTreeViewItem flowItemParent = selectItem.Parent as CIRTreeViewItem;
                // The node's parent and position are kept so the new node can be inserted at the
                // same place.
                int index = flowItemParent.Items.IndexOf(selectItem);
                selectItem.IsSelected = true;

                // The target app is looked up by the InitAppName read from the archive XML, not
                // taken from the old flow.
                CData_App appObject = Designer.Global.ZalteVex.DataContainer_App.GetByName(flowobject.InitAppName);
                if (appObject == null)
                {
                    // The old container stays in place and the new one is not added; the
                    // remaining entries are skipped and the documents are reopened.
                    break;
                }
                //先删除老的内存对象，再插入
                selectFlowObject.Parent.Delete(selectFlowObject);
                //再插入新的工单对象
                appObject.DataContainer_Flow.Add(flowobject);

                // Module text is read with a 1-based counter until the lookup returns null; each
                // part carries a module name and its XML. Only modules that already exist in the
                // new flow get the XML and are compiled to their tree; unknown names are ignored.
                int count = 1;
                while (true)
                {
                    string modul = PubBase.base_GetValue(modulstr, "0B57E56505C3", count);
                    if (modul == null)
                    {
                        break;
                    }
                    string modulname = PubBase.base_GetValue(modul, "0B57E56505C4", 1);
                    string moduldetail = PubBase.base_GetValue(modul, "0B57E56505C4", 2);
                    if (modulname != null && moduldetail != null)
                    {
                        CData_Modul modulObject = flowobject.DataContainer_Modul.GetByName(modulname);
                        if (modulObject != null)
                        {
                            modulObject.XMLString = moduldetail;
                            Designer.Global.ZalteVex.CIRCompile.CompileModulCodeToTree(modulObject);
                        }
                    }
                    count++;
                }

                Designer.Global.ZalteVex.CIRCompile.CompileFlow(flowobject);

                selectItem = resourceTree.InsertOneNode(flowItemParent, flowobject, index);
                selectItem.IsSelected = true;
                //签出所有工单
                Designer.Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.SetFlowCheckOut();
                flowobject.IsCheckOut = true;
                //获取归档列表
                CIRComm.CommInfo.mSendInfo1581.clear();
                CIRComm.CommInfo.mSendInfo1581.tccid = flowobject.FlowID.ToString();
                CIRComm.CIRAdapters.MAdapter1581.Run();
                // Fetches the archive list for the new flow; if the request fails, Archives stays
                // as built from the XML, and CanExecute checks it for null.
                if (CIRComm.CommInfo.mRecvInfo1581.XYM == CIRComm.ERetCode.success)
                {
                    //设置Archives属性
                    flowobject.Archives = CIRComm.CommInfo.mRecvInfo1581.archives;
                }

                Designer.Global.MainForm.MAvalonDockCtl.MDockableContentProperty.Refresh();
            }

            ReloadDocuments();
        }

        /// <summary>
        /// 装载前关闭所有文档
        /// </summary>
        private void CloseDocuments()
        {
            // Records every open document in host order, then removes them all. Documents of other
            // kinds are still recorded, with IsModule false and no names.
            reloadList.Clear();
            object selectedItem = Global.MainForm.DocumentHost.SelectedItem;
            for (int i = 0; i < Global.MainForm.DocumentHost.Items.Count; i++)
            {
                ReloadDocument reloadDoc = new ReloadDocument();
                object obj = Global.MainForm.DocumentHost.Items[i];
                if (obj == selectedItem)
                {
                    reloadDoc.IsCurrent = true;
                }
                else
                {
                    reloadDoc.IsCurrent = false;
                }
                if (obj is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner moduldesigner = obj as DocumentContentModulDesigner;
                    reloadDoc.IsModule = true;
                    reloadDoc.IsShowView = moduldesigner.ModulDesigner.IsShowView;
                    reloadDoc.AppName = moduldesigner.MDataModul.AppName;
                    reloadDoc.FLowName = moduldesigner.MDataModul.FlowName;
                    reloadDoc.ModuleName = moduldesigner.MDataModul.ModulName;
                }
                else if (obj is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable variabledesigner = obj as DocumentContentEditVariable;
                    reloadDoc.IsModule = false;
                    reloadDoc.FlowID = variabledesigner.MDataFlow.FlowID;
                    reloadDoc.FLowName = variabledesigner.MDataFlow.FlowName;
                    reloadDoc.AppName = variabledesigner.MDataFlow.AppName;
                }
                reloadList.Add(reloadDoc);
            }
            Global.MainForm.DocumentHost.Items.Clear();
        }

        /// <summary>
        /// 装载后重新打开关闭的文档
        /// </summary>
        private void ReloadDocuments()
        {
            // Reopens recorded documents in their original order by looking up the module or flow
            // by name in the current data, so they show the objects loaded from the archive.
            // Entries whose object is not found are dropped.
            AvalonDock.DocumentContent selectedDocument = null;
            object content = null;
            for (int i = 0; i < reloadList.Count; i++)
            {
                ReloadDocument reloadDoc = reloadList[i];
                if (reloadDoc.IsModule)
                {
                    CData_Modul modul = Global.ZalteVex.GetDataObject_Modul(reloadDoc.AppName, reloadDoc.FLowName, reloadDoc.ModuleName);
                    if (modul != null)
                    {
                        // Module designers get their view mode back and have their relation
                        // drawing and tree rebuilt.
                        var moduldesigner = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul);
                        moduldesigner.ModulDesigner.IsShowView = reloadDoc.IsShowView;
                        moduldesigner.ModulDesigner.RelationForm.MDrawFlow.Draw();
                        moduldesigner.ModulDesigner.TreeForm.LoadTree();
                        if (reloadDoc.IsCurrent)
                        {
                            content = moduldesigner;
                            selectedDocument = moduldesigner;
                        }
                    }
                }
                else
                {
                    CData_Flow flow = Global.ZalteVex.GetDataObject_Flow(reloadDoc.AppName, reloadDoc.FLowName);
                    if (flow != null)
                    {
                        var vardesigner = Global.MainForm.MAvalonDockCtl.ShowFlowVarialbeDesigner(flow);
                        if (reloadDoc.IsCurrent)
                        {
                            content = vardesigner;
                            selectedDocument = vardesigner;
                        }
                    }
                }
                // Lets the UI process pending work after each document is opened.
                CIRApplication.DoEvents();
            }

            // The document flagged IsCurrent is selected and activated last; if it was not
            // reopened, the selection is left as the reopening produced it.
            if (content != null)
            {
                Global.MainForm.DocumentHost.SelectedItem = content;
                selectedDocument.Activate();
            }
        }

        /// <summary>
        /// Asks the server to load archiveName for the first flow in the list, identified by its
        /// app's server and app IDs, its flow ID and this client's unique ID. On failure it shows
        /// the server message, and nothing is closed or replaced. On success the returned text goes
        /// to LoadFlowsInfo, with the same list as the set of flows that may be replaced.
        /// </summary>
        private void flowReport(List<CData_Flow> flowInfoList, string archiveName)
        {
            if (flowInfoList == null || flowInfoList.Count == 0)
                return;

            CIRComm.CommInfo.mSendInfo2613.clear();
            CIRComm.CommInfo.mSendInfo2613.svrid = flowInfoList[0].Parent.Parent.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2613.appid = flowInfoList[0].Parent.Parent.AppID;
            CIRComm.CommInfo.mSendInfo2613.flowid = flowInfoList[0].FlowID;
            CIRComm.CommInfo.mSendInfo2613.archiveName = archiveName;
            CIRComm.CommInfo.mSendInfo2613.uniqueid = FensaNia.CIRGlobal.UniqueID;
            CIRComm.CIRAdapters.MAdapter2613.Run();
            if (CIRComm.CommInfo.mRecvInfo2613.XYM != CIRComm.ERetCode.success)
            {
                CIRMessageBox.ShowError(String.Format("装载归档失败!\r\n\r\n原因:{0}", CIRComm.CommInfo.mRecvInfo2613.retmsg));
                return;
            }

            LoadFlowsInfo(CIRComm.CommInfo.mRecvInfo2613.flowinfo, flowInfoList);
        }

        public override void Run(object param)
        {
            // The parameter carries the archive name, and a null parameter does nothing; only the
            // selected TCC is loaded.
            if (param == null)
                return;
            closeList.Clear();
            List<CData_Flow> flowInfoList = new List<CData_Flow>();
            flowInfoList.Add(SelectedTcc);
            flowReport(flowInfoList, param.ToString());
        }

        public override bool CanExecute
        {
            get
            {
                // Enabled only for a selected TCC that is checked out and has an archive list.
                CData_Flow flowobject = SelectedTcc;
                if (flowobject == null)
                    return false;
                if (!flowobject.IsCheckOut)
                {
                    return false;
                }
                if (flowobject.Archives == null)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
