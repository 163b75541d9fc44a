using System.Collections.Generic;

namespace CIRComm
{
    /// <summary>
    /// 获取容器编译信息
    /// </summary>
    public class LocalDeal2611 : ILocalDeal  
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 本地运行程序
        /// </summary>
        public void run()
        {
            // The result code is set to success before any work; each flow of flowIdList in the
            // project is compiled from its saved files.
            CommInfo.mRecvInfo2611.XYM = ERetCode.success;
            List<CompileInfo> l = new List<CompileInfo>();
            ZalteVex.CData_App app = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo2611.appid);
            foreach (int flowid in CommInfo.mSendInfo2611.flowIdList)
            {
                ZalteVex.CData_Flow flow = app == null ? null : app.DataContainer_Flow.GetByID(flowid);
                if (flow == null)
                {
                    l.Add(new CompileInfo() { flowName = flowid.ToString(), compileDescription = "未找到容器" });
                    continue;
                }
                l.Add(LocalDeal2601.ReloadFlow(flow));
            }


            // The list is always assigned, so callers can read compileInfoList without a null
            // check.
            CommInfo.mRecvInfo2611.compileInfoList = l;
        }

        #endregion
    }
}
