/*
 * Overwrites a container's base attributes with the values from CommInfo.mSendInfo2713, then
 * serializes the flow and rewrites its configuration file, reporting to CommInfo.mRecvInfo2713.
 * run copies every request field into instance fields before UpdateFlowBaseInfo reads them.
 */
using System;

namespace CIRComm
{
    public class LocalDeal2713 : ILocalDeal//更新容器基本属性
    {
        /// <summary>
        /// 更新流程信息
        /// </summary>
        private void UpdateFlowBaseInfo()
        {
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.GetDataObject_Flow(appname, flowname);
            if (flow == null)
            {
                CommInfo.mRecvInfo2713.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2713.retmsg = "查找容器信息失败";
                return;
            }
            //1.修改本线程中Flow对象的内容
            flow.Desc = flowdesc;
            // This is the same name that was used for the lookup, so the name itself never changes
            // here.
            flow.FlowName = flowname;
            flow.MaxJob = maxjob;
            flow.LogSaveDays = logsavedays;
            // Only 1 means true; 0, 2 or -1 all become false.
            flow.IsSubFlow = issubflow == 1 ? true : false;
            // The start module is resolved by name among this flow's own modules, and the
            // GetByName result is stored without a null test.
            flow.StartModul = flow.DataContainer_Modul.GetByName(startmodulname);
            flow.CtlBatch = CtlBatch;
            flow.Privilege = privilege;
            flow.UserGroups = usergroups;
            // Privilege, UserGroups and Owners are stored as the comma-separated strings they
            // arrive in, with no parsing here.
            flow.Owners = owners;
            //2.同步容器文件
            string filecontent = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);
            // SaveFlowConf returning false becomes ERetCode.failed; the in-memory changes above
            // are already applied by then.
            if (LocalIOControl.SaveFlowConf(appname, flow.FlowID, filecontent) == false)
            {
                CommInfo.mRecvInfo2713.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2713.retmsg = "保存容器文件失败";
                return;
            }

            CommInfo.mRecvInfo2713.XYM = ERetCode.success;
            CommInfo.mRecvInfo2713.retmsg = "更新容器基本信息成功";
        }

        private string svrname; //Server登录名
        private string appname; //应用名
        private string flowname; //流程名
        private string flowdesc; //流程描述
        private string startmodulname; //起始模块名
        private Int32 maxjob; //允许job数
        private Int32 logsavedays; //日志保留天数
        private string CtlBatch; //总控批量号
        private Int32 issubflow; //是否作为子流程启动
        private string privilege;//权限－  实际存储格式：10,20,
        private string usergroups;//用户组  实际存储格式：逗号分隔的组名,
        private string owners;//所有者用户： 实际存储格式：逗号分隔的用户名,

        private ZalteVex.CData_App appobject;

        public void run()
        {
            svrname = CommInfo.mSendInfo2713.svrname;
            appname = CommInfo.mSendInfo2713.appname;
            flowname = CommInfo.mSendInfo2713.flowname;
            flowdesc = CommInfo.mSendInfo2713.flowdesc;
            startmodulname = CommInfo.mSendInfo2713.startmodulname;
            maxjob = CommInfo.mSendInfo2713.maxjob;
            logsavedays = CommInfo.mSendInfo2713.logsavedays;
            CtlBatch = CommInfo.mSendInfo2713.CtlBatch;
            issubflow = CommInfo.mSendInfo2713.issubflow;
            privilege = CommInfo.mSendInfo2713.privilege;
            usergroups = CommInfo.mSendInfo2713.usergroups;
            owners = CommInfo.mSendInfo2713.owners;

            appobject = LocalDealGlobal.ZalteVex.GetDataObject_App(appname);
            UpdateFlowBaseInfo();
        }
    }
}
