/*
 * Queues a stop command for one flow after resolving its project and flow ids to names. The flow
 * is refused when the queue already holds an entry for it and it is quitting or quit. Otherwise
 * DeleteByCmd is called with the new command, the command is added, and the flow is marked
 * quitting.
 */
using ZalteVex;
using System.Net.Sockets;
using FensaNia;

namespace CIRComm
{
    /// <summary>
    /// 停止容器
    /// </summary>
    public class LocalDeal3102 : ILocalDeal
    {
        #region ILocalDeal 成员

        /// <summary>
        /// 本地运行
        /// </summary>
        public void run()
        {
            FlowCmd nfc = new FlowCmd();

            nfc.appid = CommInfo.mSendInfo3102.appid;

            nfc.flowid = CommInfo.mSendInfo3102.flowid;

            nfc.cmd = EFlowCtlCmd.stop;


            CData_App app = LocalDealGlobal.ZalteVex.DataContainer_App.GetByID(nfc.appid);
            #region nullips
            if (app == null)
            {
                CommInfo.mRecvInfo3102.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3102.XYM = ERetCode.failed;
                return;
            }
            #endregion
            nfc.appname = app.AppName;

            CData_Flow flow = app.DataContainer_Flow.GetByID(nfc.flowid);

            #region nullips

            if (flow == null)
            {
                CommInfo.mRecvInfo3102.retmsg = "处理命令出错";
                CommInfo.mRecvInfo3102.XYM = ERetCode.failed;
                return;
            }
            #endregion
            nfc.flowname = flow.FlowName;

            // The lock statement has no braces, so only the for loop is inside it; DeleteByCmd and
            // Add below are called outside the lock.
            lock (LocalDealGlobal.SimulateCtl.MLocalCmdManager)
            for (int i = 0; i < LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow.Count; i++)
            {

                // The state is checked only when a queued entry matches both ids. A flow in
                // fstQuit with no queued entry therefore gets another stop command and a success
                // reply.
                if (nfc.appid == LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow[i].appid && nfc.flowid == LocalDealGlobal.SimulateCtl.MLocalCmdManager.mFlow[i].flowid)
                {
                    //已经在停止容器
                    #region flowstate
                    if (flow.State == EFlowState.fstQuitting)
                    {
                        CommInfo.mRecvInfo3102.XYM = ERetCode.failed;

                        CommInfo.mRecvInfo3102.retmsg = "容器" + nfc.flowname + "正在停止";

                        return;
                    }
                    #endregion
                    //已经停止容器
                    #region flowstate
                    if (flow.State == EFlowState.fstQuit)
                    {
                        CommInfo.mRecvInfo3102.XYM = ERetCode.failed;

                        CommInfo.mRecvInfo3102.retmsg = "容器" + nfc.flowname + "已经停止";

                        return;
                    }
                    #endregion
                }
            }

            LocalDealGlobal.SimulateCtl.MLocalCmdManager.DeleteByCmd(nfc);

            LocalDealGlobal.SimulateCtl.MLocalCmdManager.Add(nfc);

            CommInfo.mRecvInfo3102.XYM = ERetCode.success;

            CommInfo.mRecvInfo3102.retmsg = "容器" + nfc.flowname + "停止成功";

            // The state is set after the reply message and before flowstate is read, so flowstate
            // reports fstQuitting as long as GetByName finds this same flow by its name.
            flow.State = EFlowState.fstQuitting;
            CommInfo.mRecvInfo3102.flowstate = app.DataContainer_Flow.GetByName(nfc.flowname).State;
        }



        #endregion
    }
}
