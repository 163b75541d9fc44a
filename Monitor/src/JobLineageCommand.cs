/*
 * Opens a modal lineage dialog for the job from the parameter, or else the selected job, and
 * alerts when neither exists.
 */
using Monitor.UI;
using ZalteVex;
using System.Threading;
using FensaNia;
using CIRComm;

namespace Monitor
{
	public class JobLineageCommand : CommandBase
	{
		public override void RunWithReport(object param)
		{
			CData_Job tmpCData_Job = param as CData_Job ?? SelectedJob;
			if (tmpCData_Job == null)
			{
				CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
				return;
			}
            JobLineageDialogWindow tmpJobLineage = new JobLineageDialogWindow(tmpCData_Job);
{
            tmpJobLineage.ShowDialog();}
		}

		public override bool CanExecute(object parameter)
		{
			// Uses the same fallback as RunWithReport, so the command is enabled whenever either
			// source yields a job.
			return ((parameter as CData_Job) ?? SelectedJob) != null;
		}

	}
}
