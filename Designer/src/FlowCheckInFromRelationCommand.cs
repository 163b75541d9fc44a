/*
 * Checks in the flow behind the active designer document. It finds the flow, refuses if any open
 * document of that flow has unsaved changes, and sends one 2741 request. Only after the server
 * reports success does it clear the local checked-out state and make all open documents of that
 * flow read-only. Both CanExecute and RunWithReport require an active document whose flow is
 * checked out.
 */
using AvalonDock;
using System.Windows;
using FensaNia;
using CIRComm;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 由关联设计器触发的签入
    /// </summary>
    public class FlowCheckInFromRelationCommand : DesignerCommand
    {
        public FlowCheckInFromRelationCommand()
        {
            WaitText = "正在签入容器...";
        }

        /// <summary>
        /// Scans every open document for one that belongs to the flow and has unsaved changes. The
        /// first match shows a message, activates that document and returns true, so the check-in
        /// is abandoned; with no match it returns false.
        /// </summary>
        private bool IsFlowModi(CData_Flow flow)
        {
            foreach (object item in Global.MainForm.DocumentHost.Items)
            {
                if (item is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner doc = item as DocumentContentModulDesigner;
                    if (doc.MDataModul.Parent.Parent == flow && doc.MDataModul.IsXMLChanged)
                    {
                        CIRMessageBox.ShowInfo(string.Format("容器{0}未保存，不能签入", doc.MDataModul.FlowName));
                        doc.Activate();
                        return true;
                    }
                }
                else if (item is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable doc = item as DocumentContentEditVariable;
                    if (doc.MDataFlow == flow && doc.EditVariable.IsChanged)
                    {
                        CIRMessageBox.ShowInfo(string.Format("容器{0}未保存，不能签入", doc.MDataFlow.FlowName));
                        doc.Activate();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the flow as checked in, updates its resource-tree node, and sets every open module
        /// designer and variable editor of this flow to read-only. Documents of other flows are
        /// left as they are.
        /// </summary>
        private void SetFlowReadonly(CData_Flow mFlow)
        {
            mFlow.IsCheckOut = false;
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.SetFlowCheckIn(mFlow);
            foreach (object item in Global.MainForm.DocumentHost.Items)
            {
                if (item is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner doc = item as DocumentContentModulDesigner;
                    if (doc.MDataModul.Parent.Parent == mFlow)
                    {
                        doc.IsReadOnly = true;
                    }
                }
                else if (item is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable doc = item as DocumentContentEditVariable;
                    if (doc.MDataFlow == mFlow)
                    {
                        doc.IsReadOnly = true;
                    }
                }
            }
        }

        protected override void RunWithReport()
        {
            CData_Flow flow = GetFlowsFromDesigner();
            // A missing flow, or one that is not checked out, returns silently with no message.
            if (flow == null || !flow.IsCheckOut) return;
            if (IsFlowModi(flow)) return;

            CommInfo.mSendInfo2741.clear();
            // The request carries the session's unique ID plus the controller and app IDs from the
            // flow's Parent.Parent, with records fixed at 1 for the single flow ID added to the
            // list.
            CommInfo.mSendInfo2741.uniqueid = FensaNia.CIRGlobal.UniqueID;
            CommInfo.mSendInfo2741.svrid = flow.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo2741.appid = flow.Parent.Parent.AppID;
            CommInfo.mSendInfo2741.records = 1;
            CommInfo.mSendInfo2741.flowIdList.Add(flow.FlowID);
            CIRComm.CIRAdapters.MAdapter2741.Run();
            // On failure the server's message is shown, and the flow stays checked out with its
            // documents editable.
            if (CommInfo.mRecvInfo2741.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError(string.Format("容器签入失败!\r\n\r\n原因:{0}", CommInfo.mRecvInfo2741.retmsg));
                return;
            }

            //设置本地信息
            SetFlowReadonly(flow);
        }

        /// <summary>
        /// Unlike the compile command, there is no resource-tree fallback: active content that is
        /// neither document type gives null.
        /// </summary>
        private CData_Flow GetFlowsFromDesigner()
        {
            if (Global.MainForm.dockManager.ActiveContent is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveContent as DocumentContentModulDesigner;
                if (doc.MDataModul != null)
                {
                    return doc.MDataModul.Parent.Parent;
                }
            }
            else if (Global.MainForm.dockManager.ActiveContent is DocumentContentEditVariable)
            {
                DocumentContentEditVariable doc = Global.MainForm.dockManager.ActiveContent as DocumentContentEditVariable;
                if (doc.MDataFlow != null)
                {
                    return doc.MDataFlow;
                }
            }
            return null;
        }

        public override bool CanExecute
        {
            get
            {
                // Mirrors the first check in RunWithReport, so the command is enabled only for a
                // checked-out flow.
                CData_Flow flow = GetFlowsFromDesigner();
                if (flow != null && flow.IsCheckOut)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
