/*
 * Shows a paged, checkable grid of disable-and-lock job records and records the results of cancel
 * requests. Callers replace the whole list through DataSource, which fills a private observable
 * collection and refreshes the pager. The pager's DataRefreshing handler then cuts the current
 * page from that collection. A header check box and the per-row check boxes keep each other in
 * step: the header sets every row that has content, and each row change recomputes the header's
 * three-state value.
 */
using ZalteVex;
using FensaNia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace Monitor.UI.DialogWindow.DisAndLockJob
{
    /// <summary>
    /// Interaction logic for LockJobGrid.xaml
    /// </summary>
    public partial class LockJobGrid : UserControl
    {
        /// <summary>
        /// Holds every row; the grid only receives page-sized slices of it from the pager handler.
        /// </summary>
        private ObservableCollection<CDataDisableAndLockJob> mDataSource = new ObservableCollection<CDataDisableAndLockJob>();

        #region 构造函数
        public LockJobGrid()
        {
            InitializeComponent();

            monitorPager1.DataRefreshing += new DataRefreshEventHandler(monitorPager1_DataRefreshing);
            this.dataGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_LoadingRow);
            this.dataGrid.UnloadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_UnloadingRow);

            if (CIRGlobal.License.IsExpired)
            {
                this.dataGrid.AlternatingRowBackground = System.Windows.Media.Brushes.Transparent;
                this.dataGrid.RowBackground = System.Windows.Media.Brushes.Transparent;
                this.dataGrid.Background = System.Windows.Media.Brushes.Transparent;
            }
        }

        public List<CDataDisableAndLockJob> DataSource
        {
            get
            {
                // Returns a new list holding the same job objects, so callers can reorder it
                // without touching the grid, but status edits show in both.
                List<CDataDisableAndLockJob> tList = new List<CDataDisableAndLockJob>();
                foreach (CDataDisableAndLockJob job in mDataSource)
                {
                    tList.Add(job);
                }
                return tList;
            }
            set
            {
                // Replaces all rows. Value must not be null, since ForEach is called on it.
                // Refresh runs after the fill so the pager sees the new count.
                this.mDataSource.Clear();
                value.ForEach(job => this.mDataSource.Add(job));
                monitorPager1.Refresh();
            }
        }
        #endregion

        #region 接受返回信息
        public void SetStatus(CIRComm.RecvInfo3230.Result ret)
        {
            // Only the first job whose Tccname and JobName both match is updated; with no match
            // nothing changes.
            foreach (CDataDisableAndLockJob tJob in this.mDataSource)
            {
                if (ret.Tccname.Equals(tJob.TccName) && ret.Jobname.Equals(tJob.JobName))
                {
                    // Return code 0 means success: the status text is set, and the job object from
                    // Global.ZalteVex, if found, has IsPause cleared.
                    if (ret.Retcode == 0)
                    {
                        tJob.Status = "取消成功";

                        ZalteVex.CData_Job objJob = Global.ZalteVex.GetDataObject_Job(tJob.TccName, tJob.JobName);
                        if (objJob != null)
                        {
                            objJob.IsPause = false;
                        }
                    }
                    else
                    {
                        tJob.Status = string.Format("取消失败：{0}", ret.Retmsg);
                    }
                    break;
                }
            }
        }
        #endregion

        #region Page
        private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            this.monitorPager1.MDataGrid = this.dataGrid;
            e.SelectedIndex = this.dataGrid.SelectedIndex;
            e.RowCount = this.mDataSource.Count();
            // Take then Skip picks one page: with RowsPerPage 20 and CurrentPage 2,
            // Take(40).Skip(20) yields items 21 to 40, or fewer on the last page.
            List<CDataDisableAndLockJob> tempList = this.mDataSource.Take(e.RowsPerPage * (e.CurrentPage)).Skip(e.RowsPerPage * (e.CurrentPage - 1)).ToList();
            int index = 1;
            // RN is renumbered from 1 on each page and is written onto the shared job objects, so
            // it reflects the page shown last.
            tempList.ForEach(c => c.RN = index++);
            e.DataSource = tempList;
        }
        #endregion

        #region dataGrid
        void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseDoubleClick += new MouseButtonEventHandler(Row_MouseDoubleClick);
        }

        void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // Detaches the handler added in LoadingRow so that a row loaded again does not get it
            // twice, and drops any context menu.
            e.Row.MouseDoubleClick -= new MouseButtonEventHandler(Row_MouseDoubleClick);
            e.Row.ContextMenu = null;
        }
        void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region 全局“全选”事件
        /// <summary>
        /// Sets the chkLock box in column 0 of each row, skipping rows whose cell content is null.
        /// Column 0 must be a template column.
        /// </summary>
        private void CheckHeaderCheckBox(bool isChecked)
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                FrameworkElement ele = this.dataGrid.Columns[0].GetCellContent(dataGrid.Items[i]);
                if (ele == null) continue;
                CheckBox chkBox = ((this.dataGrid.Columns[0]) as DataGridTemplateColumn).CellTemplate.FindName("chkLock", ele) as CheckBox;
                if (chkBox != null)
                {
                    chkBox.IsChecked = isChecked;
                }
            }
        }

        private void CheckCellCheckBox()
        {
            int count = 0;//记录分项被选中了几项
            for (int i = 0; i < this.dataGrid.Items.Count; i++)
            {
                FrameworkElement ele = this.dataGrid.Columns[0].GetCellContent(dataGrid.Items[i]);
                if (ele == null) continue;
                CheckBox chkBox = ((this.dataGrid.Columns[0]) as DataGridTemplateColumn).CellTemplate.FindName("chkLock", ele) as CheckBox;
                if (chkBox != null && chkBox.IsChecked == true)
                {
                    count++;
                }
            }
            // None checked gives false, all gives true, otherwise null; with 5 items and 2 checked
            // the header becomes null. Only rows with content are counted, but the total is every
            // item.
            if (count == 0)
            {
                this.selectAllLock.IsChecked = false;
            }
            else if (count == this.dataGrid.Items.Count)
            {
                this.selectAllLock.IsChecked = true;
            }
            else
            {
                this.selectAllLock.IsChecked = null;
            }
        }

        private void selectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckHeaderCheckBox(false);
        }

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
        #endregion
    }
}
