/*
 * Resumes a paused flow after a confirm box naming it. The 3103 request carries the server id and
 * app id from the object two Parent steps above the flow, the flow id and opflag 0. A success
 * reply copies the returned flowstate into the flow; a failure shows the server message and puts
 * it into EndText.
 */
using FensaNia;
using CIRComm;
using ZalteVex;

namespace Monitor.Control
{
	/// <summary>
	/// 控制器反暂停
	/// </summary>
	public class FlowUnPauseCommand : CommandBase
	{
		public FlowUnPauseCommand() {
			BeginText = "正在取消暂停容器...";
			EndText = "取消暂停成功";
		}

		public override void RunWithReport(object param)
		{
			CData_Flow flow = param as CData_Flow ?? CommandBase.SelectedFlow;
			if (flow == null)
			{
				CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
				return;
			}

			if (CIRMessageBox.ShowConfirm(string.Format("确定要取消暂停容器: {0} ?", flow.FlowName)) == System.Windows.MessageBoxResult.No)
			{
				EndText = "操作取消";
				return;
			}

			CommInfo.mSendInfo3103.clear();
			CommInfo.mSendInfo3103.svrid = flow.Parent.Parent.CtlNode.CtlID;
			CommInfo.mSendInfo3103.appid = flow.Parent.Parent.AppID;
			CommInfo.mSendInfo3103.flowid = flow.FlowID;
			CommInfo.mSendInfo3103.opflag = 0;

			CIRAdapters.MAdapter3103.Run();
			if (CommInfo.mRecvInfo3103.XYM != ERetCode.success)
			{
				CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3103.retmsg);
				EndText = "取消暂停操作失败:" + CommInfo.mRecvInfo3103.retmsg;
				return;
			}

			flow.State = CommInfo.mRecvInfo3103.flowstate;
			EndText = "取消暂停操作成功";
		}

		public override bool CanExecute(object parameter)
		{
			return CommandBase.SelectedFlow != null || parameter is CData_Flow;
		}
	}
}
