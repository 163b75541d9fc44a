/*
 * Deletes a container with everything in it. Each module file and in-memory module goes first,
 * then the flow configuration file, then the flow object in the app, and the outcome is written to
 * CommInfo.mRecvInfo2711. run must fill the fields and appobject before DeleteFlow runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CIRComm
{
   public class LocalDeal2711:ILocalDeal
    {
        /// <summary>
        /// 删除模块，本地
        /// </summary>
        private ERetCode DelModul(string flowname,string modulname)
        {
            // DelModul looks the flow up again by name on every call, and it returns failed if
            // either the flow or the module is missing.
            ZalteVex.CData_Flow flow = appobject.DataContainer_Flow.GetByName(flowname);
            if (flow == null)
            {
                return ERetCode.failed;
            }
            ZalteVex.CData_Modul modul = flow.DataContainer_Modul.GetByName(modulname);
            if (modul == null)
            {
                return ERetCode.failed;
            }
            //1.删除本地模块数据
            LocalIOControl.DeleModule(appname, flow.FlowID, modulname);
            //修改其内存缓存
            flow.DataContainer_Modul.Delete(modul);
            return ERetCode.success;
        }
        private void DeleteFlow()
        {
            //1.查找到该流程
            ZalteVex.CData_Flow flow = appobject.DataContainer_Flow.GetByName(flowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2711.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2711.retmsg = "查找对应的容器信息失败";
                return;
            }

            //2.删除子表数据 即删除该流程包含的模块数据
            while (0 < flow.DataContainer_Modul.List.Count)
            {
                if (ERetCode.success != DelModul(flowname, flow.DataContainer_Modul.List[0].ModulName))
                {
                    CommInfo.mRecvInfo2711.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo2711.retmsg = "删除容器下的模块失败";
                    return;
                }
            }
            //3.删除流程文件
            LocalIOControl.DeleFlowConf(appname, flow.FlowID);

            // 4.删除主表数据 即删除该流程信息
            appobject.DataContainer_Flow.Delete(flow);

            CommInfo.mRecvInfo2711.XYM = ERetCode.success;
            CommInfo.mRecvInfo2711.retmsg = "删除容器处理成功";
        }

        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //流程名

        private ZalteVex.CData_App appobject;

        public void run()
        {
            svrname = CommInfo.mSendInfo2711.svrname;
            appname = CommInfo.mSendInfo2711.appname;
            flowname = CommInfo.mSendInfo2711.flowname;

            appobject = LocalDealGlobal.ZalteVex.GetDataObject_App(appname);
            
            DeleteFlow();
        }
    }
}
