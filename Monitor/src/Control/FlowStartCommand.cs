/*
 * Starts a flow chosen by the command parameter or, failing that, the current selection. The 3101
 * send buffer is cleared before FlowRunDialogWindow opens, and the request goes out only if issure
 * is set when the dialog closes. A success reply copies the returned flowstate into the flow; a
 * failure shows the server message and puts it into EndText.
 */
using FensaNia;
using CIRComm;
using ZalteVex;

namespace Monitor.Control
{
    /// <summary>
    /// 控制器启动
    /// </summary>
    public class FlowStartCommand : CommandBase
    {
        public FlowStartCommand() {
            BeginText = "正在启动控制容器...";
            EndText = "启动成功";
        }

        public override void RunWithReport(object param)
        {
            CData_Flow flow = param as CData_Flow ?? CommandBase.SelectedFlow;
            if (flow == null)
            {
                CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
                return;
            }

            CommInfo.mSendInfo3101.clear();
            Monitor.UI.FlowRunDialogWindow win = new Monitor.UI.FlowRunDialogWindow(flow);
            win.ShowDialog();
            if (!CommInfo.mSendInfo3101.issure) {
                EndText = "操作取消";
                return;
            }

            CIRAdapters.MAdapter3101.Run();
            if (CommInfo.mRecvInfo3101.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3101.retmsg);
                EndText = "启动操作失败:" + CommInfo.mRecvInfo3101.retmsg;
                return;
            }

            flow.State = CommInfo.mRecvInfo3101.flowstate;
            EndText = "启动操作成功";
        }

        public override bool CanExecute(object parameter)
        {
            // Enabled when a flow is selected or passed as parameter.
            return CommandBase.SelectedFlow != null || parameter is CData_Flow;
        }
    }
}
