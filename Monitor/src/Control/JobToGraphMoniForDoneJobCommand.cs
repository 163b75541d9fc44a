/*
 * Jumps from a donejob to the job it references and shows it in a graph monitor window. The
 * reference comes from the job's Para value, and the target flow is the named container or the
 * job's own flow. The target job becomes its parent's SelectedJob before a matching open window is
 * focused or a new one is opened.
 */
using System;
using FensaNia;
using Monitor.UI;
using ZalteVex;

namespace Monitor.Control
{
    /// <summary>
    /// 跳转到引用作业
    /// </summary>
    public class JobToGraphMoniForDoneJobCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            CData_Job job = param as CData_Job ?? CommandBase.SelectedJob;
            if (job == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            string jobValue = job.Para.value;
            string tccName = string.Empty, jobName = string.Empty;

            // Para is split on commas and items are matched by prefix case-insensitively, so
            // "TccName=x" and "tccname=x" both count; base_GetValue takes the part after '=', and
            // a later matching item overwrites an earlier one.
            string[] arr = jobValue.Split(',');
            foreach (var item in arr)
            {
                if (item.ToLower().StartsWith("tccname="))
                {
                    tccName = PubBase.base_GetValue(item, '=', 2);
                }

                if (item.ToLower().StartsWith("jobname="))
                {
                    jobName = PubBase.base_GetValue(item, '=', 2);
                }
            }

            // A missing job name cancels; a missing container name is allowed and falls back to
            // the job's own flow below.
            if (string.IsNullOrEmpty(jobName))
            {
                CIRMessageBox.ShowAlert("未设置donejob的引用作业信息，操作已取消");
                return;
            }


            CData_Flow flow = job.Parent.Parent.Parent.Parent; //默认为当前作业的容器
            if (!string.IsNullOrEmpty(tccName))
            {
                flow = Global.ZalteVex.GetDataObject_Flow(tccName);
                if (flow == null)
                {
                    CIRMessageBox.ShowAlert(string.Format("找不到引用容器'{0}'，可能已删除或未编译", tccName));
                    return;
                }
            }

            CData_Job jobObject = flow.GetJobByName(jobName);
            if (jobObject == null)
            {
                CIRMessageBox.ShowAlert(string.Format("找不到引用作业'{0}'，可能已删除或未编译", jobName));
                return;
            }

            jobObject.Parent.SelectedJob = jobObject;
            // An open window already showing the target job's module is reused: it is focused,
            // told to select the job, and no second window is opened.
            foreach (WPF.MDI.MdiChild item in Global.MainForm.MMdiManager.MMdiContainer.Children)
            {
                UserControlGraphMoni uc = item.Content as UserControlGraphMoni;
                if (uc != null && uc.MModul == jobObject.Parent.Parent)
                {
                    item.Focus();
                    uc.ToSelectItem();
                    return;
                }
            }

            UserControlGraphMoni winNew = new UserControlGraphMoni(jobObject.Parent.Parent);
            Global.MainForm.MMdiManager.AddCommonForm(winNew);
            
            winNew.ToSelectItem();
            
        }

        public override bool CanExecute(object parameter)
        {
            CData_Job job = parameter as CData_Job ?? CommandBase.SelectedJob;
            if (job == null)
            {
                return false;
            }

            return job.TypeName == "donejob";
        }
    }
}
