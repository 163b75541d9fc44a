/*
 * Batch stop in the local simulation. Each container's flow is found by FlowID text, the shared
 * single-stop request is filled and LocalDeal3102 is run. Its shared reply gives one result per
 * item.
 */
using System;
using System.Linq;
using FensaNia;
using ZalteVex;

namespace CIRComm
{
    public class LocalDeal3162 : ILocalDeal
    {
        /// <summary>
        /// 批量停止：每个容器（tccid为容器编号）按单个停止3102在模拟上停止；中断方式还把容器中正在运行的作业置为中断，逐个返回结果
        /// </summary>
        public void run()
        {
            CommInfo.mRecvInfo3162.clear();
            foreach (SendInfo3162Model item in CommInfo.mSendInfo3162.List)
            {
                // Matches on plain decimal text, so a tccid with leading zeros finds no flow.
                CData_Flow flow = LocalDealGlobal.ZalteVex.GetAllCData_Flow().FirstOrDefault(c => c.FlowID.ToString() == item.tccid);
                CommInfo.mSendInfo3102.appid = flow == null ? 0 : flow.Parent.Parent.AppID;
                CommInfo.mSendInfo3102.flowid = flow == null ? 0 : flow.FlowID;
                CommInfo.mSendInfo3102.stoptype = (int)item.stoptype;
                new LocalDeal3102().run();
                bool ok = CommInfo.mRecvInfo3102.XYM == ERetCode.success;
                // Only a successful stop of the force type also marks the flow's running jobs, and
                // only those in the RUNNING state.
                if (ok && item.stoptype == ESendInfo3162Type.force)
                {
                    flow.GetAllJob().Where(c => c.RunState == EJobRunState.jrsRUNNING).ToList().ForEach(c =>
                    {
                        c.RunState = EJobRunState.jrsBRKERR;
                        c.EndTime = DateTime.Now;
                        c.RunMsg = "作业已被中断";
                    });
                }
                CommInfo.mRecvInfo3162.Results.Add(new RecvInfo3162Model { retcode = ok ? 0 : 1, result = ok ? ECtlResult.Success : ECtlResult.Failed, tccname = flow == null ? item.tccid : flow.FlowName, retmsg = CommInfo.mRecvInfo3102.retmsg });
            }
            // The batch reply is success regardless of the items; per item, retcode 0 goes with
            // Success and 1 with Failed.
            CommInfo.mRecvInfo3162.XYM = ERetCode.success;
        }
    }
}
