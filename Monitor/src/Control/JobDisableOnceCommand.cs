/*
 * Marks a job as disabled once on the server through the 3208 request and, on a success reply,
 * sets the same OnceDisable value on the local job.
 */
using FensaNia;
using CIRComm;
using ZalteVex;

namespace Monitor.Control
{
	/// <summary>
	/// 禁止一次
	/// </summary>
	public class JobDisableOnceCommand : CommandBase
	{
		public JobDisableOnceCommand() {
			BeginText = "正在禁用作业...";
			EndText = "禁用作业成功";
		}

		public override void RunWithReport(object param)
		{
			CData_Job job = param as CData_Job ?? CommandBase.SelectedJob;
			if (job == null)
			{
				CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
				return;
			}

			CommInfo.mSendInfo3208.clear();
			// Six Parent steps up from a job reach the object holding the server node and app id;
			// four steps reach the flow whose FlowID is sent.
			CommInfo.mSendInfo3208.svrid = job.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
			CommInfo.mSendInfo3208.appid = job.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
			CommInfo.mSendInfo3208.flowid = job.Parent.Parent.Parent.Parent.FlowID;
			CommInfo.mSendInfo3208.jobname = job.Name;
			CommInfo.mSendInfo3208.modulname = job.ModulName;
			CommInfo.mSendInfo3208.enable = EJobEnable.OnceDisable;
			CIRAdapters.MAdapter3208.Run();
			if (CommInfo.mRecvInfo3208.XYM != ERetCode.success)
			{
				CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3208.retmsg);
				EndText = "禁用作业操作失败:" + CommInfo.mRecvInfo3208.retmsg;
				return;
			}

			job.IsEnable = EJobEnable.OnceDisable;
			EndText = "禁用作业操作成功";
		}

		public override bool CanExecute(object parameter)
		{
			// Enabled whenever the parameter or the selected job is a job.
			return (parameter as CData_Job ?? CommandBase.SelectedJob) == null ? false : true;
		}
	}
}
