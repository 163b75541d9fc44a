/*
 * Commands that act on one flow container. Pause, reload and reset each talk to the server, and
 * restore only shows a notice. Each run takes the flow from the parameter, or else the selected
 * flow, and asks for confirmation. It then fills a shared CommInfo send object, calls the matching
 * adapter's Run() and reads the result from the matching receive object. Success, failure and
 * cancel each leave their own text in EndText. Reload also rebuilds the cached flow, its modules,
 * its resource tree node and the open graph windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Monitor.UI;
using CIRUI;
using ZalteVex;
using CIRComm;
using System.Windows.Controls;
using FensaNia;
using System.Threading;

namespace Monitor.Control
{
    /// <summary>
    /// 暂停容器
    /// </summary>
    public class FlowPauseCommand : CommandBase
    {
        /// <summary>
        /// BeginText and EndText are only defaults; RunWithReport overwrites EndText with the text
        /// for the outcome it reaches.
        /// </summary>
        public FlowPauseCommand()
        {
            this.BeginText = "正在暂停控制容器...";
            this.EndText = "暂停成功";
        }

        /// <summary>
        /// Pause sends the 3103 request with opflag 1 for this flow; on success the flow's State
        /// takes the flowstate the server returns.
        /// </summary>
        public override void RunWithReport(object param)
        {
            // A parameter that is not a CData_Flow turns into null here and falls back to
            // SelectedFlow; with neither, an alert shows and nothing is sent.
            CData_Flow data = param as CData_Flow;
            if (data == null)
                data = SelectedFlow;
            if (data == null)
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
                return;
            }
            if (CIRMessageBox.ShowConfirm(string.Format("确定要暂停容器 {0} ?", data.FlowName)) == System.Windows.MessageBoxResult.No)
            {
                this.EndText = "操作取消";
                return;
            }

            // The shared send object is cleared before it is filled. The controller ID and AppID
            // come from the flow's grandparent, and the flow ID from the flow itself.
            CommInfo.mSendInfo3103.clear();
            CommInfo.mSendInfo3103.svrid = data.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3103.appid = data.Parent.Parent.AppID;
            CommInfo.mSendInfo3103.flowid = data.FlowID;
            CommInfo.mSendInfo3103.opflag = 1;

            CIRAdapters.MAdapter3103.Run();
            // Any code other than success shows retmsg and returns before State is touched.
            if (CommInfo.mRecvInfo3103.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3103.retmsg);
                this.EndText = "暂停操作失败:" + CommInfo.mRecvInfo3103.retmsg;
                return;
            }
            this.EndText = "暂停操作成功";
            data.State = CommInfo.mRecvInfo3103.flowstate;
        }

        /// <summary>
        /// Enabled when a flow is selected or one is passed in, matching the order in which
        /// RunWithReport picks its flow.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return SelectedFlow != null || parameter is CData_Flow;
        }
    }

    /// <summary>
    /// 重载容器数据
    /// </summary>
    public class FlowReloadCommand : CommandBase
    {
        public FlowReloadCommand()
        {
            this.BeginText = "正在重载数据...";
            this.EndText = "重载数据成功";
        }

        /// <summary>
        /// Reload asks the server (2602) for the flow's definition, then swaps the cached flow
        /// object for one rebuilt from the reply.
        /// </summary>
        public override void RunWithReport(object param)
        {
            CData_Flow data = param as CData_Flow;
            if (data == null)
                data = SelectedFlow;
            if (data == null)
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
                return;
            }
            if (CIRMessageBox.ShowConfirm(string.Format("确定要重载容器 {0} ?", data.FlowName)) == System.Windows.MessageBoxResult.No)
            {
                this.EndText = "操作取消";
                return;
            }

            CommInfo.mSendInfo2602.clear();
            CommInfo.mSendInfo2602.svrid = data.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo2602.appid = data.Parent.Parent.AppID;
            CommInfo.mSendInfo2602.flowid = data.FlowID;
            CommInfo.mSendInfo2602.uniqueid = CIRGlobal.UniqueID;
            CIRAdapters.MAdapter2602.Run();

            if (CommInfo.mRecvInfo2602.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo2602.retmsg);
                // neterr gets a fixed reason text; any other failure appends the server's retmsg.
                if (CommInfo.mRecvInfo2602.XYM == ERetCode.neterr)
                {
                    this.EndText = "重载控制容器数据失败,原因是:后台无容器数据";
                    return;
                }
                else
                {
                    this.EndText = "重载容器数据失败,原因是:" + CommInfo.mRecvInfo2602.retmsg;
                    return;
                }
            }

            // Names of the modules whose graph windows were open for this flow, so those windows
            // can be reopened on the new flow object.
            System.Collections.Generic.List<string> lstModulName = new List<string>();
            // Count is re-read on each pass because closing a window can shrink the collection.
            for (int i = 0; i < Global.MainForm.MMdiManager.MMdiContainer.Children.Count; i++)
            {
                WPF.MDI.MdiChild child = Global.MainForm.MMdiManager.MMdiContainer.Children[i];
                if (child == null)
                    continue;
                WPF.MDI.MdiChild mdiChild = child;
                if (!(mdiChild.Content is UserControlGraphMoni))
                    continue;
                UserControlGraphMoni WinMoni = mdiChild.Content as UserControlGraphMoni;
                if (data.DataContainer_Modul.List.Contains(WinMoni.MModul))
                {
                    lstModulName.Add(WinMoni.ModulName);
                    child.Close();
                    // Stepping i back re-reads the same index on the next pass, which lands on the
                    // following child when Close has removed this one from Children.
                    i--;
                    child.RaiseEvent(new System.Windows.RoutedEventArgs(WPF.MDI.MdiChild.ClosedEvent));
                }
            }

            //先从缓存当中找到图形，删除缓存
            CData_App mApp = Global.ZalteVex.GetDataObject_App(data.AppName);
            // The old flow leaves the app's flow container before the rebuilt flow is added
            // further down, so the container does not hold both.
            mApp.DataContainer_Flow.Delete(data);
            string flowInfo = CommInfo.mRecvInfo2602.flowinfo;
            // The reply string is split with base_GetValue under one key: field 1 is parsed as the
            // flow XML and field 2 is read as the module list.
            string flowXml = PubBase.base_GetValue(flowInfo, "0B57E56505C2", 1);
            string modulListInfo = PubBase.base_GetValue(flowInfo, "0B57E56505C2", 2);
            CData_Flow NewFlow = Global.ZalteVex.ParFlowFile.ConvertFromXML(flowXml);
            // The tree item is found from the old flow object and then bound to the new one: its
            // context menu now, and its data after compilation.
            CIRTreeViewItem FlowItem = Global.MainForm.MResourceTree.MTreeView.FindFlowItemFromRootByID(data);
            FlowItem.ContextMenu = new ResourceTreeContextMenuFlow(NewFlow);
            mApp.DataContainer_Flow.Add(NewFlow);

            // Module entries are read at index 1, 2, 3 and so on until base_GetValue returns null.
            // With two entries, for example, the loop stops at index 3.
            for (int index = 1; ; index++)
            {
                string modulInfo = PubBase.base_GetValue(modulListInfo, "0B57E56505C3", index);
                if (modulInfo == null)
                    break;
                string modulName = PubBase.base_GetValue(modulInfo, "0B57E56505C4", 1);
                string modulXml = PubBase.base_GetValue(modulInfo, "0B57E56505C4", 2);
                // Entries that lack a name or XML, or that name a module the new flow does not
                // have, are skipped.
                if (modulName != null && modulXml != null)
                {
                    CData_Modul modul = NewFlow.DataContainer_Modul.GetByName(modulName);
                    if (modul != null)
                    {
                        modul.XMLString = modulXml;
                        // Each matching module gets its XML and is compiled into its tree before
                        // the flow itself is compiled.
                        Global.ZalteVex.CIRCompile.CompileModulCodeToTree(modul);
                    }
                }
            }

            // The flow is compiled after all of its modules, and the tree node is refreshed from
            // the compiled flow.
            Global.ZalteVex.CIRCompile.CompileFlow(NewFlow);
            Global.MainForm.MResourceTree.UpdateTreeNodeData(FlowItem, NewFlow);

            // If no graph window was closed above, the new flow's start module opens in one.
            if (lstModulName == null || lstModulName.Count == 0)
            {
                UserControlGraphMoni winModuleGraph = new UserControlGraphMoni(NewFlow.StartModul);
                Global.MainForm.MMdiManager.AddCommonForm(winModuleGraph);
            }
            // Otherwise each closed window is reopened on the new flow, walking the saved names
            // from last to first.
            for (int i = lstModulName.Count - 1; i >= 0; i--)
            {
                CData_Modul data_modul = NewFlow.DataContainer_Modul.GetByName(lstModulName[i]);
                // A module that no longer exists in the new flow is not reopened.
                if (data_modul != null)
                {
                    UserControlGraphMoni winModuleGraph = new UserControlGraphMoni(data_modul);
                    Global.MainForm.MMdiManager.AddCommonForm(winModuleGraph);
                }
            }
            // Jobs are refetched with true once the new flow sits in the app container and the
            // windows are rebuilt.
            Global.ZalteVex.GetAllCData_Job(true);
            this.EndText = NewFlow.FlowName + " 容器重载数据成功";
        }

        public override bool CanExecute(object parameter)
        {
            return SelectedFlow != null || parameter is CData_Flow;
        }
    }

    /// <summary>
    /// 重置容器
    /// </summary>
    public class FlowResetCommand : CommandBase
    {
        public FlowResetCommand()
        {
            this.BeginText = "正在重置容器...";
            this.EndText = "重置成功";
        }

        /// <summary>
        /// Reset sends the 3104 request for this flow. On success, State takes the returned
        /// flowstate.
        /// </summary>
        public override void RunWithReport(object param)
        {
            CData_Flow data = param as CData_Flow;
            if (data == null)
                data = SelectedFlow;
            if (data == null)
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
                return;
            }
            if (CIRMessageBox.ShowConfirm(string.Format("确定要重置容器 {0} ?", data.FlowName)) == System.Windows.MessageBoxResult.No)
            {
                this.EndText = "操作取消";
                return;
            }

            CommInfo.mSendInfo3104.clear();
            CommInfo.mSendInfo3104.svrid = data.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3104.appid = data.Parent.Parent.AppID;
            CommInfo.mSendInfo3104.flowid = data.FlowID;

            CIRAdapters.MAdapter3104.Run();
            if (CommInfo.mRecvInfo3104.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3104.retmsg);
                this.EndText = "重置操作失败:" + CommInfo.mRecvInfo3104.retmsg;
                return;
            }
            data.State = CommInfo.mRecvInfo3104.flowstate;
            this.EndText = "重置操作成功";

            // Each of the flow's jobs goes back to jrsINIT on the client, but only after the
            // server reports success; a failure leaves them as they were.
            data.GetAllJob().ForEach(j =>
                {
                    j.RunState = EJobRunState.jrsINIT;
                });
        }

        public override bool CanExecute(object parameter)
        {
            return SelectedFlow != null || parameter is CData_Flow;
        }
    }


    /// <summary>
    /// 恢复容器，暂未实现
    /// </summary>
    class FlowRestoreCommand : CommandBase
    {
        /// <summary>
        /// Restore makes no server call and only shows a not-implemented notice; CanExecute is
        /// inherited from CommandBase.
        /// </summary>
        public override void RunWithReport(object param)
        {
            CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
}
