using System;
using System.Linq;
using ZalteVex;
namespace CIRComm
{
    public class LocalDeal3902 : CIRComm.ILocalDeal
    {
        /// <summary>
        /// 查询3901手工运行的作业：与模拟运行相同，运行20秒后成功
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3902.clear();
            CData_Flow flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().Find(c => c.FlowID == CommInfo.mSendInfo3902.flowid && c.Parent.Parent.AppID == CommInfo.mSendInfo3902.appid);
            // 作业编号在各模块内编排，取同编号中最近启动的作业
            CData_Job job = flow == null ? null : flow.GetAllJob().Where(c => c.NodeID == CommInfo.mSendInfo3902.jobid).OrderByDescending(c => c.StartTime).FirstOrDefault();
            if (job == null)
            {
                CommInfo.mRecvInfo3902.XYM = ERetCode.failed;
                CommInfo.mRecvInfo3902.retmsg = "未找到作业";
                return;
            }
            if (job.RunState == EJobRunState.jrsRUNNING && (DateTime.Now - job.StartTime).TotalSeconds > 20)
            {
                job.RunState = job.LastRunState = EJobRunState.jrsSUCCESS;
                job.EndTime = DateTime.Now;
                job.RunMsg = "本次手工运行成功";
            }
            CommInfo.mRecvInfo3902.XYM = ERetCode.success;
            // 未完成的作业以复位状态应答，设计器据此继续查询
            CommInfo.mRecvInfo3902.runstate = job.RunState == EJobRunState.jrsRUNNING ? EJobRunState.jrsINIT : job.RunState;
            CommInfo.mRecvInfo3902.result = job.RunResult.ToString();
            CommInfo.mRecvInfo3902.retmsg = job.RunMsg;
        }
    }
}
