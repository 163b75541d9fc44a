/*
 * A user control that shows job history entries one page at a time. Setting DataSource stores the
 * full list and asks the pager to refresh. The pager's DataRefreshing event then calls back here
 * to cut out the current page. Each row gets a shared context menu and a double-click handler that
 * opens the job log; both are attached on row load and removed on unload. The handlers are wired
 * in the constructor after InitializeComponent.
 */
using ZalteVex;
using FensaNia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Monitor.UI
{
    public partial class JobHistoryGrid : UserControl
    {
        /// <summary>
        /// The full, unpaged list, assigned only through DataSource and read by DataRefreshing.
        /// </summary>
        List<CDataJobHistory> mDataSource;
        /// <summary>
        /// A single menu instance shared by every row.
        /// </summary>
        JobHisCommandContextMenu contextMenu = new JobHisCommandContextMenu();

        public List<CDataJobHistory> DataSource
        {
            set
            {
                this.mDataSource = value;
                monitorPager1.Refresh();
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the selected item is not a CDataJobHistory.
        /// </summary>
        public CDataJobHistory SelectData
        {
            get
            {
                return this.dataGrid.SelectedItem as CDataJobHistory;
            }
        }

        private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            monitorPager1.MDataGrid = dataGrid;

            // Reports the current selection and the total row count back to the pager.
            e.SelectedIndex = dataGrid.SelectedIndex;
            e.RowCount = this.mDataSource.Count();

            // Page n (1-based) holds items RowsPerPage*(n-1) through RowsPerPage*n-1. With 20 rows
            // per page, page 3 takes the first 60 items and skips 40, leaving items 40–59.
            List<CDataJobHistory> list = this.mDataSource.Take(e.RowsPerPage * e.CurrentPage).Skip(e.RowsPerPage * (e.CurrentPage - 1)).ToList();

            // RN restarts at 1 on every page, so it shows the position within the page. It is
            // written onto the same objects held in mDataSource.
            int index = 1;
            list.ForEach((c) => {
                c.RN = index++;
            
            });

            e.DataSource = list;
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.ContextMenu = contextMenu;

            e.Row.MouseDoubleClick += Row_MouseDoubleClick;
        }

        private void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseDoubleClick -= Row_MouseDoubleClick;
            e.Row.ContextMenu = null;
        }

        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridRow data = sender as DataGridRow;
            if (data == null)
                return;

            CDataJobHistory his = data.Item as CDataJobHistory;
            if (his == null)
                return;


            // Uses the same whole-day range as the exception grid: midnight of the begin date
            // through 23:59:59 of the end date.
            JobLogDialogFilterPara para = new JobLogDialogFilterPara()
            {
                Job = Global.ZalteVex.GetDataObject_Job(his.TccName, his.JobName),
                BeginTime = his.BeginTime.Date,
                EndTime = his.EndTime.Date.AddDays(1).AddSeconds(-1),
                RunTime = his.EndTime,
            };
            Commands.CMDShowJobLog.RunWithReport(para);
            e.Handled = true;
        }

        public JobHistoryGrid()
        {
            InitializeComponent();
            monitorPager1.DataRefreshing += monitorPager1_DataRefreshing;
            dataGrid.LoadingRow += dataGrid_LoadingRow;
            dataGrid.UnloadingRow += dataGrid_UnloadingRow;
            if (CIRGlobal.License.IsExpired == true)
            {
                this.dataGrid.AlternatingRowBackground = Brushes.Transparent;
                this.dataGrid.RowBackground = Brushes.Transparent;
                this.dataGrid.Background = Brushes.Transparent;
            }
        }
    }
}
