/*
 * Unlocks or enables the listed jobs in the local model, one result per job found by container and
 * job name.
 */
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal3230 : ILocalDeal
    {
        /// <summary>
        /// 按监控端的用法：dealtype 1 给所列作业解锁，2 把所列作业设为有效，逐个作业返回结果
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3230.XYM = ERetCode.success;
            CommInfo.mRecvInfo3230.clear();
            foreach (CDataDisableAndLockJob item in CommInfo.mSendInfo3230.container.List)
            {
                CData_Job job = LocalDealGlobal.ZalteVex.GetDataObject_Job(item.TccName, item.JobName);
                // dealtype 1 clears the pause flag; any other value, not only 2, sets the job to
                // Enabled.
                if (job != null && CommInfo.mSendInfo3230.dealtype == "1")
                    job.IsPause = false;
                else if (job != null)
                    job.IsEnable = EJobEnable.Enabled;
                // A job that is not found gets Retcode 1 and its name in the message; the overall
                // reply stays success.
                CommInfo.mRecvInfo3230.List.Add(new RecvInfo3230.Result { Tccname = item.TccName, Jobname = item.JobName, Retcode = job == null ? 1 : 0, Retmsg = job == null ? "未找到作业" + item.JobName : "操作成功" });
            }

            CommInfo.mRecvInfo3230.retmsg = "查询成功";
        }
    }
}
