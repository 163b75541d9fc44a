/*
 * Stops a flow by opening TccStopDialogWindow modally for the flow given as parameter or, failing
 * that, the selected one; this command itself sends no request and sets no EndText.
 */
using FensaNia;
using CIRComm;
using ZalteVex;
using Monitor.UI.DialogWindow.TccStop;

namespace Monitor.Control
{
	/// <summary>
	/// 控制器停止
	/// </summary>
	public class FlowStopCommand : CommandBase
	{
		public FlowStopCommand() {
			BeginText = "正在停止容器...";
		}

		public override void RunWithReport(object param)
		{
			CData_Flow flow = param as CData_Flow ?? CommandBase.SelectedFlow;
			if (flow == null)
			{
				CIRMessageBox.ShowAlert("找不到控制器，可能已删除或未编译！");
				return;
			}

			TccStopDialogWindow win = new TccStopDialogWindow(flow);
			win.ShowDialog();
		}

		public override bool CanExecute(object parameter)
		{
			return CommandBase.SelectedFlow != null || parameter is CData_Flow;
		}
	}
}
