/*
 * Resets one flow for the 3104 request. After resolving the project and the flow, it queues a
 * reset FlowCmd, sets the flow to fstInit and returns the matching jobs to jrsINIT.
 */
namespace CIRComm
{
    using System.Linq;
    using ZalteVex;

    /// <summary>
    /// 交易：容器重置交易，功能：容器重置
    /// </summary>
    public class LocalDeal3104 : ILocalDeal
    {
        public void run()
        {
            FlowCmd cmd = new FlowCmd();
            cmd.appid = CommInfo.mSendInfo3104.appid;
            cmd.flowid = CommInfo.mSendInfo3104.flowid;
            cmd.cmd = EFlowCtlCmd.reset;

            // A missing project or flow fails with the same generic text before anything is
            // queued.
            var appObject = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(cmd.appid);
            if (appObject == null)
            {
                CommInfo.mRecvInfo3104.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3104.XYM = ERetCode.failed;
                return;
            }
            cmd.appname = appObject.AppName;
            var flowobject=appObject.DataContainer_Flow.GetByID(cmd.flowid);
            if (flowobject == null)
            {
                CommInfo.mRecvInfo3104.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3104.XYM = ERetCode.failed;
                return;
            }
            cmd.flowname = flowobject.FlowName;
            // The reset command is queued before any model state changes.
            LocalDealGlobal.SimulateCtl.MLocalCmdManager.DeleteByCmd(cmd);
            LocalDealGlobal.SimulateCtl.MLocalCmdManager.Add(cmd);

            CommInfo.mRecvInfo3104.XYM = ERetCode.success;
            CommInfo.mRecvInfo3104.retmsg = "容器" + cmd.flowname + "重置成功";
            // Reset returns the flow to fstInit, whatever its current state.
            appObject.DataContainer_Flow.GetByName(cmd.flowname).State = EFlowState.fstInit;
            CommInfo.mRecvInfo3104.flowstate = appObject.DataContainer_Flow.GetByName(cmd.flowname).State;

            //作业状态更新
            LocalDealGlobal.ZalteVex.GetAllCData_Job().Where(c=>c.FlowName==flowobject.FlowName).ToList()
                .ForEach(c=>{
                    c.RunState=EJobRunState.jrsINIT;
                });
        }
    }
}
