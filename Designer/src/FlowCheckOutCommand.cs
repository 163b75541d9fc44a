/*
 * Checks out every flow covered by the resource-tree selection with one 2740 request. It then
 * replaces each successfully checked-out flow with a copy rebuilt from the XML the server
 * returned. Open documents of a replaced flow are closed and recorded in reloadList, then reopened
 * by name once the new flow object is in place, and the previously selected one is selected again.
 * When exactly one flow was requested and it succeeded, its start module is opened if no document
 * of it was reopened. Any failures are listed in a CheckoutMessage dialog. reloadList is instance
 * state shared by CloseDocuments, ReloadDocuments and flowReport, and flowReport clears it at the
 * start of each run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AvalonDock;

using System.Windows;
using FensaNia;
using ZalteVex;
using CIRComm;
using Microsoft.Win32;
using CIRUI;
using System.Linq;

namespace Designer
{
    public class FlowCheckOutCommand : DesignerCommand
    {
        //类内成员函数
        #region
        object SelectedDocument;
        /// <summary>
        /// Snapshot of one closed document. IsModule selects the reopen path: a module designer is
        /// found again by app, flow and module name, and a variable editor by app and flow name.
        /// FlowID is recorded but not used for the lookup. IsCurrent marks the document that was
        /// selected when closing began.
        /// </summary>
        class ReloadDocument
        {
            public string AppName { get; set; }
            public string FLowName { get; set; }
            public string ModuleName { get; set; }
            public bool IsModule { get; set; } //true为模块文档，false为参数文档
            public bool IsShowView { get; set; }  
            public int FlowID { get; set; }
            public bool IsCurrent { get; set; }  //标记当前document
        }
        /// <summary>
        /// Filled by CloseDocuments and read by ReloadDocuments, so entries must be added before
        /// the old flow object is deleted and read only after the new one is registered.
        /// </summary>
        List<ReloadDocument> reloadList = new List<ReloadDocument>();
        string moduleName = string.Empty;
        int flowID = -1;

        #endregion

        //类方法
        #region
        public FlowCheckOutCommand()
        {
            WaitText = "正在签出容器...";
        }

      

        void LoadFlowsInfo(string flowsinfo, List<CData_Flow> successFlowList)
        {
            SelectedDocument = Global.MainForm.DocumentHost.SelectedItem;
            if (SelectedDocument is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner doc = SelectedDocument as DocumentContentModulDesigner;
                moduleName = doc.MDataModul.AppName + doc.MDataModul.FlowName + doc.MDataModul.ModulName;
            }
            else if (SelectedDocument is DocumentContentEditVariable)
            {
                DocumentContentEditVariable doc = SelectedDocument as DocumentContentEditVariable;
                flowID = doc.MDataFlow.FlowID;
            }

            // An empty flowsinfo or no successful flows returns before ReloadDocuments; nothing
            // has been closed by this point, so no documents are lost.
            if (string.IsNullOrEmpty(flowsinfo) || successFlowList == null || successFlowList.Count == 0)
                return;
            string sXMLString_Flow;
            string sXMLString_Modul;
            string sModulName;
            // Walks the flow entries by a 1-based index until base_GetValue returns null. In each
            // entry, part 1 is the flow XML and part 2 holds the module entries.
            for (int i = 1; ; i++)
            {
                string sFlowInfo = FensaNia.PubBase.base_GetValue(flowsinfo, "0B57E56505C1", i); //取容器信息
                if (sFlowInfo == null)
                    break;
                sXMLString_Flow = FensaNia.PubBase.base_GetValue(sFlowInfo, "0B57E56505C2", 1); //容器XMLString
                sXMLString_Modul = FensaNia.PubBase.base_GetValue(sFlowInfo, "0B57E56505C2", 2); //模块xmlstring 信息
                // An entry whose flow XML does not parse is skipped, and the remaining entries are
                // still processed.
                CData_Flow flowobject = Global.ZalteVex.ParFlowFile.ConvertFromXML(sXMLString_Flow);
                if (flowobject == null) continue;
                //新的容器
                if (successFlowList.FindIndex(c => (c.FlowName == flowobject.FlowName)) != -1)
                {
                    CData_Flow oldFlow = successFlowList.SingleOrDefault<CData_Flow>(c => (c.FlowName == flowobject.FlowName));
                    UserControlResourceTree tree = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree; //资源树
                    CIRTreeViewItem node = tree.MTreeView.FindItemFromRootByTag(oldFlow);
                    // A flow with no resource-tree node ends the whole method at once, so
                    // ReloadDocuments is not reached for any documents already closed.
                    if (node == null) return;
                    // Documents are closed and recorded while they still point at the old flow
                    // object, because the reload later looks them up by name in the new one.
                    CloseDocuments(oldFlow);
                    CIRTreeViewItem appNode = node.Parent as CIRTreeViewItem;
                    // The old node's position under its app node is kept so the new node can be
                    // inserted at the same place.
                    int index = appNode.Items.IndexOf(node);
                    node.IsSelected = true;
                    CData_App app = Global.ZalteVex.DataContainer_App.GetByName(flowobject.InitAppName);
                    // Break leaves the flow loop; the old flow is deleted only after this, so it
                    // stays in place.
                    if (app == null) break;
                    // The old flow is removed from its parent before the rebuilt one is added to
                    // the app named by InitAppName.
                    oldFlow.Parent.Delete(oldFlow);
                    app.DataContainer_Flow.Add(flowobject);
                    // For each module entry, the module XML is copied onto the same-named module
                    // of the new flow and compiled to its tree. Entries without a name or XML, or
                    // naming a module the flow lacks, are skipped.
                    for (int j = 1; ; j++)
                    {
                        string sModulInfo = FensaNia.PubBase.base_GetValue(sXMLString_Modul, "0B57E56505C3", j);
                        if (sModulInfo == null)
                            break;
                        sModulName = FensaNia.PubBase.base_GetValue(sModulInfo, "0B57E56505C4", 1); //模块名
                        string sModulXMLString = FensaNia.PubBase.base_GetValue(sModulInfo, "0B57E56505C4", 2); //模块xmlstring
                        if (sModulName == null || sModulXMLString == null) continue;
                        CData_Modul modul = flowobject.DataContainer_Modul.GetByName(sModulName);
                        if (modul != null)
                        {
                            modul.XMLString = sModulXMLString;
                            Global.ZalteVex.CIRCompile.CompileModulCodeToTree(modul); //触片转换
                        }
                    }
                    // The whole flow is compiled only after all module XML has been applied.
                    Global.ZalteVex.CIRCompile.CompileFlow(flowobject); //变量编译，转换成触片
                    node = tree.InsertOneNode(appNode, flowobject, index);
                    node.IsSelected = true;
                    Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.SetFlowCheckOut();
                    // The flow is flagged as checked out before its archives are fetched. If the
                    // 1581 request fails, the archives parsed from XML are kept.
                    flowobject.IsCheckOut = true;

                    // 获取时刻表信息
                    CommInfo.mSendInfo1581.clear();
                    CommInfo.mSendInfo1581.tccid = flowobject.FlowID.ToString();
                    CIRAdapters.MAdapter1581.Run();
                    if (CommInfo.mRecvInfo1581.XYM == ERetCode.success)
                    {
                        flowobject.Archives = CommInfo.mRecvInfo1581.archives;
                    }
                    Global.MainForm.MAvalonDockCtl.MDockableContentProperty.Refresh();
                }
            }
            // Reopens every document recorded in reloadList during the loop, for all replaced
            // flows together.
            ReloadDocuments();
        }

        /// <summary>
        /// Closes every open document that belongs to the given flow and records a ReloadDocument
        /// for each. IsCurrent compares each document with the item that was selected on entry.
        /// </summary>
        void CloseDocuments(CData_Flow mFlow)
        {
            //把当前文档保存，重新打开所有打开的Docment
            object activeObj = Global.MainForm.DocumentHost.SelectedItem; //记录当前Document
            for (int i = 0; i < Global.MainForm.DocumentHost.Items.Count; i++)
            {
                object item = Global.MainForm.DocumentHost.Items[i];
                if (item is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner doc = item as DocumentContentModulDesigner;
                    if (doc.MDataModul.Parent.Parent == mFlow)
                    {
                        ReloadDocument redoc = new ReloadDocument();
                        reloadList.Add(redoc);
                        redoc.IsCurrent = (item == activeObj);
                        redoc.IsModule = true;
                        redoc.IsShowView = doc.ModulDesigner.IsShowView;
                        redoc.AppName = doc.MDataModul.AppName;
                        redoc.FLowName = doc.MDataModul.FlowName;
                        redoc.ModuleName = doc.MDataModul.ModulName;
                        Global.MainForm.DocumentHost.Items.Remove(item);
                        // Stepping back keeps the next document from being skipped after a
                        // removal. Example: with items [A,B,C], removing A at i=0 sets i to -1,
                        // and the loop's increment brings it back to 0, which is now B.
                        i--;
                    }
                }
                else if (item is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable doc = item as DocumentContentEditVariable;
                    if (doc.MDataFlow == mFlow)
                    {
                        ReloadDocument redoc = new ReloadDocument();
                        reloadList.Add(redoc);
                        redoc.IsCurrent = (item == activeObj);
                        redoc.IsModule = false;
                        redoc.FlowID = doc.MDataFlow.FlowID;
                        redoc.FLowName = doc.MDataFlow.FlowName;
                        redoc.AppName = doc.MDataFlow.AppName;
                        Global.MainForm.DocumentHost.Items.Remove(item);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Reopens each recorded document by name lookup, so entries whose module or flow no longer
        /// exists are skipped. A module designer gets its IsShowView state back. DoEvents runs
        /// after each document is opened.
        /// </summary>
        void ReloadDocuments()
        {
            DocumentContent selectedDoc = null;
            object selectedObj = null;
            for (int i = 0; i < reloadList.Count; i++)
            {
                ReloadDocument redoc = reloadList[i];
                if (redoc.IsModule)
                {
                    CData_Modul modul = Global.ZalteVex.GetDataObject_Modul(redoc.AppName, redoc.FLowName, redoc.ModuleName);
                    if (modul != null)
                    {
                        DocumentContentModulDesigner doc = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul);
                        doc.ModulDesigner.IsShowView = redoc.IsShowView;
                        if (redoc.IsCurrent)
                        {
                            selectedObj = doc;
                            selectedDoc = doc;
                        }
                    }
                }
                else
                {
                    CData_Flow flow = Global.ZalteVex.GetDataObject_Flow(redoc.AppName, redoc.FLowName);
                    if (flow != null)
                    {
                        DocumentContentEditVariable doc = Global.MainForm.MAvalonDockCtl.ShowFlowVarialbeDesigner(flow);
                        if (redoc.IsCurrent)
                        {
                            selectedObj = doc;
                            selectedDoc = doc;
                        }
                    }
                }
                FensaNia.CIRApplication.DoEvents();
            }
            // Selection is set only after all documents are open, to the one reopened from the
            // entry marked IsCurrent.
            if (selectedObj != null) // 激活当前
            {
                Global.MainForm.DocumentHost.SelectedItem = selectedObj;
                selectedDoc.Activate();
            }
        }

        /// <summary>
        /// Checks out the given flows in one request. An empty or null list does nothing, and a
        /// failed request shows the server message before any local change is made.
        /// </summary>
        void flowReport(List<CData_Flow> flowInfoList)
        {
            reloadList.Clear();
            if (flowInfoList == null || flowInfoList.Count == 0)
                return;

            //先签出容器
            CIRComm.CommInfo.mSendInfo2740.clear();
            List<int> idLIst = new List<int>();
            flowInfoList.ForEach(t => { idLIst.Add(t.FlowID); });
            CIRComm.CommInfo.mSendInfo2740.svrid = flowInfoList[0].Parent.Parent.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2740.appid = flowInfoList[0].Parent.Parent.AppID;
            CIRComm.CommInfo.mSendInfo2740.flowIdList = idLIst;
            CIRComm.CommInfo.mSendInfo2740.records = idLIst.Count;
            CIRComm.CommInfo.mSendInfo2740.uniqueid = CIRGlobal.UniqueID;
            CIRComm.CIRAdapters.MAdapter2740.Run();
            if (CIRComm.CommInfo.mRecvInfo2740.XYM != ERetCode.success)
            {
                FensaNia.CIRMessageBox.ShowError(string.Format("容器签出失败!\r\n\r\n原因:{0}", CIRComm.CommInfo.mRecvInfo2740.retmsg));
                return;
            }

            //先关闭加载出来的容器
            List<CData_Flow> successFlowList = flowInfoList.FindAll(c => (CommInfo.mRecvInfo2740.checkoutList.Exists(f => (f.isSuccess == true && f.flowName == c.FlowName))));

            reloadList.Clear();
            LoadFlowsInfo(CommInfo.mRecvInfo2740.flowinfo, successFlowList);


            // The flow is looked up again by name because LoadFlowsInfo replaced the object. Its
            // start module is opened only when no reopened document belongs to that flow.
            if (flowInfoList.Count == 1 && successFlowList.Count > 0) // 单一处理直接打开工作区
            {
                CData_Flow defaultFlow = Global.ZalteVex.GetDataObject_Flow(successFlowList[0].AppName, successFlowList[0].FlowName); //签出的容器中第一个
                if (defaultFlow != null && reloadList.FindIndex(c => (c.FLowName.Equals(defaultFlow.FlowName))) == -1)
                {
                    DocumentContent doc = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(defaultFlow.StartModul);
                    Global.MainForm.DocumentHost.SelectedItem = doc;
                    doc.Activate();
                }
            }

            //签出失败处理
            List<CheckoutInfo> checkoutFailInfoList = CommInfo.mRecvInfo2740.checkoutList.FindAll(f => (f.isSuccess == false));
            StringBuilder sb = new StringBuilder();
            if (checkoutFailInfoList.Count > 0)
            {
                sb.AppendLine(string.Format("成功签出数： {0}    失败签出数： {1}", successFlowList.Count, checkoutFailInfoList.Count));
                if (checkoutFailInfoList.Count > 0)
                {
                    sb.AppendLine("---------------------------------------------------------------------------");
                }
                int infoIndex = 1;
                checkoutFailInfoList.ForEach(f =>
                {
                    sb.AppendLine(" " + infoIndex++ + ". " + f.flowName + "失败原因:" + f.checkoutDescription);
                });
                CheckoutMessage msg = new CheckoutMessage(sb);
                msg.ShowDialog();
            }
        }

        protected override void RunWithReport()
        {
            //为了兼容Monitor采取使用多笔数据进行签出方式
            flowReport(GetFlowFromResourceTree());
        }

        /// <summary>
        /// Maps the resource-tree selection to flows. A flow gives itself, a TCC or app gives its
        /// flow list, a module gives its Parent.Parent, and a flow's parameter container or module
        /// container gives its owning flow. Any other selection gives an empty list.
        /// </summary>
        List<CData_Flow> GetFlowFromResourceTree()
        {
            object selectData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            List<CData_Flow> returnData = new List<CData_Flow>();
            if (selectData is CData_Flow)
            {
                returnData.Add(selectData as CData_Flow);
            }
            else if (selectData is CData_TCC)
            {
                returnData = (selectData as CData_TCC).List;
            }
            else if (selectData is CData_App)
            {
                returnData = (selectData as CData_App).DataContainer_Flow.List;
            }
            else if (selectData is CData_Modul)
            {
                CData_Modul currentModul = selectData as CData_Modul;
                returnData.Add(currentModul.Parent.Parent);
            }
            else if (selectData is CDataContainer_Para) // 右键容器参数
            {
                CDataContainer_Para currentVariable = selectData as CDataContainer_Para;
                // GetDataObject_Flow may return null, and that null is left out of the list.
                CData_Flow paraFlow = Global.ZalteVex.GetDataObject_Flow(currentVariable.AppName, currentVariable.FlowName);
                if (paraFlow != null)
                    returnData.Add(paraFlow);
            }
            else if (selectData is CDataContainer_Modul) // 打开容器模块，容器树无容器选中情况，明确加入
            {
                CDataContainer_Modul moduldatat = selectData as CDataContainer_Modul;
                returnData.Add(moduldatat.Parent);
            }
            return returnData;
        }

        #endregion

        #region 类内实例属性

        /// <summary>
        /// 类内实例属性
        /// 当前对象是否允许使用
        /// </summary>
        public override bool CanExecute
        {
            get
            {
                // The command is enabled whenever the selection resolves to at least one flow.
                List<CData_Flow> dataFlows = GetFlowFromResourceTree();
                if (dataFlows == null || dataFlows.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion
    }
}
