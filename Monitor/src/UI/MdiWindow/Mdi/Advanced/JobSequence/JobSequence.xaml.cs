/*
 * Queries the server for a job-sequence view and shows one JobSequenceItem in ItemPanel for each
 * returned entry. The query is built from a date, a minimum number of seconds and an optional
 * flow, and is sent through the shared request 1639. The constructor fills the flow combo box,
 * sets the date to the previous day and the minimum to 30, then runs the query at once; the button
 * runs it again. Each item's ItemBox reports its selection changes, and CurrentJob uses the last
 * list that changed to look up the selected job.
 */
using CIRComm;
using ZalteVex;
using ZalteVex.Advanced;
using CIRUI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using FensaNia;
using MessageBox = System.Windows.MessageBox;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.JobSequence
{
    /// <summary>
    /// JobSequence.xaml 的交互逻辑
    /// </summary>
    public partial class JobSequence : UserControl
    {
        public CData_Job CurrentJob
        {
            // Returns null when no list has reported a selection yet, or when the selected item is
            // not a ZalteVexSequenceJob, for example when the selection was cleared.
            get
            {
                //提取 Job
                if (CurrentViewBox == null)
                {
                    return null;
                }
                if (!(CurrentViewBox.SelectedItem is ZalteVexSequenceJob job))
                    return null;
                var cjob = Global.ZalteVex.GetDataObject_Job(job.Tccname, job.JobName);
                return cjob;
            }
        }
        /// <summary>
        /// Only ItemBox_SelectionChanged sets this.
        /// </summary>
        ListView CurrentViewBox { get; set; }
        public JobSequence()
        {
            InitializeComponent();


            //bind Combox
            flowComboBoxBind();


            //查询的日期设置为前一天
            dpDate.SelectedDate = DateTime.Now.AddDays(-1);
            // BindContext checks this value with the text box's own validation before it reads it.
            txtMinSecands.Text = "30";

            //构建本视图
            BindContext();
        }


        private void flowComboBoxBind()
        {
            var flows = Global.ZalteVex.GetAllCData_Flow().ToList();
            cboTcc.DataBindWithAll(flows, "FlowName");
        }

        private void BindContext()
        {
            int i = 0;
            // Returns before the panel is cleared, so an invalid minimum leaves the previous
            // result on screen.
            if (!txtMinSecands.IsValidInput)
            {
                CIRMessageBox.ShowInfo(txtMinSecands.ErrorMessage);
                return;
            }
            // If parsing fails, i stays 0 and "0" is sent as minsecs.
            int.TryParse(txtMinSecands.Text, out i);
            ItemPanel.Children.Clear();
            ///发送 1639
            CommInfo.mSendInfo1639.clear();

            if (dpDate.SelectedDate.HasValue)
            {
                // Formats the date as a four-digit year, then a two-digit month and a two-digit
                // day, with no separators.
                CommInfo.mSendInfo1639.cdate = dpDate.SelectedDate.Value.ToString("yyyyMMdd");
            }
            CommInfo.mSendInfo1639.minsecs = i.ToString();
            var flow = cboTcc.SelectedCIRItem as CData_Flow;
            // If the selected item is not a CData_Flow, an empty flow name is sent.
            if (flow != null) CommInfo.mSendInfo1639.tccname = flow.FlowName;
            else CommInfo.mSendInfo1639.tccname = "";
            CIRAdapters.MAdapter1639.Run();
            // The reply is read from CommInfo.mRecvInfo1639 right after Run returns.
            if (CommInfo.mRecvInfo1639.XYM == ERetCode.success)
            {
                //构建 处理 作业流
                foreach (var item in CommInfo.mRecvInfo1639.DataSequence.TccList)
                {
                    JobSequenceItem jsi = new JobSequenceItem();
                    ItemPanel.Children.Add(jsi);
                    jsi.DataContext = item;
                    //事件处理
                    jsi.ItemBox.SelectionChanged += ItemBox_SelectionChanged;
                }
            }
            else//显示
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1639.retmsg);
            }
        }

        private void ItemBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView lb = sender as ListView;
            if (lb == null) return;
            // The list that was touched last replaces any earlier one.
            CurrentViewBox = lb;
        }


        private void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            BindContext();
        }
    }
}
