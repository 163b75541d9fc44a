/*
 * Replaces a container's private parameter list with the list in CommInfo.mSendInfo2730, then
 * serializes the flow and rewrites its configuration file, reporting to CommInfo.mRecvInfo2730.
 */
using System;
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 容器私有变量设置和修改操作
    /// </summary>
    public class LocalDeal2730 : ILocalDeal
    {
        private void UpdateFlowParaList()
        {
            CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname, flowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2730.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2730.retmsg = "查找容器信息失败";
                return;
            }
            // Clearing first makes the request a full replacement: an empty paralist removes every
            // parameter, and any parameter left out of the request is dropped.
            flow.DataContainer_FlowPara.List.Clear();
            StructPara para = new StructPara();
            for (int i = 0; i < paralist.Count; i++)
            {
                para.ParaName = paralist[i].ParaName;
                // The source property is Type; the target is ParaType.
                para.ParaType = paralist[i].Type;
                para.ParaValue = paralist[i].ParaValue;
                para.IsEncryption = paralist[i].IsEncryption;
                para.Desc = paralist[i].Desc;
                flow.DataContainer_FlowPara.Add(para);
            }
            string filecontent = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);
            LocalIOControl.SaveFlowConf(appname, flow.FlowID, filecontent);
            CommInfo.mRecvInfo2730.XYM = ERetCode.success;
            CommInfo.mRecvInfo2730.retmsg = "修改容器私有变量信息成功";
        }

        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //流程名
        private List<CData_Para> paralist;//容器全局参数配置信息

        public void run()
        {
            svrname = CommInfo.mSendInfo2730.svrname;
            appname = CommInfo.mSendInfo2730.appname;
            flowname = CommInfo.mSendInfo2730.flowname;
            // paralist holds the same List object as the request, because List<T> is a reference
            // type, so nothing is copied.
            paralist = CommInfo.mSendInfo2730.paralist;
            UpdateFlowParaList();
        }
    }
}
