/*
 * Shows a job's run logs in a read-only text editor and lets the user jump to one run. The
 * constructor puts a filter bar above a WinForms editor hosted in WPF, wires the submit button and
 * the filter model, seeds the date range and runs one query at once. DoSubmit writes the job and
 * dates into the shared CommInfo.mSendInfo1502 request, runs CIRAdapters.MAdapter1502 and reads
 * CommInfo.mRecvInfo1502 into both the editor text and fitlerModel.Logs. Choosing a run in the
 * model searches the text for that run's TimePoint and selects the match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Monitor.UI.DialogWindow.JobLog;
using ZalteVex;
using ICSharpCode.TextEditor;
using CIRComm;
using CIRUI;
using FensaNia;
using ICSharpCode.TextEditor.Document;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms.Integration;

namespace Monitor.UI
{
    public class JobLogDialogWindow : CIRWindowBase
    {
        private TextEditorControl mEditor;
        private JobLogDialogFilterModel fitlerModel = new JobLogDialogFilterModel();
        private CData_Job mJob;
        private TextEditorSearcher mTextEditorSearcher;
        private JobLogFilter mJobLogFilter = new JobLogFilter();


        /// <summary>
        /// InitDocumentPanel must run before DoSubmit, which clears and fills mEditor and whose
        /// selection relies on mTextEditorSearcher, both created there. RunTime reaches the model
        /// only after the first query has filled Logs.
        /// </summary>
        public JobLogDialogWindow(CData_Job job, JobLogDialogFilterPara para)
            : base(string.Format("作业日志窗口-{0}", job.Name))
        {
            mJob = job;

            this.ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;

            InitDocumentPanel();
            mJobLogFilter.btnSubmit.Click += new RoutedEventHandler(btnSubmit_Click);
            mJobLogFilter.SelectedJob = mJob;
            fitlerModel.PropertyChanged += FitlerModel_PropertyChanged;

            mJobLogFilter.mStartTime.SelectedDate = para.BeginTime;
            mJobLogFilter.mEndTime.SelectedDate = para.EndTime;

            DoSubmit();

            if (para.RunTime.HasValue)
            {
                fitlerModel.SetCurrentItem(para.RunTime.Value);
            }
        }

        /// <summary>
        /// Runs on any property change the model raises, not only a change of selection. The search
        /// starts at offset 0, so it selects the first place in the whole text where the TimePoint
        /// string occurs; with no match the selection stays as it was.
        /// </summary>
        void FitlerModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (fitlerModel.SelectedItem == null)
                return;

            int startIndex = 0;

            mTextEditorSearcher.LookFor = fitlerModel.SelectedItem.TimePoint;
            bool w = false;
            var res = this.mTextEditorSearcher.FindNext(startIndex, false, out w);
            if (res != null)
                SelectResult(res, this.mEditor);
        }


        /// <summary>
        /// Turns the match's character offsets into line and column positions, selects from the
        /// match start to its end, and puts the caret just after the match.
        /// </summary>
        private void SelectResult(TextRange range, TextEditorControl editor)
        {

            TextLocation p1 = editor.Document.OffsetToPosition(range.Offset);
            TextLocation p2 = editor.Document.OffsetToPosition(range.Offset + range.Length);
            editor.ActiveTextAreaControl.SelectionManager.SetSelection(p1, p2);
            editor.ActiveTextAreaControl.Caret.Position = editor.Document.OffsetToPosition(range.Offset + range.Length);
        }


        void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            DoSubmit();
        }

        /// <summary>
        /// Shared by the constructor and the submit button. The job is read back from the filter,
        /// so a job picked there replaces the one the window opened with. Nothing is sent with no
        /// job chosen or a start date after the end date; an empty date simply leaves that bound
        /// unset after clear().
        /// </summary>
        private void DoSubmit()
        {
            mJob = mJobLogFilter.SelectedJob;
            if (mJob == null)
            {
                CIRMessageBox.ShowInfo("未选定作业！");
                return;
            }

            if (mJobLogFilter.mStartTime.SelectedDate.HasValue && mJobLogFilter.mEndTime.SelectedDate.HasValue
                && mJobLogFilter.mStartTime.SelectedDate.Value > mJobLogFilter.mEndTime.SelectedDate.Value)
            {
                CIRMessageBox.ShowInfo("请选择正确的日期范围！");
                return;
            }

            // Title and editor are reset before the request, so a failed reply leaves the window
            // with the unselected title, empty text and no runs.
            this.Title = "未选定";
            this.mEditor.Text = String.Empty;
            this.mEditor.Refresh();
            fitlerModel.Logs.Clear();
            CommInfo.mSendInfo1502.clear();
            // The flow name comes from the job's fourth ancestor; dates go out as yyyyMMdd strings
            // with no time part.
            CommInfo.mSendInfo1502.tccname = mJob.Parent.Parent.Parent.Parent.FlowName;
            if (mJobLogFilter.mStartTime.SelectedDate.HasValue == true)
                CommInfo.mSendInfo1502.begintime = mJobLogFilter.mStartTime.SelectedDate.Value.ToString("yyyyMMdd");
            if (mJobLogFilter.mEndTime.SelectedDate.HasValue == true)
                CommInfo.mSendInfo1502.endtime = mJobLogFilter.mEndTime.SelectedDate.Value.ToString("yyyyMMdd");
            CommInfo.mSendInfo1502.jobname = mJob.Name;
            CIRAdapters.MAdapter1502.Run();


            if (CommInfo.mRecvInfo1502.XYM == ERetCode.success)
            {

                this.Title = mJob.Name;

                StringBuilder sb = new StringBuilder();

                // A log whose EndTime is DateTime.MinValue is written at the top of the text but
                // never added to Logs, so it cannot be chosen; only the first such log is shown
                // and the loop skips all of them. AppendLine("\r\n") writes that pair plus a line
                // ending, leaving a blank line between entries.
                CDataJobLog c1 = CommInfo.mRecvInfo1502.container.List.Find(c => c.EndTime == DateTime.MinValue);

                if (c1 != null)
                {
                    sb.Append(c1.LogText);
                    sb.AppendLine("\r\n");
                }

                foreach (CDataJobLog c in CommInfo.mRecvInfo1502.container.List)
                {
                    if (c.EndTime != DateTime.MinValue)
                    {
                        fitlerModel.Logs.Add(c);
                        sb.Append(c.LogText);
                        sb.AppendLine("\r\n");
                    }
                }

                mEditor.Text = sb.ToString();
                mEditor.Refresh();
            }

            // DataContext is set even after a failed request; selecting Logs[0] fires the search,
            // so the first listed run is highlighted after each query.
            mJobLogFilter.DataContext = fitlerModel;

            if (fitlerModel.Logs.Count > 0)
            {
                fitlerModel.SelectedItem = fitlerModel.Logs[0];
            }
        }
  

        private void InitEditor()
        {
            this.mEditor = new TextEditorControl();
            this.mEditor.Dock = System.Windows.Forms.DockStyle.Fill;

            // The read-only editor fills its host; this line flips the control's current
            // LineViewerStyle between None and FullRow.
            this.mEditor.LineViewerStyle = (this.mEditor.LineViewerStyle == ICSharpCode.TextEditor.Document.LineViewerStyle.None) ? ICSharpCode.TextEditor.Document.LineViewerStyle.FullRow : ICSharpCode.TextEditor.Document.LineViewerStyle.None;
            this.mEditor.Document.FoldingManager.FoldingStrategy = new CIRUI.XmlFoldingStrategy();
            this.mEditor.AutoScroll = true;
            this.mEditor.IsReadOnly = true;
            this.mEditor.Font = new System.Drawing.Font("宋体", 10f);
        }

        private void InitDocumentPanel()
        {
            Grid g = new Grid();
            this.Content = g;
            g.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            g.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            g.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(64) });
            g.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            mJobLogFilter.SetValue(Grid.RowProperty, 0);
            g.Children.Add(mJobLogFilter);
            WindowsFormsHost mWfh = new WindowsFormsHost();
            mWfh.SetValue(Grid.RowProperty, 1);
            g.Children.Add(mWfh);

            InitEditor();
            mWfh.Child = this.mEditor;

            // The searcher reads this editor's Document, so it can be created only after
            // InitEditor has made mEditor.
            this.mTextEditorSearcher = new TextEditorSearcher() { MatchCase = false };
            this.mTextEditorSearcher.Document = this.mEditor.Document;
            this.BorderThickness = new Thickness(0);
        }
    }

    public class JobLogDialogFilterPara
    {
        public CData_Job Job { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime? RunTime { get; set; }

        /// <summary>
        /// Defaults to midnight two days ago through midnight today: opened on a Thursday
        /// afternoon, BeginTime is Tuesday 00:00 and EndTime Thursday 00:00. RunTime stays null, so
        /// no run is preselected.
        /// </summary>
        public JobLogDialogFilterPara()
        {
            DateTime today = DateTime.Now;
            today = today.Date;
            this.BeginTime = today.AddDays(-2);
            today = DateTime.Now;
            this.EndTime = today.Date;
        }

    }
}
