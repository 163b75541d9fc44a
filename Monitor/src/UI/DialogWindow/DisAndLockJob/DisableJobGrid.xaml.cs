/*
 * Shows a paged grid of CDataDisableAndLockJob rows with checkboxes, and records per-row outcomes
 * from 3230 replies. Callers replace the rows through DataSource, which refreshes monitorPager1.
 * The pager then raises DataRefreshing, and the handler gives it the slice of mDataSource for the
 * current page. SetStatus writes a reply's result into the matching row and, on success, marks the
 * cached job as enabled. The header checkbox and the cell checkboxes keep each other in step:
 * checking the header sets every generated cell, and cell changes recompute the header as checked,
 * unchecked or indeterminate.
 */
using ZalteVex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;

namespace Monitor.UI.DialogWindow.DisAndLockJob
{
    /// <summary>
    /// DisableJobGrid.xaml 的交互逻辑
    /// </summary>
    public partial class DisableJobGrid : UserControl
    {
        /// <summary>
        /// Backing store for every row across all pages; the pager only receives a per-page slice
        /// of it.
        /// </summary>
        ObservableCollection<CDataDisableAndLockJob> mDataSource = new ObservableCollection<CDataDisableAndLockJob>();
        /// <summary>
        /// The getter returns a new List holding the same row objects, so adding to or removing
        /// from it leaves the grid unchanged. The setter needs a non-null list and refreshes the
        /// pager so the new rows appear.
        /// </summary>
        public List<CDataDisableAndLockJob> DataSource
        {
            get
            {
                List<CDataDisableAndLockJob> list = new List<CDataDisableAndLockJob>();
                foreach (var data in mDataSource)
                {
                    list.Add(data);
                }
                return list;
            }
            set
            {
                mDataSource.Clear();
                value.ForEach(c => mDataSource.Add(c));
                monitorPager1.Refresh();
            }
        }
       /// <summary>
       /// Finds the first row whose TccName and JobName both equal the reply's, writes a success or
       /// failure status into it, and returns. Retcode 0 counts as success, and the failure text
       /// includes Retmsg. A reply with no matching row changes nothing.
       /// </summary>
       public void SetStatus(CIRComm.RecvInfo3230.Result ret)
        {
            foreach (var data in mDataSource)
            {
                if (ret.Tccname.Equals(data.TccName) && ret.Jobname.Equals(data.JobName))
                {
                    if (ret.Retcode == 0)
                    {
                        data.Status = "取消成功";
                        // On success the job object held by Global.ZalteVex is updated too, when
                        // it exists, so its IsEnable matches the status shown.
                        CData_Job job = Global.ZalteVex.GetDataObject_Job(data.TccName, data.JobName);
                        if (job != null)
                        {

                            job.IsEnable = ZalteVex.EJobEnable.Enabled;
                        }
                    }
                    else
                    {
                        data.Status = string.Format("取消失败：{0}", ret.Retmsg);
                    }
                   
                    return;
                }
            }
           
        }
        public DisableJobGrid()
        {
            InitializeComponent();
            monitorPager1.DataRefreshing += monitorPager1_DataRefreshing;
            dataGrid.LoadingRow += dataGrid_LoadingRow;
            dataGrid.UnloadingRow += dataGrid_UnloadingRow;
            // With an expired license, the grid background and both row backgrounds, alternating
            // rows included, are made transparent.
            if (FensaNia.CIRGlobal.License.IsExpired)
            {
                dataGrid.AlternatingRowBackground = Brushes.Transparent;
                dataGrid.RowBackground = Brushes.Transparent;
                dataGrid.Background = Brushes.Transparent;
            }
        }

        /**
         * MonitorPager dataRefreshEvent绑定函数
         * eventArgs : DataRefreshEventHandler
         */
        private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            monitorPager1.MDataGrid = dataGrid;
            e.SelectedIndex = dataGrid.SelectedIndex;
            e.RowCount = mDataSource.Count();
            // Pages are 1-based. With RowsPerPage 20 and CurrentPage 3, Take(60) then Skip(40)
            // yields rows 41 to 60. A partial last page yields fewer rows, and a page past the end
            // yields none.
            var dataSouce = mDataSource.Take(e.RowsPerPage * e.CurrentPage).Skip(e.RowsPerPage * (e.CurrentPage - 1))
                                        .ToList();
            // RN is renumbered from 1 on every page and written onto the shared row objects, so it
            // shows the position within the page, not within the whole list.
            int index = 1;
            dataSouce.ForEach(c => c.RN = index++);
            e.DataSource = dataSouce;
        }
        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Each loaded row gets the double-click handler. UnloadingRow detaches it, so a row
            // container that is loaded again does not end up holding it twice.
            e.Row.MouseDoubleClick += new MouseButtonEventHandler(Row_MouseDoubleClick);

        }

        private void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {

            // A new delegate for the same method on the same instance compares equal, so this
            // removes the one added in dataGrid_LoadingRow.
            e.Row.MouseDoubleClick -= new MouseButtonEventHandler(Row_MouseDoubleClick);
            e.Row.ContextMenu = null;
        }


        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Sets every chkDisable checkbox in the first column, which must be a
        /// DataGridTemplateColumn. Rows that have no generated cell content give null and are
        /// skipped.
        /// </summary>
        private void CheckHeaderCheckBox(Boolean isChecked)
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                FrameworkElement element = this.dataGrid.Columns[0].GetCellContent(dataGrid.Items[i]);
                if (element == null) continue;
                var check = (dataGrid.Columns[0] as DataGridTemplateColumn).CellTemplate.FindName("chkDisable", element) as CheckBox;
                if (check != null)
                {
                    check.IsChecked = isChecked;
                }
            }
        }
        //单元格checkbox联动全选checkbox
        private void CheckCellCheckBox()
        {
            // The header becomes false when no cell is checked and true when the count equals all
            // items. Otherwise it becomes null, which is indeterminate: for example, 3 of 10
            // checked gives null.
            int selectedCount = 0;
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                FrameworkElement element = this.dataGrid.Columns[0].GetCellContent(dataGrid.Items[i]);
                if (element == null) continue;
                var check = (dataGrid.Columns[0] as DataGridTemplateColumn).CellTemplate.FindName("chkDisable", element) as CheckBox;
                if (check != null && check.IsChecked == true)
                {
                    selectedCount++;
                }
            }
            if (selectedCount == 0)
            {
                selectAllDisable.IsChecked = false;
            }
            else if (selectedCount == dataGrid.Items.Count)
            {
                selectAllDisable.IsChecked = true;
            }
            else
            {
                selectAllDisable.IsChecked = null; ;
            }
        }

        private void selectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckHeaderCheckBox(false);
        }

        /// <summary>
        /// The header handlers push their state down to the cells, while the cell handlers below
        /// pull the state back up into the header.
        /// </summary>
        private void selectAll_Checked(object sender, RoutedEventArgs e)
        {
            CheckHeaderCheckBox(true);
        }

        private void chkCell_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }

        private void chkCell_Checked(object sender, RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }

    }
}
