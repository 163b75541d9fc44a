/*
 * Builds the local reply to a 1201 request from the in-memory model and the development files. run
 * copies the request into fields and clears the reply. It then uses exportType to fill appsinfo
 * through GetAppsInfo, and envflag to fill flowsinfo through one of two flow writers.
 * GetConfFlowInfo reads flow and module text through LocalIOControl, while GetWorkFlowInfo
 * serialises the flows and module XML already loaded in the model. Both flow writers use one
 * layout built from the C1 to C4 marker strings, and each writer that completes sets XYM to
 * success and retmsg itself.
 */
namespace CIRComm
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using FensaNia;
    using ZalteVex;

    /// <summary>
    /// 交易：容器信息获取交易，功能：获取控制器下的所有容器的信息
    /// </summary>
    public class LocalDeal1201 : ILocalDeal
    {
        /// <summary>
        /// Request filters copied in run: svrid selects the controller, and an appid or flowid of
        /// zero or less puts no filter on that level.
        /// </summary>
        private int svrid = 0;
        private int appid = 0;
        private int flowid = 0;
        private EDataEnvFlag envflag;
        private string uniqueid;
        private ECIRSysType systype;

        /// <summary>
        /// Gets each project's flow ids from LocalIOControl.GetFlowNameList as one '|' separated
        /// string; empty entries are skipped and every other entry must parse as an int. Each
        /// selected flow is written as its XML, C2, then per module its name, C4, its text, C4, C3,
        /// and finally C2 and C1.
        /// </summary>
        private void GetConfFlowInfo()
        {
            StringBuilder flowinfo = new StringBuilder("");
            List<CData_App> DataApply = LocalDealGlobal.ZalteVex.GetAllCData_App().Where(c=>c.CtlNode.CtlID==svrid).ToList();

            for (int j = 0; j < DataApply.Count; j++)
            {
                CData_App DataAppply = DataApply[j];
                if (this.appid > 0 && this.appid != DataAppply.AppID)
                {
                    continue;
                }

                List<String> FlowIDList = LocalIOControl.GetFlowNameList(DataAppply.AppName).Split('|').ToList().ToList();

                for (int i=0; i < FlowIDList.Count; i++)
                {
                    if (!String.IsNullOrEmpty(FlowIDList[i]))
                    {
                        int iFlowID = int.Parse(FlowIDList[i]);
                        if (this.flowid <= 0 || this.flowid == iFlowID)
                        {
                            string strFlowInfoInXml = LocalIOControl.ReadFlowConf(DataAppply.AppName,iFlowID);
                            flowinfo.Append(strFlowInfoInXml);
                            flowinfo.Append("0B57E56505C2");

                            // The XML is parsed only to learn the module names. If it does not
                            // parse, the method returns at once, after this flow's XML is already
                            // appended, and writes no flowsinfo, XYM or retmsg itself.
                            CData_Flow flowobject = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertFromXML(strFlowInfoInXml);

                            if (flowobject == null)
                            {
                                return;
                            }
                            for (int k = 0; k < flowobject.DataContainer_Modul.List.Count; k++)
                            {
                                string strModleInfo = LocalIOControl.ReadModule(DataAppply.AppName,flowobject.FlowID, flowobject.DataContainer_Modul.List[k].ModulName);
                                flowinfo.Append(flowobject.DataContainer_Modul.List[k].ModulName);
                                flowinfo.Append("0B57E56505C4");
                                flowinfo.Append(strModleInfo);
                                flowinfo.Append("0B57E56505C4");
                                flowinfo.Append("0B57E56505C3");
                            }
                            flowinfo.Append("0B57E56505C2");
                            flowinfo.Append("0B57E56505C1");

                            // With a positive flowid, the first match ends this project's flow
                            // loop. Example: flowid 7 with the list '3|7|9' skips 3 by the filter
                            // above, writes 7 and stops before 9.
                            if (this.flowid == iFlowID)
                            {
                                break;
                            }
                        }
                    }
                }

                // The loop stops after the requested project; other projects are skipped
                // above. An appid of zero or less lists every project.
                if (this.appid > 0 && this.appid == DataAppply.AppID)
                {
                    break;
                }
            }
            
            CommInfo.mRecvInfo1201.flowsinfo = flowinfo.ToString();

            CommInfo.mRecvInfo1201.XYM = ERetCode.success;
            CommInfo.mRecvInfo1201.retmsg = "交易成功";
        }

        private void GetWorkFlowInfo()
        {
            StringBuilder flowinfo = new StringBuilder("");
            // Flows are kept only when Parent.Parent, the object carrying AppID and CtlNode,
            // belongs to controller svrid.
            List<CData_Flow> DataFlow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().Where(c=>c.Parent.Parent.CtlNode.CtlID==svrid).ToList();

            for (int i = 0; i < DataFlow.Count; i++)
            {
                // This pass has no early stop, so every flow matching both filters is written.
                // Module text comes from XMLString in the model rather than being re-read from
                // disk.
                if ((this.flowid <= 0||this.flowid==DataFlow[i].FlowID) && (this.appid <= 0 || this.appid == DataFlow[i].Parent.Parent.AppID))
                {
                    string strFlowInfoInXml = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(DataFlow[i]);
                    flowinfo.Append(strFlowInfoInXml);
                    flowinfo.Append("0B57E56505C2");
                    for (int j = 0; j < DataFlow[i].DataContainer_Modul.List.Count; j++)
                    {
                        CData_Modul modleobject = DataFlow[i].DataContainer_Modul.List[j];
                        flowinfo.Append(modleobject.ModulName);
                        flowinfo.Append("0B57E56505C4");
                        flowinfo.Append(modleobject.XMLString);
                        flowinfo.Append("0B57E56505C4");
                        flowinfo.Append("0B57E56505C3");
                    }
                    flowinfo.Append("0B57E56505C2");
                    flowinfo.Append("0B57E56505C1");

                }
            }

            CommInfo.mRecvInfo1201.flowsinfo = flowinfo.ToString();
            CommInfo.mRecvInfo1201.XYM = ERetCode.success;
            CommInfo.mRecvInfo1201.retmsg = "交易成功";
        }

        /// <summary>
        /// 导出工程及其变量：每个工程为 工程名|描述| C2 {变量名|值|类型|是否加密(1/0)|描述| C3}* C1，即2751导入的格式
        /// </summary>
        private void GetAppsInfo()
        {
            StringBuilder appsinfo = new StringBuilder("");
            // Projects are filtered by controller svrid and, when appid is positive, by appid. A
            // project with no parameters still emits its name|desc| header, followed directly by
            // C2 and C1. Parameter values are written as stored.
            foreach (CData_App app in LocalDealGlobal.ZalteVex.GetAllCData_App().Where(c => c.CtlNode.CtlID == svrid && (this.appid <= 0 || c.AppID == this.appid)))
            {
                appsinfo.Append(app.AppName).Append("|").Append(app.AppBZ).Append("|").Append("0B57E56505C2");
                foreach (CData_Para para in app.DataContainer_AppPara.List)
                {
                    appsinfo.Append(para.ParaName).Append("|").Append(para.ParaValue).Append("|").Append(para.Type).Append("|");
                    appsinfo.Append(para.IsEncryption ? "1" : "0").Append("|").Append(para.Desc).Append("|").Append("0B57E56505C3");
                }
                appsinfo.Append("0B57E56505C1");
            }
            CommInfo.mRecvInfo1201.appsinfo = appsinfo.ToString();
            CommInfo.mRecvInfo1201.XYM = ERetCode.success;
            CommInfo.mRecvInfo1201.retmsg = "交易成功";
        }

        public void run()
        {
            // Request values are copied before clear() so that the filters come from this request.
            // An All export runs GetAppsInfo and then a flow writer, each filling its own reply
            // field.
            this.svrid = CommInfo.mSendInfo1201.svrid;
            this.appid = CommInfo.mSendInfo1201.appid;
            this.flowid = CommInfo.mSendInfo1201.flowid;
            this.envflag = CommInfo.mSendInfo1201.envflag;
            this.uniqueid = CommInfo.mSendInfo1201.uniqueid;
            this.systype = CommInfo.mSendInfo1201.systype;
            CommInfo.mRecvInfo1201.clear();

            // 导出类型：App只导出工程，Tcc只导出容器，All两者都导出
            if (CommInfo.mSendInfo1201.exportType != EExportType.Tcc)
            {
                GetAppsInfo();
            }
            if (CommInfo.mSendInfo1201.exportType == EExportType.App)
            {
                return;
            }
            // Any other envflag writes no flow fields at all.
            if (this.envflag == EDataEnvFlag.flowcfg)
            {
                GetConfFlowInfo();
            }
            else if (this.envflag == EDataEnvFlag.work)
            {
                GetWorkFlowInfo();
            }
        }

    }
}
