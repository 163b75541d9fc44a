/*
 * Asks the user for a new job priority, starting from the job's current value in a plain view
 * model set as DataContext. The confirm button first asks for confirmation, then checks the 1 to
 * 100 range, and closes with DialogResult true. Callers read Priority afterwards, and the job
 * itself is not changed here.
 */
using System.Windows.Controls;
using System.Windows;
using CIRUI;
using FensaNia;
using ZalteVex;

namespace Monitor.UI
{
    /// <summary>
    /// 作业优先级修改窗口
    /// </summary>
    public class JobPriorityDialogWindow : CIRWindowBase
    {
        UserControlJobPriority control = new UserControlJobPriority();

        JobPriorityDialogWindowVM vm = new JobPriorityDialogWindowVM();

        private CData_Job mJob;

        public int Priority
        {
            get
            {
                // Returns whatever the view model holds, whether or not the dialog was confirmed.
                return vm.Priority;
            }
        }

        public JobPriorityDialogWindow(CData_Job job)
            : base("修改作业优先级")
        {
            mJob = job;
            this.Height = 150;
            this.Width = 320;
            this.Content = control;
            
            this.DataContext = vm;
           
            vm.Priority = mJob.Priority.value;

            control.btnConfirm.Click += new RoutedEventHandler(BtnConfirm_Click);
        }
        
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (CIRMessageBox.ShowConfirm(string.Format("确定要修改作业 {0} 的优先级吗?", mJob.Name)) == MessageBoxResult.No)
            {
                return;
            }
            // The range check comes after the confirmation. A value such as 0 or 101 shows an
            // alert and keeps the window open for correction.
            if(vm.Priority < 1 || vm.Priority > 100)
            {
                CIRMessageBox.ShowAlert("优先级值必须在1~100之间");
                return;
            }
            DialogResult = true;
            this.Close();
        }
    }

    public class JobPriorityDialogWindowVM
    {
        public int Priority { get; set; }

    }
}
