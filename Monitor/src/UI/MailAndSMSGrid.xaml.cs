/*
 * Shows a mail and SMS list in a data grid one page at a time. Setting DataSource stores the
 * container and asks the pager to refresh, which raises DataRefreshing. That handler slices the
 * current page from the container's list and numbers its rows. Each grid row has the double-click
 * handler while it is loaded and loses it on unload.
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
    public partial class MailAndSMSGrid : UserControl
    {
        CDataMailAndSMSContainer mDataSource;

        public CDataMailAndSMSContainer DataSource
        {
            set
            {
                // Store the container before calling Refresh, because the refresh handler reads
                // mDataSource.
                mDataSource = value;
                monitorPager1.Refresh();
            }
        }

        public CDataMailAndSMS SelectData
        {
            get { return dataGrid.SelectedItem as CDataMailAndSMS; }
        }

        private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            monitorPager1.MDataGrid = dataGrid;

            e.SelectedIndex = this.dataGrid.SelectedIndex;
            e.RowCount = mDataSource.List.Count();

            // CurrentPage counts from 1. With 20 rows per page on page 3, Take keeps the first 60
            // items and Skip drops 40, leaving items 41 to 60; a short last page just yields
            // fewer.
            List<CDataMailAndSMS> m = mDataSource.List.Take(e.RowsPerPage * e.CurrentPage).Skip(e.RowsPerPage * (e.CurrentPage - 1)).ToList<CDataMailAndSMS>();
            int i = 1;
            m.ForEach(c =>
            {
                // RN restarts at 1 on every page and is written onto the listed objects
                // themselves.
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
            e.Row.MouseDoubleClick -= new MouseButtonEventHandler(Row_MouseDoubleClick);
            e.Row.ContextMenu = null;
        }

        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the double-click from bubbling further.
            Commands.CMDShowJobAttribute.RunWithReport();
            e.Handled = true;
        }

        public MailAndSMSGrid()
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
