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
            // The result code is set to success before any work, so this handler reports success
            // even when the tag holds no flows.
            CommInfo.mRecvInfo2611.XYM = ERetCode.success;
            List<CompileInfo> l = new List<CompileInfo>();
            // Only a List<CData_Flow> tag produces entries. Any other tag, or a null one, leaves
            // the result as an empty list rather than null.
            if (CommInfo.mSendInfo2611.tag is List<ZalteVex.CData_Flow>)
            {
                List<ZalteVex.CData_Flow> lb = CommInfo.mSendInfo2611.tag as List<ZalteVex.CData_Flow>;
                for (int i = 0; i < lb.Count; i++)
                {
                    CompileInfo ci = new CompileInfo();
                    ci.isSuccess = true;
                    ci.flowName = lb[i].FlowName;
                    // MaxJob is passed through unchanged as the job count.
                    ci.compileJobCount = lb[i].MaxJob;
                    ci.compileDescription = "编译成功";
                    l.Add(ci);
                }
            }

            // The list is always assigned, so callers can read compileInfoList without a null
            // check.
            CommInfo.mRecvInfo2611.compileInfoList = l;
        }

        #endregion
    }
}
