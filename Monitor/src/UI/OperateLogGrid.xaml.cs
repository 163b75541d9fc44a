/*
 * Shows operation log entries in a data grid one page at a time. Assigning DataSource stores the
 * container and refreshes the pager. The pager's DataRefreshing handler cuts the current page out
 * of the list and numbers it. Rows get a double-click handler while loaded and lose it on unload,
 * and an expired license makes the grid's backgrounds transparent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ZalteVex;
using FensaNia;

namespace Monitor.UI
{
    public partial class OperateLogGrid : UserControl
    {
        CDataOperateLogContainer mDataSource;

        public CDataOperateLogContainer DataSource
        {
            set
            {
                mDataSource = value;
                monitorPager1.Refresh();
            }
        }

        public CDataOperateLog SelectData
        {
            get { return dataGrid.SelectedItem as CDataOperateLog; }
        }

        private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            // The pager is given the grid on every refresh, before it receives the page slice.
            monitorPager1.MDataGrid = dataGrid;

            e.SelectedIndex = this.dataGrid.SelectedIndex;
            e.RowCount = mDataSource.List.Count();

            // Page p of size n keeps items n*(p-1)+1 to n*p. For example, 50 per page on page 2
            // gives items 51 to 100, and a page past the end yields an empty list.
            List<CDataOperateLog> m = mDataSource.List.Take(e.RowsPerPage * e.CurrentPage).Skip(e.RowsPerPage * (e.CurrentPage - 1)).ToList<CDataOperateLog>();
            int i = 1;
            m.ForEach(c =>
            {
                c.RN = i++;
            });
            e.DataSource = m;
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseDoubleClick += new MouseButtonEventHandler(Row_MouseDoubleClick);
        }

        private void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // A row can be loaded again later, so removing the handler here keeps it from being
            // attached twice; a new delegate to the same method matches the one added.
            e.Row.MouseDoubleClick -= new MouseButtonEventHandler(Row_MouseDoubleClick);
            e.Row.ContextMenu = null;
        }

        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            
        }

        public OperateLogGrid()
        {
            this.InitializeComponent();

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
    }
}
