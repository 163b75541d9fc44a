//--模块名称修改              功能号：2722
namespace CIRComm
{
   /// <summary>
   /// Renames a module: run copies the request from CommInfo.mSendInfo2722, and UpdateModulName
   /// reports to CommInfo.mRecvInfo2722.
   /// </summary>
   public class LocalDeal2722:ILocalDeal
    {
        private void UpdateModulName()
        {
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname, flowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2722.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2722.retmsg = "查找对应容器信息失败";
                return;
            }
            // The old module is looked up before the file is renamed.
            var modul = flow.DataContainer_Modul.GetByName(oldmodulname);
            // A missing old module stops the call before any file is touched.
            if (modul == null)
            {
                CommInfo.mRecvInfo2722.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2722.retmsg = "查找对应模块信息失败";
                return;
            }
            // The file is renamed on disk first and the in-memory name is changed second. The flow
            // is then serialized again so that its configuration carries the new name.
            LocalIOControl.RenameModule(appname, flow.FlowID,oldmodulname,newmodulname);
            modul.ModulName=newmodulname;
           
            string filecontent = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);
            LocalIOControl.SaveFlowConf(appname, flow.FlowID, filecontent);
            CommInfo.mRecvInfo2722.XYM = ERetCode.success;
            CommInfo.mRecvInfo2722.retmsg = "修改模块名称成功";
        }

        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //容器名
        private string newmodulname; //新模块名称
        private string oldmodulname;//原模块名称

        public void run()
        {
            svrname = CommInfo.mSendInfo2722.svrname;
            appname = CommInfo.mSendInfo2722.appname;
            flowname = CommInfo.mSendInfo2722.flowname;
            newmodulname = CommInfo.mSendInfo2722.newmodulname;
            // Both names must be set before UpdateModulName runs, since it reads only these
            // fields.
            oldmodulname = CommInfo.mSendInfo2722.oldmodulname;
            UpdateModulName();
        }
    }
}
