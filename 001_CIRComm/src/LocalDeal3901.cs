using System;
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal3901 : ILocalDeal
    {
        /// <summary>
        /// 手工运行作业：在模拟模型中把作业置为运行，由3902查询结果
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3901.clear();
            CData_Flow flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().Find(c => c.FlowID == CommInfo.mSendInfo3901.flowid && c.Parent.Parent.AppID == CommInfo.mSendInfo3901.appid);
            CData_Job job = flow == null ? null : flow.GetJobByName(CommInfo.mSendInfo3901.jobname);
            if (job == null)
            {
                CommInfo.mRecvInfo3901.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3901.retmsg = "未找到作业" + CommInfo.mSendInfo3901.jobname;
                return;
            }
            job.RunState = EJobRunState.jrsRUNNING;
            job.StartTime = DateTime.Now;
            job.RunMsg = "手工运行";
            CommInfo.mRecvInfo3901.flowid = flow.FlowID;
            CommInfo.mRecvInfo3901.flowname = flow.FlowName;
            CommInfo.mRecvInfo3901.jobid = job.NodeID;
            CommInfo.mRecvInfo3901.jobname = job.Name;
            CommInfo.mRecvInfo3901.progname = job.ProgName;
            CommInfo.mRecvInfo3901.para = job.Para.value;
            CommInfo.mRecvInfo3901.exppara = CommInfo.mSendInfo3901.paralist;
            CommInfo.mRecvInfo3901.agent = job.AgentID.value;
            CommInfo.mRecvInfo3901.XYM = ERetCode.success;
        }
    }
}
