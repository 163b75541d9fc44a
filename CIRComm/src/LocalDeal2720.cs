//新增模块          功能号：2720

namespace CIRComm
{
   /// <summary>
   /// Creates a module in a container: run copies the request from CommInfo.mSendInfo2720, and
   /// AddModul writes the outcome to CommInfo.mRecvInfo2720.
   /// </summary>
   public class LocalDeal2720:ILocalDeal
    {
        private void AddModul()
        {
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname,flowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2720.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2720.retmsg = "新增模块失败";
                return;
            }
            ZalteVex.CData_Modul modul = null;
            // An empty or null name uses the parameterless Create, which picks the name itself;
            // the chosen name is reported back through modulname.
            if (string.IsNullOrEmpty(modulname))
            {
                modul = flow.DataContainer_Modul.Create();
            }
            else
            {
                modul = flow.DataContainer_Modul.Create(modulname);
            }

            if (modul == null)
            {
                CommInfo.mRecvInfo2720.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2720.retmsg = "新增模块失败";
                return;
            }
            // The module file is written first, then the flow is serialized again, so the saved
            // configuration is built after the new module was added.
            LocalIOControl.SaveModule(appname, flow.FlowID, modul.ModulName, modul.XMLString);
            string filecontent = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);
            LocalIOControl.SaveFlowConf(appname, flow.FlowID, filecontent);
            // Success sets no retmsg, unlike the failure paths.
            CommInfo.mRecvInfo2720.XYM = ERetCode.success;
            CommInfo.mRecvInfo2720.modulname = modul.ModulName;
        }

        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //容器名
        private string modulname;//新增模块名
        public void run()
        {
            svrname = CommInfo.mSendInfo2720.svrname;
            appname = CommInfo.mSendInfo2720.appname;
            flowname = CommInfo.mSendInfo2720.flowname;
            modulname = CommInfo.mSendInfo2720.modulname;
            AddModul();
        }
    }
}
