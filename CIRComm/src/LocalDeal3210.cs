/*
 * Answers the 3210 query with a one-line status text for a job and its flow, built from the
 * model's Moni run states.
 */
using System.Linq;
using ZalteVex;

namespace CIRComm
{
    /// <summary>
    /// 交易：指定作业运行信息查询交易，功能：获取该作业运行相关的信息。
    /// </summary>
    public class LocalDeal3210 : ILocalDeal
    {
        /// <summary>
        /// 作业与容器在模拟上的状态；等待中的作业再列出它还在等的前序作业（模拟运行按GXLean等它们成功）
        /// </summary>
        public void run()
        {
            // Each lookup runs only if the one before it found something, so a missing level at
            // any depth ends in the single 未找到作业 failure.
            CData_App app = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(CommInfo.mSendInfo3210.appid);
            CData_Flow flow = app == null ? null : app.DataContainer_Flow.GetByID(CommInfo.mSendInfo3210.flowid);
            CData_Modul modul = flow == null ? null : flow.DataContainer_Modul.GetByName(CommInfo.mSendInfo3210.modulname);
            CData_Job job = modul == null ? null : modul.DataContainer_Job.GetByName(CommInfo.mSendInfo3210.jobname);
            if (job == null)
            {
                CommInfo.mRecvInfo3210.retmsg = "未找到作业" + CommInfo.mSendInfo3210.jobname;
                CommInfo.mRecvInfo3210.XYM = ERetCode.failed;
                return;
            }
            // GXLean is read as comma separated job ids resolved in job.Parent; empty pieces are
            // dropped and jobs already in jrsSUCCESS are left out. Example: GXLean '3,5,' with job
            // 3 done and job 5 not yet done makes wait hold only job 5's name.
            string wait = string.Join(",", (job.GXLean ?? "").Split(',').Where(c => c != "").Select(c => job.Parent.GetByID(int.Parse(c)))
                .Where(c => c.RunState != EJobRunState.jrsSUCCESS).Select(c => c.Name));
            CommInfo.mRecvInfo3210.retmsg = "作业" + job.Name + "状态: " + job.MoniRunState + "，容器" + flow.FlowName + "状态: " + flow.MoniRunState
                + (job.RunState == EJobRunState.jrsINIT && wait != "" ? "，等待前序作业: " + wait : "");
            CommInfo.mRecvInfo3210.XYM = ERetCode.success;
        }
    }
}
