/*
 * Renames a container: finds the flow by app and old name, sets FlowName, serializes the flow with
 * ParFlowFile and rewrites its configuration, reporting through CommInfo.mRecvInfo2712.
 */
namespace CIRComm
{
   public class LocalDeal2712:ILocalDeal
    {
        /// <summary>
        /// 更新流程名
        /// </summary>
        private void UpdateFlowName()
        {
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname, oldflowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2712.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2712.retmsg = "查找原有容器名称信息失败";
                return;
            }

            //1.修改本线程中Flow对象的内容
            flow.FlowName = newflowname;

            //2.同步容器文件
            string filecontent = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);
            // The file is chosen by app and FlowID, not by name, so a rename needs no file move;
            // only the XML content changes.
            if (LocalIOControl.SaveFlowConf(appname, flow.FlowID, filecontent) == false)
            {
                CommInfo.mRecvInfo2712.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2712.retmsg = "保存容器文件失败";
                return;
            }

            CommInfo.mRecvInfo2712.XYM = ERetCode.success;
            CommInfo.mRecvInfo2712.retmsg = "更新容器名称成功";
        }

        private string svrname;  //Server登录名
        private string appname;   //应用名
        private string newflowname;  //新容器名
        private string oldflowname; //原容器名

        private ZalteVex.CData_App appobject;

        public void run()
        {
            // run must copy both names before UpdateFlowName runs, because that method reads them
            // only from these fields.
            svrname = CommInfo.mSendInfo2712.svrname;
            appname = CommInfo.mSendInfo2712.appname;
            newflowname = CommInfo.mSendInfo2712.newflowname;
            oldflowname = CommInfo.mSendInfo2712.oldflowname;

            appobject = LocalDealGlobal.ZalteVex.GetDataObject_App(appname);
            UpdateFlowName();
        }
    }
}
