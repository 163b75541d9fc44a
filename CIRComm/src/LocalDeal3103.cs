/*
 * Pauses or resumes one flow for the 3103 request. run builds a FlowCmd from appid, flowid and
 * opflag (1 pauses, 0 resumes), then resolves the project and the flow and checks the flow's
 * state. It then queues the command on SimulateCtl's MLocalCmdManager and sets the model flow's
 * State to fstPause or fstRunning. The reply returns that state in flowstate.
 */
namespace CIRComm
{
    /// <summary>
    /// 交易：容器控制交易，功能：容器的暂停
    /// </summary>
    public class LocalDeal3103 : ILocalDeal
    {
        public void run()
        {
            FlowCmd cmd = new FlowCmd();

            cmd.appid = CommInfo.mSendInfo3103.appid;
            cmd.flowid = CommInfo.mSendInfo3103.flowid;
            // An opflag other than 1 or 0 leaves cmd.cmd at its default, yet the flow is still
            // marked running below.
            if (CommInfo.mSendInfo3103.opflag == 1)
            {
                cmd.cmd = EFlowCtlCmd.pause;
            }
            else if (CommInfo.mSendInfo3103.opflag == 0)
            {
                cmd.cmd = EFlowCtlCmd.recovery;
            }

            // A missing project and a missing flow both get the same generic error text, and
            // nothing is queued.
            var appObject = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(cmd.appid);
            if (appObject == null)
            {
                CommInfo.mRecvInfo3103.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3103.XYM = ERetCode.failed;
                return;
            }
            cmd.appname = appObject.AppName;
            var container = appObject.DataContainer_Flow.GetByID(cmd.flowid);
            if (container == null)
            {
                CommInfo.mRecvInfo3103.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3103.XYM = ERetCode.failed;
                return;
            }
            cmd.flowname = container.FlowName;
            // Resume is refused unless the flow is in fstPause; this check runs before mFlow is
            // looked at.
            if (CommInfo.mSendInfo3103.opflag == 0)
            {
                if (container.State != ZalteVex.EFlowState.fstPause)
                {
                    CommInfo.mRecvInfo3103.XYM = ERetCode.failed;
                    CommInfo.mRecvInfo3103.retmsg = "容器" + cmd.flowname + "不处于暂停状态，无法执行恢复操作";
                    return;
                }
            }
            
            // The lock covers only this scan of mFlow; the DeleteByCmd and Add calls below run
            // outside it.
            lock (LocalDealGlobal.SimulateCtl.MLocalCmdManager)
            for (int i = 0; i < LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow.Count; i++)
            {
                // Pause checks run only when mFlow already holds an entry with this appid and
                // flowid. A paused, quitting, quit or locked flow is then refused, while a flow
                // without such an entry is paused whatever its state.
                if (cmd.appid == LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow[i].appid && cmd.flowid == LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow[i].flowid)
                {
                    if (CommInfo.mSendInfo3103.opflag == 1)
                    {
                        if (container.State == ZalteVex.EFlowState.fstPause)
                        {
                            CommInfo.mRecvInfo3103.XYM = ERetCode.failed;
                            CommInfo.mRecvInfo3103.retmsg = "容器" + cmd.flowname + "已经暂停";
                            return;
                        }
                        else if (container.State == ZalteVex.EFlowState.fstQuitting)
                        {
                            CommInfo.mRecvInfo3103.XYM = ERetCode.failed;
                            CommInfo.mRecvInfo3103.retmsg = "容器" + cmd.flowname + "正在停止";
                            return;
                        }
                        else if (container.State == ZalteVex.EFlowState.fstQuit)
                        {
                            CommInfo.mRecvInfo3103.XYM = ERetCode.failed;
                            CommInfo.mRecvInfo3103.retmsg = "容器" + cmd.flowname + "已经停止";
                            return;
                        }
                        else if (container.State == ZalteVex.EFlowState.fstLock)
                        {
                            CommInfo.mRecvInfo3103.XYM = ERetCode.failed;
                            CommInfo.mRecvInfo3103.retmsg = "容器" + cmd.flowname + "已经锁定";
                            return;
                        }
                    }
                }
            }

            // The command is queued only after every check above has passed.
            LocalDealGlobal.SimulateCtl.MLocalCmdManager.DeleteByCmd(cmd);
            LocalDealGlobal.SimulateCtl.MLocalCmdManager.Add(cmd);

            CommInfo.mRecvInfo3103.XYM = ERetCode.success;
            // Both pause and resume end here; a resume shows the flow running again at once.
            CommInfo.mRecvInfo3103.retmsg = "容器" + cmd.flowname + (cmd.cmd == EFlowCtlCmd.pause ? "暂停成功" : "恢复成功");
            // The flow is fetched again by name, and the state written here is the one sent back
            // in flowstate.
            appObject.DataContainer_Flow.GetByName(cmd.flowname).State = cmd.cmd == EFlowCtlCmd.pause ? ZalteVex.EFlowState.fstPause : ZalteVex.EFlowState.fstRunning;

            CommInfo.mRecvInfo3103.flowstate = appObject.DataContainer_Flow.GetByName(cmd.flowname).State;

        }
    }
}
