/*
 * Opens the run-task dialog for the job selected in the active module designer. GetJob finds that
 * job and rejects system job types, and both Run and CanExecute use it, so the command does
 * nothing when no suitable job is selected.
 */
using Designer.UI;
using ZalteVex;
using FensaNia;

namespace Designer
{
    public class ShowRunTaskFormCommand : DesignerCommand
    {
        /// <summary>
        /// Returns null when the active document is not a module designer, when no job is selected,
        /// or when the selected job's TypeName matches any entry in the system job type list.
        /// </summary>
        private CData_Job GetJob()
        {
            CData_Job job = null;

            DocumentContentModulDesigner currDocCont=null;
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                currDocCont = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                if (currDocCont != null)
                {
                    job = currDocCont.MDataModul.DataContainer_Job.SelectedJob;
                    if (job != null && Global.ZalteVex.DataContainer_JobType.SysJobTypeList.Exists(c => c.TypeName == job.TypeName))
                    {
                        job = null;
                    }
                }
            }
            return job;
        }

        public override void Run()
        {
            CData_Job job = GetJob();
            if (job == null)
            {
                return;
            }
            RunTaskDialogWindow dialog = new RunTaskDialogWindow(job);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Enabled only when a non-system job is selected and the login type is Server.
        /// </summary>
        public override bool CanExecute
        {
            get
            {
                return GetJob() != null 
                    &&CIRGlobal.LoginType==ELoginType.Server;
            }
        }
    }
}
