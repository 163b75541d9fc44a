/*
 * Shows the job lineage user control in a 960 by 560 window, bound to a view model built from the
 * given job.
 */
using System.Windows;
using System.Windows.Controls;
using CIRUI;
using ZalteVex;
using FensaNia;

namespace Monitor.UI
{
    /// <summary>
    /// 作业血缘对话窗体
    /// </summary>
    public class JobLineageDialogWindow : CIRWindowBase
    {

        #region 用户界面控件定义
        private Monitor.UI.DialogWindow.JobLineage.JobLineageUserControl userControl = new Monitor.UI.DialogWindow.JobLineage.JobLineageUserControl(); //用户控件
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mJob"></param>
        public JobLineageDialogWindow(CData_Job mJob)
            : base(string.Format("{0}血缘分析窗口",mJob.Name))
        {
            this.Width = 960;
            this.Height = 560;
            this.Content = userControl;
            JobLineageViewModel viewModel = new JobLineageViewModel(mJob);
            // The view model is built and assigned as DataContext after the control is set as
            // Content, so its bindings resolve against this job's lineage.
            userControl.DataContext = viewModel;
            // Assigned after the base constructor has run, so this fixed text, without the job
            // name, is the Title the window keeps.
            this.Title = string.Format("作业血缘分析窗口");
        }


    }
}
