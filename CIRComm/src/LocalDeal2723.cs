// --更新模块基本信息            功能号：2723
namespace CIRComm
{
  /// <summary>
  /// Changes a module's description: run copies the request from CommInfo.mSendInfo2723, and
  /// UpdateModulBaseInfo reports to CommInfo.mRecvInfo2723.
  /// </summary>
  public  class LocalDeal2723:ILocalDeal
    {
        private void UpdateModulBaseInfo()
        {
            // The flow is looked up by app and container name; a miss reports failure and changes
            // nothing.
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname, flowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2723.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2723.retmsg = "查找对应容器信息失败";
                return;
            }
            // A missing module is reported as a failure.
            var modul = flow.DataContainer_Modul.GetByName(modulname);
            if (modul == null)
            {
                CommInfo.mRecvInfo2723.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2723.retmsg = "查找对应模块信息失败";
                return;
            }
            // Desc is the only module attribute changed here.
            modul.Desc=moduldesc;

            // Only the flow configuration is rewritten, serialized after Desc changed; the
            // module's own file is not touched.
            string filecontent = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);
            LocalIOControl.SaveFlowConf(appname,flow.FlowID,filecontent);
            CommInfo.mRecvInfo2723.XYM = ERetCode.success;
            CommInfo.mRecvInfo2723.retmsg = "修改模块基本属性成功";
        }

        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //容器名
        private string modulname;//模块名称
        private string moduldesc;//模块描述

        public void run()
        {
          svrname=CommInfo.mSendInfo2723.svrname;
          appname=CommInfo.mSendInfo2723.appname;
          flowname=CommInfo.mSendInfo2723.flowname;
          modulname=CommInfo.mSendInfo2723.modulname;
          moduldesc=CommInfo.mSendInfo2723.moduldesc;
          UpdateModulBaseInfo();
        }
    }
}
