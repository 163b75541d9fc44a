/*
 * Changes a flow's parallel job limit for the 3151 request. It resolves the project and the flow,
 * queues a FlowCmd for it and writes the requested parallel value into the flow's MaxJob.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：容器并行度修改交易，功能：容器并行度修改
    /// </summary>
    public class LocalDeal3151 : ILocalDeal
    {
        public void run()
        {
            FlowCmd cmd = new FlowCmd();

            cmd.appid = CommInfo.mSendInfo3151.appid;
            cmd.flowid = CommInfo.mSendInfo3151.flowid;

            var appObject = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(cmd.appid);
            if (appObject == null)
            {
                CommInfo.mRecvInfo3151.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3151.XYM = ERetCode.failed;
                return;
            }
            cmd.appname = appObject.AppName;
            var container = appObject.DataContainer_Flow.GetByID(cmd.flowid);
            if (container == null)
            {
                CommInfo.mRecvInfo3151.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3151.XYM = ERetCode.failed;
                return;
            }
            cmd.flowname = container.FlowName;

            LocalDealGlobal.SimulateCtl.MLocalCmdManager.DeleteByCmd(cmd);
            LocalDealGlobal.SimulateCtl.MLocalCmdManager.Add(cmd);

            // The value is stored as sent, without any range check, and it then shows in the
            // MaxJob field of the 1202 and 1209 dumps.
            container.MaxJob = CommInfo.mSendInfo3151.parallel;

            CommInfo.mRecvInfo3151.XYM = ERetCode.success;
            CommInfo.mRecvInfo3151.retmsg = "修改控制器" + cmd.flowname + "并行度成功";
        }
    }
}
