// 删除模块              功能号：2721
namespace CIRComm
{
    /// <summary>
    /// Deletes one module: run copies the request from CommInfo.mSendInfo2721, and DeleteModul
    /// reports to CommInfo.mRecvInfo2721.
    /// </summary>
    public class LocalDeal2721:ILocalDeal
    {
        private void DeleteModul()
        {
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname, flowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2721.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2721.retmsg = "查找容器信息失败";
                return;
            }
            // Both the flow and the module must exist; a miss on either stops the call before
            // anything is deleted.
            ZalteVex.CData_Modul modul = flow.DataContainer_Modul.GetByName(modulname);
            if (modul == null)
            {
                CommInfo.mRecvInfo2721.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2721.retmsg = "查找待删除模块信息失败";
                return;
            }
            // The module file is deleted first, then the module leaves the in-memory container,
            // and only then is the flow serialized, so the rewritten configuration is built
            // without that module.
            LocalIOControl.DeleModule(appname,flow.FlowID,modulname);
            flow.DataContainer_Modul.Delete(modul);

            string filecontent = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);
            LocalIOControl.SaveFlowConf(appname, flow.FlowID, filecontent);
            CommInfo.mRecvInfo2721.XYM = ERetCode.success;
            CommInfo.mRecvInfo2721.retmsg = "删除模块成功";
        }

        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //容器名
        private string modulname;//模块名称

        public void run()
        {
            svrname = CommInfo.mSendInfo2721.svrname;
            appname = CommInfo.mSendInfo2721.appname;
            flowname = CommInfo.mSendInfo2721.flowname;
            modulname = CommInfo.mSendInfo2721.modulname;
            DeleteModul();
        }
    }
}
