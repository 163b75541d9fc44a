/*
 * Shows one job's control settings as read-only text: the constructor copies each field of the job
 * into its text box, turning flags into yes/no labels. Three buttons open the Lean, Ostr and
 * Period editors in read-only mode for the same job, each as a modal dialog owned by the window
 * that hosts this control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using ZalteVex;
using CIRUI;
using FensaNia;


namespace Monitor.UI
{
    /// <summary>
    /// Interaction logic for UserControlControlMethod.xaml
    /// </summary>
    public partial class UserControlControlMethod : UserControl
    {
        private CData_Job job;

        public UserControlControlMethod(CData_Job mCDataJob)
        {
            InitializeComponent();
            job = mCDataJob;
            txtCondition.Text = job.Condition.value;
            txtDateType.Text = job.DateType.value;
            txtErrorV.Text = job.ErrorV.value;
            txtFailedV.Text = job.FailedV.value;
            txtIGNCondition.Text = job.IgnoreErr.value;
            txtIgr.Text = job.WarnningV.value;
            txtLean.Text = job.Lean;
            txtMaxNum.Text = job.MaxNum.value.ToString();
            txtOstr.Text = job.Ostr;
            txtPeriod.Text = job.Period.value;
            txtSuccessV.Text = job.SuccessV.value;
            txtVirsource.Text = job.VirResource.value.ToString();
            txtErrDelay.Text = job.ErrDelay.value.ToString();
            txtIsPeriodEnb.Text = job.IsPeriodEnb? "是":"否";
            // A CycleCount of 0 shows a fixed label instead of the number; any other count is
            // shown as is.
            txtCycleCount.Text = job.CycleCount == 0 ? "无限循环": job.CycleCount.ToString();
            txtCycleInterval.Text = job.CycleInterval.ToString();
            txtCycleBreak.Text = job.CycleBreak;
            txtIsEnable.Text = job.IsEnable.GetDescription();
            txtIsLock.Text = job.IsPause? "是":"否";
            txtPriority.Text = job.Priority.value.ToString();
            // An AutoRun of "Y" is shown as "是", the same as IsSplit, where "Y" shows "是".
            txtIsAutoRun.Text = job.AutoRun == "Y" ? "是" : "否";
            txtTimeout.Text = job.Timeout.ToString();
            txtIsSplit.Text = job.IsSplit == "Y" ? "是" : "否";
            txtSplitCount.Text = job.SplitCount;
        }

        /// <summary>
        /// The job and its Lean string are wrapped in a LeanValueTran and passed with
        /// Global.ZalteVex to the editor; ShowDialog blocks until it closes.
        /// </summary>
        private void btnLean_Click(object sender, EventArgs e)
        {
          
            LeanValueTran tran = new LeanValueTran();
            tran.Job = job;
            tran.LeanInfo = job.Lean;

            LeanEdit w = new LeanEdit(Global.ZalteVex,tran);
            w.IsReadOnly = true;
            // GetWindow finds the window hosting this control, and setting it as Owner keeps the
            // dialog above that window.
            w.Owner = System.Windows.Window.GetWindow(this);
            w.ShowDialog();
             
        }

        private void btnOstr_Click(object sender, EventArgs e)
        {
            OstrValueTran tran = new OstrValueTran();
            tran.Job = job;
            tran.OstrInfo = job.Ostr;

            OstrEdit w = new OstrEdit(Global.ZalteVex, tran);
            w.IsReadOnly = true;
            w.Owner = System.Windows.Window.GetWindow(this);
            w.ShowDialog();
        }

        private void btnPeriod_Click(object sender, RoutedEventArgs e)
        {
            PeriodValueTran tran = new PeriodValueTran();
            tran.Job = job;
            // A null Period value is passed as an empty string; Lean and Ostr are passed without
            // this check.
            tran.PeriodInfo = job.Period.value != null ? job.Period.value : String.Empty;
            
            FormPeriodEdit w = new FormPeriodEdit(tran);
               w.IsReadOnly = true;
            w.Owner = System.Windows.Window.GetWindow(this);
            w.ShowDialog();
            
        }

    }
}
