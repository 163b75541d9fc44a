/*
 * Deletes the container (flow) selected in the resource tree. It checks that the flow is checked
 * out, asks the user to confirm, and asks the server to delete it. After the server succeeds, it
 * closes each open document that belongs to the flow and removes the flow from its parent and from
 * the compile error list. A refusal or a server failure returns before any local state changes.
 */
using System.Collections.Generic;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// 删除容器命令
    /// </summary>
    public class DeleteFlowCommand : DesignerCommand
    {
        #region 构造方法

        public DeleteFlowCommand()
        {
            this.WaitText = "正在删除容器...";
        }

        #endregion 构造方法

        public override bool CanExecute
        {
            get
            {
                // The command is enabled only for a selected CData_Flow that is checked out.
                CData_Flow mCData_Flow = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData as CData_Flow;
                if (mCData_Flow == null) return false;
                if (!mCData_Flow.IsCheckOut) return false;
                return true;
            }
        }

        #region 执行

        protected override void RunWithReport()
        {
            var activeData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;

            if (activeData is CData_Flow)
            {
                CData_Flow mCData_Flow = activeData as CData_Flow;
                // The check-out state is tested again at run time, and a flow that is not checked
                // out gets an alert.
                if (!mCData_Flow.IsCheckOut)
                {
                    CIRMessageBox.ShowAlert(string.Format("{0}未签出,不能删除", mCData_Flow.FlowName));
                    return;
                }
                if (CIRMessageBox.ShowConfirm("是否确定删除:" + mCData_Flow.FlowName + "?") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }

                // The shared send buffer is cleared before it is filled. The server and app
                // identity come from the flow's grandparent, the app that holds the control node.
                CommInfo.mSendInfo2711.clear();
                CommInfo.mSendInfo2711.uniqueid = CIRGlobal.UniqueID;
                CommInfo.mSendInfo2711.svrid = mCData_Flow.Parent.Parent.CtlNode.CtlID;
                CommInfo.mSendInfo2711.svrname = mCData_Flow.Parent.Parent.CtlNode.Name;
                CommInfo.mSendInfo2711.appname = mCData_Flow.AppName;
                CommInfo.mSendInfo2711.appid = mCData_Flow.Parent.Parent.AppID;
                CommInfo.mSendInfo2711.flowid = mCData_Flow.FlowID;
                CommInfo.mSendInfo2711.flowname = mCData_Flow.FlowName;

                CIRAdapters.MAdapter2711.Run();

                if (CommInfo.mRecvInfo2711.XYM != ERetCode.success)
                {
                    CIRMessageBox.ShowError(CommInfo.mRecvInfo2711.retmsg);
                    return;
                }

                var items = Global.MainForm.DocumentHost.Items;
                // The hosted items are copied before any document is closed, because closing
                // changes the host's collection.
                List<object> list = new List<object>();
                for (int i = 0; i < items.Count; i++)
                {
                    list.Add(items[i]);
                }
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is DocumentContentModulDesigner)
                    {
                        DocumentContentModulDesigner content = list[i] as DocumentContentModulDesigner;
                        // A module designer belongs to this flow when its module's grandparent is
                        // the flow. IsSave is set first so that the module counts as saved when
                        // its designer closes.
                        if (content.MDataModul.Parent.Parent == mCData_Flow)
                        {
                            content.MDataModul.IsSave = true;
                            content.Close();
                        }
                    }
                    else if (list[i] is DocumentContentEditVariable)
                    {
                        DocumentContentEditVariable content = list[i] as DocumentContentEditVariable;
                        if (content.MDataFlow == mCData_Flow)
                        {
                            content.Close();
                        }
                    }
                }

                // Local removal and clearing the flow's compile errors come last, after every
                // related document has closed.
                mCData_Flow.Parent.Delete(mCData_Flow);

                Global.ZalteVex.DataContainer_CompileErrInfo.ClearByDataObject(mCData_Flow);
            }
        }

        #endregion 执行
    }
}
