/*
 * Sends the 3302 priority request with priority 0 for a job from the parameter or the selection,
 * after the user confirms. A failure shows the server message and puts it into EndText; a success
 * only sets EndText, leaving the job's local Priority unchanged.
 */
using FensaNia;
using CIRComm;
using ZalteVex;

namespace Monitor.Control
{
	/// <summary>
	/// 提升优先级
	/// </summary>
	public class JobPriorityTopCommand : CommandBase
	{
		public JobPriorityTopCommand()
		{
			BeginText = "正在置顶作业优先级...";
			EndText = "置顶作业优先级成功";
		}

		public override void RunWithReport(object param)
		{
			CData_Job job = param as CData_Job ?? CommandBase.SelectedJob;
			if (job == null)
			{
				CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
				return;
			}

			if (CIRMessageBox.ShowConfirm(string.Format("确定要置顶作业 {0} 的优先级吗?", job.Name)) == System.Windows.MessageBoxResult.No)
			{
				EndText = "操作取消";
				return;
			}

			CIRComm.CommInfo.mSendInfo3302.clear();
			CIRComm.CommInfo.mSendInfo3302.flowid = job.Parent.Parent.Parent.Parent.FlowID;
			CIRComm.CommInfo.mSendInfo3302.jobname = job.Name;
			CIRComm.CommInfo.mSendInfo3302.priority = 0;
			CIRComm.CIRAdapters.MAdapter3302.Run();
			if (CommInfo.mRecvInfo3302.XYM != ERetCode.success)
			{
				CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3302.retmsg);
				EndText = "置顶作业优先级操作失败:" + CommInfo.mRecvInfo3302.retmsg;
				return;
			}

			EndText = "置顶作业优先级成功!";
		}

		/// <summary>
		/// The selected job is tested first, and only while its RunState is jrsSYSBUSS; once its
		/// type is found, that type alone decides and the parameter is never examined. The
		/// parameter job gets the same state and type test only when no job is selected, the
		/// selected one is in another state, or its type is unknown. Non-system types pass; system
		/// types pass only under the five listed names.
		/// </summary>
		public override bool CanExecute(object parameter)
		{
			if (CommandBase.SelectedJob != null && CommandBase.SelectedJob.RunState == EJobRunState.jrsSYSBUSS)
			{
				CData_JobType jt = Global.ZalteVex.DataContainer_JobType.GetByName(CommandBase.SelectedJob.TypeName);
				if (jt != null)
				{
					//非系统作业完全可以修改
					if (!jt.IsSysType) return true;
					else
					{
						//系统作业
						return jt.TypeName == "include"
							|| jt.TypeName == "ftpget"
							|| jt.TypeName == "ftpput"
							|| jt.TypeName == "begin"
							|| jt.TypeName == "end";
					}
				}
			}
			if (parameter is CData_Job)
			{
				CData_Job job = parameter as CData_Job;
				if (job.RunState == EJobRunState.jrsSYSBUSS)
				{
					CData_JobType jt = Global.ZalteVex.DataContainer_JobType.GetByName(job.TypeName);
					if (jt != null)
					{
						//非系统作业完全可以修改
						if (!jt.IsSysType) return true;
						else
						{
							//系统作业
							return jt.TypeName == "include"
								|| jt.TypeName == "ftpget"
								|| jt.TypeName == "ftpput"
								|| jt.TypeName == "begin"
								|| jt.TypeName == "end";
						}
					}
				}
			}
			return false;
		}
	}
}
