/*
 * Shows a job's settings in a read-only WPF control. The constructor copies the job's values into
 * text boxes once, so later changes to the job are not shown. Each of the three button handlers
 * wraps the job and one of its values in a transfer object and opens a modal, read-only dialog
 * owned by the hosting window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRUI;
using FensaNia;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlControlMethodForTimer.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlControlMethodForTimer : UserControl
    {
        /// <summary>
        /// The job shown by this control; it is set once in the constructor and handed to every
        /// dialog.
        /// </summary>
        private CData_Job job;

        public UserControlControlMethodForTimer(CData_Job mCDataJob)
        {
            InitializeComponent();

            this.job = mCDataJob;

            this.txtCondition.Text = job.Condition.value;
            this.txtErrorV.Text = job.ErrorV.value;

            this.txtFailedV.Text = job.FailedV.value;

            this.txtIGNCondition.Text = job.IgnoreErr.value;
            this.txtIgr.Text = job.WarnningV.value;
            this.txtMaxNum.Text = job.MaxNum.value.ToString();
            this.txtOstr.Text = job.Ostr;

            this.txtSuccessV.Text = job.SuccessV.value;
            this.txtVirsource.Text = job.VirResource.value.ToString();

            this.txtErrDelay.Text = job.ErrDelay.value.ToString();
            this.txtIsEnable.Text = job.IsEnable.GetDescription();
            this.txtPriority.Text = job.Priority.value.ToString();
            // Timeout is converted directly, while most neighbouring values are read through their
            // value member.
            this.txtTimeout.Text = job.Timeout.ToString();
            // Only "Y" shows 是; any other value, null included, shows 否.
            this.txtIsSplit.Text = job.IsSplit == "Y" ? "是" : "否";
            this.txtSplitCount.Text = job.SplitCount;

            this.txtTimingPlan.Text = job.TimingPlan.value;

        }

        /// <summary>
        /// 日历
        /// </summary>
        private void btnTimingPlan_Click(object sender, EventArgs e)
        {
            // A null timing plan is passed as an empty string, so the dialog never receives null.
            TimingPlanValueTran mTiming = new TimingPlanValueTran()
            {
                Job = this.job,
                TimingPlanValue = job.TimingPlan.value == null ? string.Empty : job.TimingPlan.value
            };

            FormTimingPlan frmPlan = new FormTimingPlan(mTiming);
            frmPlan.IsReadOnly = true;
            // Setting the owner keeps the dialog above the hosting window; ShowDialog blocks until
            // it closes.
            frmPlan.Owner = Window.GetWindow(this);
            bool? isSub = frmPlan.ShowDialog();
        }
        /// <summary>
        /// 滑窗
        /// </summary>
        private void btnLean_Click(object sender, EventArgs e)
        {
            LeanValueTran mLter = new LeanValueTran();
            mLter.Job = this.job;
            mLter.LeanInfo = job.Lean;

            LeanEdit mLe = new LeanEdit(Global.ZalteVex, mLter);
            // Read-only mode makes this a view of the job's sliding-window settings.
            mLe.IsReadOnly = true;
            mLe.Owner = Window.GetWindow(this);
            mLe.ShowDialog();
        }
        /// <summary>
        /// 补采
        /// </summary>
        private void btnOstr_Click(object sender, EventArgs e)
        {
            OstrValueTran mOter = new OstrValueTran();
            mOter.Job = this.job;
            // Ostr is passed as stored, while the constructor also puts it in txtOstr.
            mOter.OstrInfo = job.Ostr;

            OstrEdit mOE = new OstrEdit(Global.ZalteVex, mOter);
            mOE.IsReadOnly = true;
            mOE.Owner = Window.GetWindow(this);
            mOE.ShowDialog();
        }
    }
}
