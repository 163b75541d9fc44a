/*
 * Creates a timer-type flow. RunWithReport delegates to the new-timer item command. NewTimer asks
 * the server to create a timer flow with an empty name in the given app, builds the local flow
 * from the returned name, gives it the server's flow ID, marks it checked out and adds a module
 * named MainModul.
 */
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    public class NewTimerCommand : DesignerCommand
    {
        public NewTimerCommand()
        {
            this.WaitText = "正在创建新定时器...";
        }
        protected override void RunWithReport()
        {
            Commands.CMDNewItemTimer.Run();
        }

        private void NewTimer(CData_App app)
        {
            CIRComm.CommInfo.mSendInfo2710.clear();
            CIRComm.CommInfo.mSendInfo2710.uniqueid = FensaNia.CIRGlobal.UniqueID;
            CIRComm.CommInfo.mSendInfo2710.svrid = app.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2710.svrname = app.CtlNode.Name;
            CIRComm.CommInfo.mSendInfo2710.appid = app.AppID;
            CIRComm.CommInfo.mSendInfo2710.appname = app.AppName;
            CIRComm.CommInfo.mSendInfo2710.flowname = string.Empty;
            CIRComm.CommInfo.mSendInfo2710.flowtype = ZalteVex.ETCCType.Timer;
            CIRComm.CIRAdapters.MAdapter2710.Run();
            if (CIRComm.CommInfo.mRecvInfo2710.XYM != CIRComm.ERetCode.success)
            {
                CIRMessageBox.ShowError("后台新增失败\r\n原因:" + CIRComm.CommInfo.mRecvInfo2710.retmsg);
                return;
            }
            string flowname = CIRComm.CommInfo.mRecvInfo2710.newflowname;
            ZalteVex.CData_Flow flowobject = app.DataContainer_Flow.CreateForNewFlowname(flowname, Designer.Global.CurrentUser, ZalteVex.ETCCType.Timer);
            // The server flow already exists at this point, so a local failure is reported
            // separately and no ID or module is set here.
            if (flowobject == null)
            {
                CIRMessageBox.ShowError("后台新增成功，但前台新增失败");
                return;
            }
            flowobject.FlowID = CIRComm.CommInfo.mRecvInfo2710.newflowid;
            flowobject.IsCheckOut = true;
            flowobject.DataContainer_Modul.Create("MainModul");
        }
    }
}
