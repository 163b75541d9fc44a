/*
 * Fetches a flow's dispatching log from the server and shows it in a dialog. The flow comes from
 * the parameter, or from the current selection if the parameter is not a flow. Its identifiers
 * fill the shared request object mSendInfo1123, and MAdapter1123 runs the exchange. The reply in
 * mRecvInfo1123 either opens the log dialog or raises an alert with the returned message.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using Monitor.UI;

namespace Monitor
{
    public class ShowDispatchingLogCommand : CommandBase
    {
        #region - 内部方法 -
        /// <summary>
        /// 查看调度日志消息
        /// </summary>
        /// <param name="param">流程对象</param>
        public override void RunWithReport(object param)
        {
            CData_Flow flow = param as CData_Flow ?? SelectedFlow;
            if (flow != null)
            {
                // Clearing first keeps fields left from an earlier request out of this one.
                CommInfo.mSendInfo1123.clear();
                // The server and app identifiers come from the flow's grandparent, which must
                // expose CtlNode and AppID.
                CommInfo.mSendInfo1123.svrname = flow.Parent.Parent.CtlNode.Name;
                CommInfo.mSendInfo1123.appname = flow.AppName;
                CommInfo.mSendInfo1123.flowname = flow.FlowName;
                CommInfo.mSendInfo1123.svrid = flow.Parent.Parent.CtlNode.CtlID;
                CommInfo.mSendInfo1123.appid = flow.Parent.Parent.AppID;
                CommInfo.mSendInfo1123.flowid = flow.FlowID;
                CommInfo.mSendInfo1123.dataflag = EDataEnvFlag.work;
                CIRAdapters.MAdapter1123.Run();
                
                //窗体
                if (CommInfo.mRecvInfo1123.XYM == ERetCode.success)
                {
                    DispatchingLogDialogWindow logDialog = new DispatchingLogDialogWindow(CommInfo.mRecvInfo1123.filemsg, flow.FlowName);
                    logDialog.ShowDialog();
                }
                else
                {
                    CIRMessageBox.ShowAlert(CommInfo.mRecvInfo1123.retmsg);
                }
            }
            else
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
            }
        }
        /// <summary>
        /// 该方法返回True表示此命令可以执行
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            // The command is enabled when a flow is selected or passed in directly, the same two
            // sources RunWithReport uses.
            return SelectedFlow != null || parameter is CData_Flow;
        }
        #endregion
    }
}
