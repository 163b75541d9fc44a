/*
 * Shows per-module job-state counts in a paged grid. Assigning ModulListSource stores the list and
 * refreshes the pager. The pager's DataRefreshing handler rebuilds mData from that list, with
 * running row numbers, and hands back one page of it. Each loaded row gets a context menu and a
 * double-click handler, and both are removed when the row unloads. A double-click opens job
 * monitoring for the selected module.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalteVex;
using Monitor.Model;

namespace Monitor.UI
{
    /// <summary>
    /// ModulMoniPage.xaml 的交互逻辑
    /// </summary>
    public partial class ModulMoniPage : UserControl
    {
        ObservableCollection<DataClassJobStateTotal<CData_Modul>> mData;
        public List<CData_Modul> mModulListSource;
        public ModulMoniPage()
        {
            InitializeComponent();
            monitorPager1.DataRefreshing += new DataRefreshEventHandler(monitorPager1_DataRefreshing);
            dataGrid.LoadingRow += dataGrid_LoadingRow;
            dataGrid.UnloadingRow += dataGrid_UnloadingRow;
            // When the license reports expiry, the grid, row and alternating-row backgrounds are
            // set to transparent.
            if (FensaNia.CIRGlobal.License.IsExpired)
            {
                dataGrid.AlternatingRowBackground = System.Windows.Media.Brushes.Transparent;
                dataGrid.RowBackground = System.Windows.Media.Brushes.Transparent;
                dataGrid.Background = System.Windows.Media.Brushes.Transparent;
            }
        }

        #region 数据

        /// <summary>
        /// The property is write-only, and every assignment rebuilds the grid. The list must not be
        /// null, because SetData reads its Count.
        /// </summary>
        public List<CData_Modul> ModulListSource
        {
            set
            {
                mModulListSource = value;
                RefreshDataGrid();
            }
        }

        public DataClassJobStateTotal<CData_Modul> SelectData
        {
            get
            {
                return dataGrid.SelectedItem as DataClassJobStateTotal<CData_Modul>;
            }
        }
        #endregion

        #region 刷新

        //主页面刷新
        public void RefreshDataGrid()
        {
            // The grid is filled in monitorPager1_DataRefreshing, which the constructor subscribes
            // to the pager's DataRefreshing event.
            monitorPager1.Refresh();
        }

        private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            SetData();
            monitorPager1.MDataGrid = dataGrid;
            // The selection index is read before the new page is bound, so the pager gets the
            // index of the current selection.
            e.SelectedIndex = dataGrid.SelectedIndex;
            // RowCount is the count of the whole list, not of one page, so the pager can work out
            // how many pages there are.
            e.RowCount = mData.Count();
            // Pages are 1-based. With 20 rows per page, page 3 and 45 items, Take(60) yields all
            // 45 items and Skip(40) leaves items 41 to 45.
            e.DataSource = mData.Take<DataClassJobStateTotal<CData_Modul>>(e.RowsPerPage * e.CurrentPage).Skip<DataClassJobStateTotal<CData_Modul>>(e.RowsPerPage * (e.CurrentPage - 1));
        }
        private void SetData()
        {
            if (mData == null)
            {
                // The collection is created once and reused, then cleared and refilled on every
                // refresh.
                mData = new ObservableCollection<DataClassJobStateTotal<CData_Modul>>();
            }
            mData.Clear();
            // An empty source leaves the grid empty. A null source throws here.
            if (mModulListSource.Count == 0) return;
            // RN runs from 1 across the whole list, so row numbers continue across pages instead
            // of restarting at 1 on each page.
            int rn = 1;
            foreach (var item in mModulListSource)
            {
                DataClassJobStateTotal<CData_Modul> detailData = new DataClassJobStateTotal<CData_Modul>(item)
                {
                    RN = rn++,
                    NorunCount = item.NorunCount,
                    WaitingUserCount = item.WaitingUserCount,
                    WaitingCount = item.WaitingCount,
                    RunningCount = item.RunningCount,
                    ErrorCount = item.ErrorCount,
                    FailCount = item.FailCount,
                    SuccessCount = item.SuccessCount,
                    IgnoreErrCount = item.IgnoreErrCount,
                    OtherCount = item.OtherCount,
                    TotalCount = item.TotalCount,
                };
                mData.Add(detailData);
            }
        }

        #endregion

        #region 设置菜单
        void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            DataClassJobStateTotal<CData_Modul> item = e.Row.Item as DataClassJobStateTotal<CData_Modul>;
            // Each row's item must be a DataClassJobStateTotal<CData_Modul>. The menu is built for
            // that item's Info.
            e.Row.ContextMenu = new ModulCommandContextMenu(item.Info);
            e.Row.MouseDoubleClick += Row_MouseDoubleClick;
        }

        void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // LoadingRow adds the handler every time a row is loaded. Removing it here keeps a
            // recycled row from firing the command more than once per double-click.
            e.Row.MouseDoubleClick -= Row_MouseDoubleClick;
            e.Row.ContextMenu = null;
        }

        void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The grid's current selection is used, not the row that raised the event. With
            // nothing selected, the command runs without a module.
            DataClassJobStateTotal<CData_Modul> item = dataGrid.SelectedItem as DataClassJobStateTotal<CData_Modul>;
            if (item != null)
            {
                Monitor.Commands.CMDNewJobMoni.RunWithReport(item.Info);
            }
            else
            {
                Monitor.Commands.CMDNewJobMoni.RunWithReport();
            }
            // Marking the event handled stops it from routing any further up the tree.
            e.Handled = true;
        }

        #endregion

    }
}
