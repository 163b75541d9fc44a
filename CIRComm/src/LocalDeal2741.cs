/*
 * Checks in flows for the 2741 request by clearing IsCheckOut on each listed flow of the requested
 * project in the model, producing one CheckinInfo per id.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：工程检入交易，功能：检入所有上传的工程数据到开发环境中。
    /// </summary>
    public class LocalDeal2741 : ILocalDeal
    {
        /// <summary>
        /// 模拟容控一次完整的工作流程：清除模拟模型中各容器的签出标记（修改已由各保存交易写入开发区）
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo2741.checkinList = new System.Collections.Generic.List<CheckinInfo>();
            ZalteVex.CData_App app = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo2741.appid);
            foreach (int flowid in CommInfo.mSendInfo2741.flowIdList)
            {
                ZalteVex.CData_Flow flow = app == null ? null : app.DataContainer_Flow.GetByID(flowid);
                CheckinInfo info = new CheckinInfo() { flowName = flow == null ? flowid.ToString() : flow.FlowName, isSuccess = flow != null };
                info.checkinDescription = flow == null ? "未找到容器" : "签入成功";
                if (flow != null) flow.IsCheckOut = false;
                CommInfo.mRecvInfo2741.checkinList.Add(info);
            }
            CommInfo.mRecvInfo2741.records = CommInfo.mRecvInfo2741.checkinList.Count;
            // XYM is failed if any id is not found, which covers every id when the project is
            // missing. An empty flowIdList gives success with zero records.
            bool ok = CommInfo.mRecvInfo2741.checkinList.TrueForAll(c => c.isSuccess);
            CommInfo.mRecvInfo2741.XYM = ok ? ERetCode.success : ERetCode.failed;
            CommInfo.mRecvInfo2741.retmsg = ok ? "交易成功" : "未找到要签入的容器";
        }

    }
}
