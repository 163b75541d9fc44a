/*
 * Follows a donejob's reference to the job it names and shows that job's relation view.
 * Current_Job reads the selected job of the active module designer, and CanExecute enables the
 * command only for a job whose TypeName is exactly "donejob". Run parses the job's parameter
 * string for a target flow name and job name, resolves them, moves the resource tree to the target
 * module and then runs CMDShowModulJobRelation on the job.
 */
using System;
using FensaNia;
using ZalteVex;

namespace Designer
{
    public class RelationGraphToDoneJobRefCommand : DesignerCommand
    {

        /// <summary>
        /// 当前选中作业
        /// </summary>
        private CData_Job Current_Job
        {
            get
            {
                // Stays null when the active document is not a module designer.
                CData_Job result = null;
                DocumentContentModulDesigner document = null;
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (document != null)
                    {
                        result = document.MDataModul.DataContainer_Job.SelectedJob;
                    }
                }
                return result;
            }
        }

        #region override

        public override void Run()
        {
            CData_Job job = this.Current_Job;
            string strParam = job.Para.value;
            string tccName = string.Empty; //引用容器名
            string referenceJobName = string.Empty; //引用作业名
            //解析strParam
            foreach (string paramItem in strParam.Split(new char[] { ',' }))
            {
                // Items come from splitting on commas and are compared in lower case, so
                // "TccName=..." also matches; a later matching item overwrites an earlier value.
                if (paramItem.ToLower().StartsWith("tccname="))
                {
                    tccName = PubBase.base_GetValue(paramItem, '=', 2);
                }
                if (paramItem.ToLower().StartsWith("jobname="))
                {
                    referenceJobName = PubBase.base_GetValue(paramItem, '=', 2);
                }
            }

            // A missing job name cancels with an alert; a missing flow name is allowed and keeps
            // the search in the job's own flow.
            if (string.IsNullOrEmpty(referenceJobName))
            {
                CIRMessageBox.ShowAlert("未设置donejob的引用作业信息，操作已取消");
                return;
            }

            // The default is the job's fourth ancestor, which is its own flow; a given tccname
            // replaces it and must resolve.
            CData_Flow linkFlow = job.Parent.Parent.Parent.Parent;
            if (!string.IsNullOrEmpty(tccName))
            {
                linkFlow = Global.ZalteVex.GetDataObject_Flow(tccName);
                if (linkFlow == null)
                {
                    CIRMessageBox.ShowAlert(string.Format("找不到引用容器'{0}'，可能已删除或未编译", tccName));
                    return;
                }
            }

            CData_Job linkJob = linkFlow.GetJobByName(referenceJobName);
            if (linkJob == null)
            {
                CIRMessageBox.ShowAlert(string.Format("找不到引用作业'{0}'，可能已删除或未编译", referenceJobName));
                return;
            }

            // The target module is the linked job's grandparent; the tree moves there before the
            // job's relation view is shown.
            CData_Modul modul = linkJob.Parent.Parent;
            if (modul != null)
            {
                Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.ToCurrentModule(modul, null);
                Commands.CMDShowModulJobRelation.Run(linkJob);
            }
        }

        public override bool CanExecute
        {
            get
            {
                if (this.Current_Job == null)
                    return false;

                // Equals here is case-sensitive, so a type named "DoneJob" leaves the command
                // disabled.
                if (!this.Current_Job.TypeName.Equals("donejob"))
                    return false;

                return true;
            }
        }
        #endregion
    }
}
