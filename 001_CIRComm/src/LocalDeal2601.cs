namespace CIRComm
{
    using System.Collections.Generic;
    using ZalteVex;
    using FensaNia;

    /// <summary>
    /// 交易：批量编译模型交易，功能：一次批量编译模型
    /// </summary>
    public class LocalDeal2601 : ILocalDeal
    {
        public void run()
        {
            // Success is set up front; a tag that is not a flow list gives success with an empty
            // list.
            CommInfo.mRecvInfo2601.XYM = ERetCode.success;
            List<CompileInfo> list = new List<CompileInfo>();
            if (CommInfo.mSendInfo2601.tag is List<CData_Flow>)
            {
                List<CData_Flow> flows = CommInfo.mSendInfo2601.tag as List<CData_Flow>;
                for (int i = 0; i < flows.Count; i++)
                {
                    CompileInfo compileInfo = new CompileInfo();
                    compileInfo.isSuccess = true;
                    compileInfo.flowName = flows[i].FlowName;
                    // The job count here is the flow's MaxJob, not a count of its jobs.
                    compileInfo.compileJobCount = flows[i].MaxJob;//暂时设置记录数及并行度为当前容器的并行度
                    compileInfo.compileDescription = "编译成功";
                    list.Add(compileInfo);
                }
            }
            CommInfo.mRecvInfo2601.compileInfoList = list;
        }
    }
}
