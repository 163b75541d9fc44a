//-- 保存模块文件内容          功能号：2724
namespace CIRComm
{
   /// <summary>
   /// Replaces a module's XML content: run copies the request from CommInfo.mSendInfo2724, and
   /// UpdateModulXmlInfo reports to CommInfo.mRecvInfo2724.
   /// </summary>
   public class LocalDeal2724:ILocalDeal
    {
        //保存模块新内容
        private void UpdateModulXmlInfo()
        {
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname, flowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2724.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2724.retmsg = "查找容器信息失败";
                return;
            }
            ZalteVex.CData_Modul modul = flow.DataContainer_Modul.GetByName(modulname);
            if (modul == null)
            {
                CommInfo.mRecvInfo2724.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2724.retmsg = "查找待删除模块信息失败";
                return;
            }
            // The new XML goes into the in-memory module first and then to the module file, keyed
            // by app, FlowID and the requested module name.
            modul.XMLString = xmlinfo;
            LocalIOControl.SaveModule(appname,flow.FlowID,modulname,xmlinfo);
            // The flow configuration is not rewritten, since the module list and module names stay
            // the same.
            CommInfo.mRecvInfo2724.XYM = ERetCode.success;
            CommInfo.mRecvInfo2724.retmsg = "更新模块文件内容成功";

        }

        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //容器名
        private string modulname;//模块名称
        private string xmlinfo;//模块内容

        public void run()
        {
            svrname = CommInfo.mSendInfo2724.svrname;
            appname = CommInfo.mSendInfo2724.appname;
            flowname = CommInfo.mSendInfo2724.flowname;
            modulname = CommInfo.mSendInfo2724.modulname;
            xmlinfo = CommInfo.mSendInfo2724.xmlinfo;
            UpdateModulXmlInfo();
        }
    }
}
