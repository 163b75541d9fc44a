/*
 * Code-behind for a grid of job history entries. Each row gets a double-click handler when it
 * loads, and the handler is removed when the row unloads. A double-click opens the job log for
 * that row's entry.
 */
using ZalteVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Monitor.UI
{
    /// <summary>
    /// JobExceptionGrid.xaml 的交互逻辑
    /// </summary>
    public partial class JobExceptionGrid : UserControl
    {
        public JobExceptionGrid()
        {
            InitializeComponent();
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseDoubleClick += Row_MouseDoubleClick;
        }

        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridRow data = sender as DataGridRow;
            if (data == null)
                return;

            CDataJobHistory his = data.Item as CDataJobHistory;
            if (his == null)
                return;


            // The log filter covers whole days, from midnight of BeginTime's date to 23:59:59 of
            // EndTime's date. For example, a run from 10:15 to 01:30 the next day spans the first
            // day's 00:00:00 to the second day's 23:59:59.
            JobLogDialogFilterPara para = new JobLogDialogFilterPara()
            {
                Job = Global.ZalteVex.GetDataObject_Job(his.TccName, his.JobName),
                BeginTime = his.BeginTime.Date,
                EndTime = his.EndTime.Date.AddDays(1).AddSeconds(-1),
                RunTime = his.EndTime
            };
            Commands.CMDShowJobLog.RunWithReport(para);
            // Marks the event handled so the double-click goes no further.
            e.Handled = true;
        }

        private void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseDoubleClick -= Row_MouseDoubleClick;
        }
    }
}
