/*
 * Shows a page of jobs in a data grid that a pager drives. Assigning JobListSource stores the full
 * list and calls the pager's Refresh. The DataRefreshing handler then cuts out the current page.
 * Each row gets a job context menu and a double-click handler when it loads, and both are removed
 * again when it unloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ZalteVex;
using FensaNia;
namespace Monitor.UI
{
    /// <summary>
    /// JobMoniPage.xaml 的交互逻辑
    /// </summary>
    public partial class JobMoniPage : UserControl
    {
        public List<CData_Job> mJobListSource;
        public List<CData_Job> JobListSource
        {
            set
            {
                mJobListSource = value;
                monitorPager1.Refresh();
            }
        }

        public CData_Job SelectData
        {
            get 
            {
                return dataGrid.SelectedItem as CData_Job;
            }
        }

        public JobMoniPage()
        {
            InitializeComponent();
            monitorPager1.DataRefreshing += new DataRefreshEventHandler(monitorPager1_DataRefreshing);
            dataGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_LoadingRow);
            dataGrid.UnloadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_UnloadingRow);
            if (CIRGlobal.License.IsExpired)
            {
                dataGrid.AlternatingRowBackground = Brushes.Transparent;
                dataGrid.RowBackground = Brushes.Transparent;
                dataGrid.Background = Brushes.Transparent;
            }
        }

        void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            monitorPager1.MDataGrid = this.dataGrid;
            e.SelectedIndex = dataGrid.SelectedIndex;
            // This handler needs JobListSource to have been assigned first.
            e.RowCount = mJobListSource.Count();
            // Take then Skip yields one page: with 20 rows per page on page 3, Take(60).Skip(40)
            // gives jobs 41 to 60; a short last page just returns fewer.
            List<CData_Job> datasource = mJobListSource.Take(e.RowsPerPage * e.CurrentPage).Skip(e.RowsPerPage * (e.CurrentPage - 1)).ToList();
            // RN restarts at 1 on every page and is written onto the shared job objects, so the
            // first row of page 3 also gets 1.
            int rn = 1;
            datasource.ForEach(c => {

                c.RN = rn++;
            });
            e.DataSource = datasource;
        }




        void dataGrid_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            CData_Job data = e.Row.Item as CData_Job;
            if (data != null)
            {
                e.Row.ContextMenu = new JobCommandContextMenu(data);
            }
            e.Row.MouseDoubleClick += new MouseButtonEventHandler(Row_MouseDoubleClick);
        }
        void dataGrid_UnloadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // A new delegate for the same method removes the earlier one, so a row loaded again
            // does not collect a second handler.
            e.Row.MouseDoubleClick -= new MouseButtonEventHandler(Row_MouseDoubleClick);
            e.Row.ContextMenu = null;
        }

        void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Acts on the grid's selected item rather than the clicked row, and marks the event
            // handled so it goes no further.
            Commands.CMDShowJobAttribute.RunWithReport(dataGrid.SelectedItem as CData_Job);
            e.Handled = true;
        }
    }
}
