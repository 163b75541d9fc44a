/*
 * Checks in the checked-out control containers selected in the resource tree. RunWithReport
 * narrows the selection to flows with IsCheckOut set and stops if any of them has an unsaved open
 * document. It then sends all their IDs in one request to the server. Only after the server
 * reports success does it clear each flow's checked-out state, update its tree node, switch its
 * open documents to read-only and refresh the property pane. CanExecute uses the same selection
 * lookup.
 */
using System;
using System.Collections.Generic;
using CIRUI;
using ZalteVex;
using FensaNia;
using System.Windows.Controls;
using CIRComm;
using System.Windows;

namespace Designer
{
    /// <summary>
    /// 签入工单命令
    /// </summary>
    public class FlowCheckInCommand : DesignerCommand
    {
        public FlowCheckInCommand()
        {
            this.WaitText = "正在签入容器...";
        }

        /// <summary>
        /// Returns true at the first open document of this flow with unsaved changes, after telling
        /// the user and activating that document. Module designers are matched through their
        /// module's Parent.Parent, variable editors through their flow.
        /// </summary>
        private bool IsFlowModi(CData_Flow flowobject)
        {
            foreach (Object item in Global.MainForm.DocumentHost.Items)
            {
                if (item is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner Document = item as DocumentContentModulDesigner;
                    if (Document.MDataModul.Parent.Parent == flowobject)
                    {
                        if (Document.MDataModul.IsXMLChanged)
                        {
                            CIRMessageBox.ShowInfo(string.Format("容器{0}未保存，不能签入", Document.MDataModul.FlowName));
                            Document.Activate();
                            return true;
                        }
                    }
                }
                else if (item is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable Document = item as DocumentContentEditVariable;
                    if (Document.MDataFlow == flowobject)
                    {
                        if (Document.EditVariable.IsChanged)
                        {
                            CIRMessageBox.ShowInfo(string.Format("容器{0}未保存，不能签入", Document.MDataFlow.FlowName));
                            Document.Activate();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Puts a checked-in flow into its local read-only state: clears IsCheckOut, updates its
        /// tree node, and sets IsReadOnly on every open module designer or variable editor of the
        /// flow.
        /// </summary>
        private void SetFlowReadonly(CData_Flow mFlow)
        {
            mFlow.IsCheckOut = false;
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.SetFlowCheckIn(mFlow);
            foreach (Object item in Global.MainForm.DocumentHost.Items)
            {
                if (item is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner Document = item as DocumentContentModulDesigner;
                    if (Document.MDataModul.Parent.Parent == mFlow)
                    {
                        Document.IsReadOnly = true;
                    }
                }
                else if (item is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable Document = item as DocumentContentEditVariable;
                    if (Document.MDataFlow == mFlow)
                    {
                        Document.IsReadOnly = true;
                    }
                }
            }
        }


        protected override void RunWithReport()
        {
            List<CData_Flow> flowlist = GetFlowFromResourceTree();
            if (flowlist == null || flowlist.Count == 0)
                return;
            // Only checked-out flows are checked in; for example, an app with 5 flows of which 2
            // are checked out sends a request with 2 IDs.
            flowlist = flowlist.FindAll(c => c.IsCheckOut);
            if (flowlist == null || flowlist.Count == 0)
                return;
            foreach (var flowobject in flowlist)
            {
                // One unsaved document cancels the whole check-in, so no flow of the batch is
                // sent.
                if (IsFlowModi(flowobject))
                {
                    return;
                }
            }
            List<int> flowIdList = new List<int>();
            flowlist.ForEach(c => { flowIdList.Add(c.FlowID); });
            CIRComm.CommInfo.mSendInfo2741.clear();
            CIRComm.CommInfo.mSendInfo2741.uniqueid = FensaNia.CIRGlobal.UniqueID;
            // Server and application come from the first flow's app and are used for every ID in
            // the request.
            CIRComm.CommInfo.mSendInfo2741.svrid = flowlist[0].Parent.Parent.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2741.appid = flowlist[0].Parent.Parent.AppID;
            CIRComm.CommInfo.mSendInfo2741.records = flowIdList.Count;
            CIRComm.CommInfo.mSendInfo2741.flowIdList = flowIdList;
            CIRComm.CIRAdapters.MAdapter2741.Run();
            // On failure the server's message is shown and no local state changes.
            if (CIRComm.CommInfo.mRecvInfo2741.XYM != CIRComm.ERetCode.success)
            {
                CIRMessageBox.ShowError(String.Format("容器签入失败!\r\n\r\n原因:{0}", CIRComm.CommInfo.mRecvInfo2741.retmsg));
                return;
            }
            foreach (var flowobject in flowlist)
            {
                SetFlowReadonly(flowobject);
            }
            Designer.Global.MainForm.MAvalonDockCtl.MDockableContentProperty.Refresh();
        }

        /// <summary>
        /// Maps the tree selection to flows as the compile command does. Here the TCC and app cases
        /// take their List directly, and callers only read it through FindAll and Exists.
        /// </summary>
        private List<CData_Flow> GetFlowFromResourceTree()
        {
            var selectObject = Designer.Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            List<CData_Flow> flowList = new List<CData_Flow>();
            if (selectObject is CData_Flow)
            {
                flowList.Add(selectObject as CData_Flow);
            }
            else if (selectObject is CData_TCC)
            {
                flowList = (selectObject as CData_TCC).List;
            }
            else if (selectObject is CData_App)
            {
                flowList = (selectObject as CData_App).DataContainer_Flow.List;
            }
            else if (selectObject is CData_Modul)
            {
                var modulObject = selectObject as CData_Modul;
                flowList.Add(modulObject.Parent.Parent);
            }
            else if (selectObject is CDataContainer_Para)
            {
                var dcPara = selectObject as CDataContainer_Para;
                var paraFlow = Designer.Global.ZalteVex.GetDataObject_Flow(dcPara.AppName, dcPara.FlowName);
                if (paraFlow != null)
                    flowList.Add(paraFlow);
            }
            else if (selectObject is CDataContainer_Modul)
            {
                var dcModul = selectObject as CDataContainer_Modul;
                flowList.Add(dcModul.Parent);
            }

            return flowList;
        }

        public override bool CanExecute
        {
            get
            {
                List<CData_Flow> flowlist = GetFlowFromResourceTree();
                // Enabled when at least one selected flow is checked out, even if others are not.
                if (flowlist == null || flowlist.Count == 0 || flowlist.Exists(c => c.IsCheckOut) == false)
                {
                    return false;
                }

                return true;
            }
        }
    }
}
