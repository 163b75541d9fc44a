/*
 * Re-synchronises all flows from the server after the user confirms, replacing every locally held
 * flow with the server's payload. RunWithReport fixes the order: send the request through the
 * shared CommInfo 1201 buffers, stop the refresher, record the tree selection by name, close MDI
 * windows, delete every app's flows, parse and compile the payload, reload the tree and job data,
 * then look the selection up again among the new objects.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using System;
using System.Collections.Generic;

namespace Monitor.Control
{
    /// <summary>
    /// 重新获取工作流资源
    /// </summary>
    
    public class FlowAllReloadCommand : CommandBase
    {
        public FlowAllReloadCommand() {
            BeginText = "正在同步服务端数据...";
            EndText = "同步数据成功";
        }

        public override void RunWithReport(object param)
        {
            if (CIRMessageBox.ShowConfirm("确定要同步服务端资源吗？") == System.Windows.MessageBoxResult.No) {
                EndText = "操作取消";
                return;
            }

            // List.Find returns the first control node of server type; its CtlID becomes the
            // target server of the request.
            CData_CtlNode ctlnode = Global.ZalteVex.DataContainer_CtlNode.List.Find(c => c.CtlNodeType == ECtlNodeType.cntServer);
            if (ctlnode == null) {
                EndText = "操作异常";
                return;
            }

            CommInfo.mSendInfo1201.clear();
            CommInfo.mSendInfo1201.svrid = ctlnode.CtlID;
            CommInfo.mSendInfo1201.flowid = 0;
            CommInfo.mSendInfo1201.appid = 0;
            CommInfo.mSendInfo1201.envflag = EDataEnvFlag.work;
            CommInfo.mSendInfo1201.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo1201.systype = Global.MCIRSysType;

            // Run fills mRecvInfo1201 from the request built above; nothing local is touched
            // unless XYM is success, so a failed reply leaves flows and windows as they were.
            CIRAdapters.MAdapter1201.Run();
            if (CommInfo.mRecvInfo1201.XYM != ERetCode.success) 
            {
                return;
            }

            // The refresher stays stopped across the whole teardown and rebuild; Start is reached
            // only after the selection is restored.
            Global.Refresher.Stop();
            string flowsinfo = CommInfo.mRecvInfo1201.flowsinfo;

            //保存当前页面信息
            List<CIRObject> modullist = SavePageState();
            // Selection is kept as names, not object references, because ClearAllTCC deletes the
            // flow objects and the reload creates new ones.
            CIRObject cirobj = SaveTreeState();
            Global.MainForm.MMdiManager.AllClose();

            // Old flows must be gone before LoadFlowsInfo adds the server's flows to the same app
            // containers, and the tree and job reloads follow so they see only the new set.
            ClearAllTCC();
            LoadFlowsInfo(flowsinfo);
            Global.MainForm.MResourceTree.Reload(Global.ZalteVex);
            Global.ZalteVex.GetAllCData_Job(true);

            //恢复页面
            TryRecoverPageState(modullist);
            TryRecoverTreeState(cirobj);

            Global.Refresher.Start();
        }

        /// <summary>
        /// Encodes the selected tree item as Type 1 for an app, 2 for a flow or 3 for a module; any
        /// other selection, or none, yields null, which TryRecoverTreeState treats as nothing to
        /// restore.
        /// </summary>
        CIRObject SaveTreeState() {
            CIRObject cirobj = null;
            if (Global.MainForm.MResourceTree.SelectedItem is CData_App)
            {
                cirobj = new CIRObject() { Appname = (Global.MainForm.MResourceTree.SelectedItem as CData_App).AppName, Type = 1 };
            }
            else if (Global.MainForm.MResourceTree.SelectedItem is CData_Flow)
            {
                cirobj = new CIRObject() { Appname = (Global.MainForm.MResourceTree.SelectedItem as CData_Flow).AppName, Tccname = (Global.MainForm.MResourceTree.SelectedItem as CData_Flow).FlowName, Type = 2 };
            }
            else if (Global.MainForm.MResourceTree.SelectedItem is CData_Modul)
            {
                cirobj = new CIRObject() { Appname = (Global.MainForm.MResourceTree.SelectedItem as CData_Modul).AppName, 
                    Tccname = (Global.MainForm.MResourceTree.SelectedItem as CData_Modul).FlowName, 
                    Modulname = (Global.MainForm.MResourceTree.SelectedItem as CData_Modul).FlowName, Type = 3 };
            }
            return cirobj;
        }

        List<CIRObject> SavePageState()
        {
            List<CIRObject> modullist = new List<CIRObject>();
            return modullist;
        }

        void TryRecoverPageState(List<CIRObject> modullist) {
            if (modullist != null) { 
            }
        }

        /// <summary>
        /// Looks the saved names up among the rebuilt objects and assigns the result as the
        /// selection; a Type other than 1, 2 or 3 leaves the selection as it is.
        /// </summary>
        void TryRecoverTreeState(CIRObject cirobj)
        {
            if (cirobj == null) return;
            if (cirobj.Type == 1) {
                Global.MainForm.MResourceTree.SelectedItem = Global.ZalteVex.GetDataObject_App(cirobj.Appname);
            }
            else if (cirobj.Type == 2)
            {
                Global.MainForm.MResourceTree.SelectedItem = Global.ZalteVex.GetDataObject_Flow(cirobj.Appname, cirobj.Tccname);
            }
            else if (cirobj.Type == 3)
            {
                Global.MainForm.MResourceTree.SelectedItem = Global.ZalteVex.GetDataObject_Modul(cirobj.Appname, cirobj.Tccname, cirobj.Modulname);
            }
        }


        /// <summary>
        /// Empties each app's flow list by repeatedly deleting element 0 until Count is 0, so
        /// removal never indexes into the shrinking list; the apps themselves remain.
        /// </summary>
        void ClearAllTCC()
        {
            //remove all tccinfo
            foreach (CData_App app in Global.ZalteVex.DataContainer_App.List)
            {
                int li_FlowCount = app.DataContainer_Flow.List.Count;
                for (int i = 0; i < li_FlowCount; ++i) {
                    while (app.DataContainer_Flow.List.Count != 0) {
                        CData_Flow flow = app.DataContainer_Flow.List[0];
                        if (flow != null) {
                            app.DataContainer_Flow.Delete(flow);
                            flow = null;
                        } 
                    }  
                }
            }
        }

        /// <summary>
        /// Records are fetched with base_GetValue using a 1-based index until it returns null; each
        /// record splits on a second delimiter into a flow definition (field 1) and a block of
        /// module entries (field 2). A null or empty payload adds nothing, leaving every app
        /// without flows after ClearAllTCC.
        /// </summary>
        void LoadFlowsInfo(string flowsinfo) {
            if (string.IsNullOrEmpty(flowsinfo)) return;

            int ii_TccCount = 1;
            string[] multiTccInfo = flowsinfo.Split(new string[] { "0B57E56505C1" }, StringSplitOptions.RemoveEmptyEntries);
            while (true)
            {
                string tccInfo = PubBase.base_GetValue(flowsinfo, "0B57E56505C1", ii_TccCount);
                if (tccInfo == null) break;

                string tccDefInfo = PubBase.base_GetValue(tccInfo, "0B57E56505C2", 1);
                string modulsInfo = PubBase.base_GetValue(tccInfo, "0B57E56505C2", 2);

                CData_Flow flow = Global.ZalteVex.ParFlowFile.ConvertFromXML(tccDefInfo);
                if (flow != null)
                {
                    //查找应用
                    CData_App app = Global.ZalteVex.DataContainer_App.GetByName(flow.InitAppName);
                    // A flow whose app is not known locally is skipped, and the loop goes on with the
                    // next record in the payload.
                    if (app == null) { ++ii_TccCount; continue; }
                    app.DataContainer_Flow.Add(flow);

                    int li_ModulCount = 1;
                    while (true)
                    {
                        // Module entries are read the same way; an entry's XML replaces XMLString
                        // only on a module of that name already in the converted flow, so unknown
                        // names are ignored and both compile steps see the applied XML.
                        string s_ModulInfo = PubBase.base_GetValue(modulsInfo, "0B57E56505C3", li_ModulCount);
                        if (s_ModulInfo == null) break;

                        string modulname = PubBase.base_GetValue(s_ModulInfo, "0B57E56505C4", 1);
                        string modulxml= PubBase.base_GetValue(s_ModulInfo, "0B57E56505C4", 2);
                        if (modulname != null && modulxml != null) {
                            CData_Modul modul = flow.DataContainer_Modul.GetByName(modulname);
                            if (modul != null) {
                                modul.XMLString = modulxml;
                            }
                        }
                            
                        li_ModulCount++;
                    }

                    Global.ZalteVex.CIRCompile.CompileFlow(flow);
                    Global.ZalteVex.CIRCompile.CompileOneFlowForMonitor(flow);
                }
                ++ii_TccCount;
            }
        }
    }
}
