/*
 * Lets the user pick a flow, then a job within that flow, plus a date range and a time point, to
 * filter a job log. The flow combo is bound once, at construction, to every flow. Changing the
 * flow empties the job list, and typing in the job combo searches jobs of the current flow by
 * name. Closing the job drop-down looks up the typed name in the current flow and stores the match
 * as the selected job. The SelectedJob property exposes that job and can also preset both combos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;

namespace Monitor.UI.DialogWindow.JobLog
{
    /// <summary>
    /// JobLogFilter.xaml 的交互逻辑
    /// </summary>
    public partial class JobLogFilter : UserControl
    {
        /// <summary>
        /// Job chosen through the drop-down or set from outside; it keeps its previous value when
        /// the typed name matches no job.
        /// </summary>
        private CData_Job mSelectedJob;

        public CData_Job SelectedJob
        {
            // Reading the property also writes the job's name back into the job combo, so any text
            // typed after the last match is replaced.
            get
            {
                if (mSelectedJob != null)
                {
                    this.cboJobName.Text = mSelectedJob.Name;
                }
                return mSelectedJob;
            }
            set
            {
                this.mSelectedJob = value;
                if (mSelectedJob != null)
                {
                    this.cboTccName.SelectedCIRText = mSelectedJob.FlowName;
                    this.cboJobName.Text = mSelectedJob.Name;
                }

            }
        }

        private void flowComboBoxBind()
        {
            var flows = Global.ZalteVex.GetAllCData_Flow().ToList();
            this.cboTccName.DataBindWithAll<CData_Flow>(flows, "FlowName");
        }

        void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            string txtName = this.cboJobName.Text;
            // A match needs both the current flow and the exact typed name, with case counted; the
            // first match wins.
            var data = Global.ZalteVex.GetAllCData_Job().Where(c => c.FlowName ==  cboTccName.CurrentItem && c.Name == this.cboJobName.Text).FirstOrDefault();
            if (data != null)
            {
                mSelectedJob = data;
            }
            
        }

        private void cboTccName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The old jobs belong to the previous flow, so the list is emptied before new searches
            // fill it.
            this.cboJobName.Items.Clear();
            this.cboJobName.ItemsSource = null;
        }
        /// <summary>
        /// 查询控件的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void CIRComboBox_PatternChanged(object sender, CIRToolBarComboBox.AutoCompleteArgs args)
        {

            // An empty pattern cancels binding instead of listing every job.
            if (string.IsNullOrEmpty(args.Pattern))
            {
                args.CancelBinding = true;
                return;
            }
            args.DataSource = GetSearchResult(args.Pattern);
        }

        private List<CData_Job> GetSearchResult(string Pattern)
        {
            // Case-insensitive substring match on the name, so pattern "Load" finds "preload_a";
            // jobs of type "serial" or "parallel" are left out.
            return Global.ZalteVex.GetAllCData_Job().Where(c => c.FlowName == cboTccName.CurrentItem && c.TypeName != "serial" && c.TypeName != "parallel" && c.Name.ToLower().Contains(Pattern.ToLower())).ToList();
        }

        public JobLogFilter()
        {
            InitializeComponent();
            // The default range runs from midnight two days ago to midnight today.
            mStartTime.SelectedDate = DateTime.Now.Date.AddDays(-2);
            mEndTime.SelectedDate = DateTime.Now.Date;

            this.flowComboBoxBind();
            this.cboJobName.Width = 200;

            this.cboJobName.DropDownClosed += new EventHandler(comboBox_DropDownClosed);
            this.cboJobName.PatternChanged += new CIRToolBarComboBox.AutoCompleteHandler(CIRComboBox_PatternChanged);
        }

        private void btnPrev_Click_1(object sender, EventArgs e)
        {
            // Stepping stops at the first and last time point instead of wrapping around.
            if (this.cboTimePoint.SelectedIndex > 0)
            {
                this.cboTimePoint.SelectedIndex--;
            }
        }

        private void btnNext_Click_1(object sender, EventArgs e)
        {
            if (this.cboTimePoint.SelectedIndex < this.cboTimePoint.Items.Count - 1)
            {
                this.cboTimePoint.SelectedIndex++;
            }
        }

    }
}
