/*
 * Updates the owner, privilege and user-group attributes of one flow and saves the flow's XML back
 * to its configuration file.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal2714 : ILocalDeal
    {
        public void run()
        {
            // Matches on the flow id and on the project id two Parent levels up, so the same flow
            // id in another project is not picked.
            ZalteVex.CData_Flow flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().Find(c => { return c.FlowID == CommInfo.mSendInfo2714.flowid && c.Parent.Parent.AppID == CommInfo.mSendInfo2714.appid; });
            if (flow == null)
            {
                CommInfo.mRecvInfo2714.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2714.retmsg = "查找容器信息失败";
                return;
            }
            // A null or empty request field leaves the current value, so this message cannot clear
            // an attribute.
            if (!string.IsNullOrEmpty(CommInfo.mSendInfo2714.owners))
                flow.Owners = CommInfo.mSendInfo2714.owners;
            if (!string.IsNullOrEmpty(CommInfo.mSendInfo2714.privilege))
                flow.Privilege = CommInfo.mSendInfo2714.privilege;
            if (!string.IsNullOrEmpty(CommInfo.mSendInfo2714.usergroups))
                flow.UserGroups = CommInfo.mSendInfo2714.usergroups;

            string info = LocalDealGlobal.ZalteVex.ParFlowFile.ConvertToXML(flow);

            // When saving fails, the in-memory flow has already changed, and the failed reply does
            // not undo it.
            if (!LocalIOControl.SaveFlowConf(flow.AppName, flow.FlowID, info))
            {
                CommInfo.mRecvInfo2714.XYM = ERetCode.failed;
                CommInfo.mRecvInfo2714.retmsg = "保存容器文件失败";
                return;
            }
             
            CommInfo.mRecvInfo2714.XYM = ERetCode.success;
            CommInfo.mRecvInfo2714.retmsg = "更新容器用户权限信息成功";
        }
    }
}
