/*
 * Handles container creation. run copies the request from CommInfo.mSendInfo2710 into fields and
 * resolves the app. AddFlow then creates the flow, gives it the lowest free FlowID and adds a
 * default MainModul module. It writes the module file and the flow configuration through
 * LocalIOControl and fills CommInfo.mRecvInfo2710. The fields are the only channel between run and
 * AddFlow, so run must set them first.
 */
using ZalteVex;
using System.Collections.Generic;


// --新增容器                功能号：2710
namespace CIRComm
{
    public class LocalDeal2710:ILocalDeal //新增容器
    {
        /// <summary>
        /// 根据已有流程生成一个未被占用的流程ID标识
        /// </summary>
        private int GenNewFlowFromLocalBase()
        {
            // Returns the smallest positive ID that no flow from GetAllCData_Flow uses, by testing
            // 1, 2, 3 and so on against the whole list. With IDs {1, 2, 4} it rejects 1 and 2 and
            // returns 3; with no flows it returns 1.
            List<CData_Flow> flowlist = LocalDealGlobal.ZalteVex.GetAllCData_Flow();
            bool flag = false;
            int maxnum = 1;

            while (true)
            {
                flag = true;
                for (int i = 0; i < flowlist.Count; i++)
                {
                    if (maxnum == flowlist[i].FlowID)
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag == true)
                {
                    return maxnum;
                }
                else
                {
                    maxnum++;
                }

            }
        }

        // 新增流程处理接口
        private ERetCode AddFlow()
        {
            //新增一个流程
            CData_Flow flow = null;
            // A non-empty name goes through CreateForNewFlowname; an empty or null one falls back
            // to Create with fixed arguments.
            if (!string.IsNullOrEmpty(flowname))
            {
                flow = appobject.DataContainer_Flow.CreateForNewFlowname(flowname, null, flowtype);
            }
            else //如果容器名称空,则赋予一个缺省值
            {
                flow = appobject.DataContainer_Flow.Create("admin", "admin,", flowtype);
            }
           
            if (flow == null)
            {
                CommInfo.mRecvInfo2710.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2710.retmsg = "新增" +flowname +"流程失败";
                return ERetCode.failed;
            }
            // The ID is set before any file is written, because SaveModule and SaveFlowConf both
            // receive FlowID as an argument.
            flow.FlowID = GenNewFlowFromLocalBase();

            //创建一个缺省模块
            CData_Modul modul = flow.DataContainer_Modul.Create("MainModul");
            if (modul == null)
            {
                CommInfo.mRecvInfo2710.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2710.retmsg = "创建缺省主模块失败";
                return ERetCode.failed;
            }
            
            LocalIOControl.SaveModule(appname, flow.FlowID, modul.ModulName, modul.XMLString);
            //同步容器文件
            string filecontent = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);
            LocalIOControl.SaveFlowConf(appname, flow.FlowID, filecontent);
            // The reported name comes from the created flow, not the request, so the empty-name
            // path still returns an actual name.
            CommInfo.mRecvInfo2710.newflowname = flow.FlowName;
            CommInfo.mRecvInfo2710.newflowid = flow.FlowID;
            CommInfo.mRecvInfo2710.XYM = ERetCode.success;
            return ERetCode.success;

        }
        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //流程名
        private ETCCType flowtype; //流程类型，冷备或者热备

        private CData_App appobject;


        public void run()
        {
            svrname = CommInfo.mSendInfo2710.svrname;
            appname = CommInfo.mSendInfo2710.appname;
            flowname = CommInfo.mSendInfo2710.flowname;
            flowtype = CommInfo.mSendInfo2710.flowtype;
            appobject = LocalDealGlobal.ZalteVex.GetDataObject_App(appname);
            // AddFlow's return value is not used; the caller sees the outcome only through
            // CommInfo.mRecvInfo2710.
            AddFlow();
        }
    }
}
