/*
 * Shows job state statistics grouped by monitor title in a paged grid. Setting JobListSource
 * starts a pager refresh. The pager's DataRefreshing handler calls SetData, which groups the jobs
 * and counts each group's jobs per monitor state into mData, then gives the pager one page of
 * rows. Every loaded row shares one context menu and opens job monitoring on double-click.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System;
using CIRUI;
using System.Linq;
using Monitor.Model;
using System.Collections.ObjectModel;
using FensaNia;
using ZalteVex;
using System.Windows.Input;
using WPF.MDI;
using CIRResources;

namespace Monitor.UI
{
    /// <summary>
    /// This context menu is shared by all grid rows; unlike the command menus, its items are
    /// created without a data object.
    /// </summary>
    class CIRContextMenuMoniTitleMoniPage : CIRUI.CommandContextMenu
    {
        public CIRContextMenuMoniTitleMoniPage()
        {
            var item = new CommandMenuItem("模块监控", Commands.CMDNewModulMoni, ECommonICON.BMAllProperty);
            this.Items.Add(item);
            item = new CommandMenuItem("作业监控", Commands.CMDNewJobMoni, ECommonICON.BMJobMonitor);
            this.Items.Add(item);
        }
    }
    /// <summary>
    /// 标签口径统计MonitorPage
    /// </summary>
    public partial class MoniTitleMoniPage : UserControl
    {
        /// <summary>
        /// One instance serves the whole page, and dataGrid_LoadingRow assigns it to every row.
        /// </summary>
        private CIRContextMenuMoniTitleMoniPage mCIRContextMenu = new CIRContextMenuMoniTitleMoniPage();
        /// <summary>
        /// The collection is reused between refreshes: SetData clears it instead of replacing it,
        /// so the object stays the same.
        /// </summary>
        private ObservableCollection<DataClassJobStateTotal<DataClassMoniTitle>> mData;

        /// <summary>
        /// 作业清单信息数据源
        /// </summary>
        public List<CData_Job> mJobListSource;

        /// <summary>
        /// 作业清单信息源
        /// </summary>
        public List<CData_Job> JobListSource
        {
            // Setting the list rebuilds the grid at once; there is no getter, so readers use the
            // public field mJobListSource.
            set
            {
                mJobListSource = value;
                RefreshDataGrid();
            }
        }
        /// <summary>
        /// 选中的统计信息
        /// </summary>
        public DataClassJobStateTotal<DataClassMoniTitle> SelectData
        {
            get
            {
                // Returns null when nothing is selected or when the selected item is not a
                // statistics row.
                return dataGrid.SelectedItem as DataClassJobStateTotal<DataClassMoniTitle>;
            }
        }

        /// <summary>
        /// 刷新dataGrid
        /// </summary>
        public void RefreshDataGrid()
        {
            // This only asks the pager to refresh; the rows are built in
            // monitorPager1_DataRefreshing, which the constructor attaches to the pager.
            monitorPager1.Refresh();
        }

        private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            // Every pager refresh regroups the whole job list, not just the visible page.
            SetData();
            // The grid is passed to the pager again on each refresh, together with the current
            // selection index.
            monitorPager1.MDataGrid = dataGrid;
            e.SelectedIndex = dataGrid.SelectedIndex;
            // RowCount is the number of groups, not the number of jobs.
            e.RowCount = mData.Count();
            // Take followed by Skip yields one page; with RowsPerPage 20 and CurrentPage 3, it
            // takes the first 60 groups and skips 40, leaving groups 41 to 60.
            e.DataSource = mData.Take(e.RowsPerPage * e.CurrentPage).Skip(e.RowsPerPage * (e.CurrentPage - 1));
        }
        /// <summary>
        /// 建立DataGrid数据
        /// </summary>
        private void SetData()
        {
            if (mData != null)
            {
                mData.Clear();
            }
            else
            {
                mData = new ObservableCollection<DataClassJobStateTotal<DataClassMoniTitle>>();
            }
            // mJobListSource must not be null here, and each job needs four levels of Parent and a
            // non-null MoniTitle. A null MoniTitle.value is grouped under the text "(null)". Two
            // jobs share a group only when all five keys are equal.
            var result = from job in mJobListSource
                         group job by new { job.AppName, job.FlowName, job.Parent.Parent.Parent.Parent.MoniRunState, job.Parent.Parent.Parent.Parent.MoniFlowType, value = job.MoniTitle.value ?? "(null)" } into g
                         select new
                         {
                             // Each state count converts RunState with ConvertJobStateToMoniState
                             // and keeps the jobs that match one state. TotalCount is simply the
                             // group size and is computed separately from the state counts.
                             g.Key.AppName,
                             g.Key.FlowName,
                             g.Key.value,
                             g.Key.MoniRunState,
                             g.Key.MoniFlowType,
                             RunningCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.Running),
                             FailCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.Fail),
                             ErrorCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.Error),
                             WaitingCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.Waiting),
                             WaitingUserCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.WaitingUser),
                             SuccessCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.Success),
                             NorunCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.Norun),
                             IgnoreErrCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.IgnoreErr),
                             OtherCount = g.Count(c => ZalteVex.MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == ZalteVex.EMoniJobStateType.Other),
                             TotalCount = g.Count(),
                         };
            // Rows are numbered from 1 in the order in which the groups come out of the query.
            int i = 1;
            result.ToList().ForEach(c =>
                {
                    mData.Add(new DataClassJobStateTotal<DataClassMoniTitle>(new DataClassMoniTitle()
                    {
                        AppName = c.AppName,
                        FlowName = c.FlowName,
                        MoniTitle = c.value,
                        Moniflowstate = c.MoniRunState,
                        Moniflowtype = c.MoniFlowType
                    }
                        )
                    {

                        // i++ yields its old value, so the first row gets RN 1, the second RN 2,
                        // and so on.
                        RN = i++,
                        NorunCount = c.NorunCount,
                        WaitingUserCount = c.WaitingUserCount,
                        WaitingCount = c.WaitingCount,
                        RunningCount = c.RunningCount,
                        ErrorCount = c.ErrorCount,
                        FailCount = c.FailCount,
                        SuccessCount = c.SuccessCount,
                        IgnoreErrCount = c.IgnoreErrCount,
                        OtherCount = c.OtherCount,
                        TotalCount = c.TotalCount
                    });
                });
        }

        /// <summary>
        /// 标签口径统计MonitorPage构造函数
        /// </summary>
        public MoniTitleMoniPage()
        {
            InitializeComponent();
            // Attaching this handler is what lets RefreshDataGrid produce rows.
            monitorPager1.DataRefreshing += monitorPager1_DataRefreshing;
            dataGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_LoadingRow);
            dataGrid.UnloadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_UnloadingRow);
            // When the licence has expired, the grid, its rows and its alternating rows get
            // transparent backgrounds.
            if (CIRGlobal.License.IsExpired)
            {
                dataGrid.AlternatingRowBackground = System.Windows.Media.Brushes.Transparent;
                dataGrid.RowBackground = System.Windows.Media.Brushes.Transparent;
                dataGrid.Background = System.Windows.Media.Brushes.Transparent;
            }
        }

        /// <summary>
        /// UnLoading行事件
        /// </summary>
        private void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // Detaching here pairs with the attach in dataGrid_LoadingRow, so a row that loads
            // again does not end up with the handler twice.
            e.Row.MouseDoubleClick -= Row_MouseDoubleClick;
            e.Row.ContextMenu = null;
        }

        /// <summary>
        /// Loading行事件
        /// </summary>
        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.ContextMenu = this.mCIRContextMenu;
            e.Row.MouseDoubleClick += Row_MouseDoubleClick;
        }

        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Commands.CMDNewJobMoni.RunWithReport();
            // Marking the event handled stops the double-click from routing further up the element
            // tree.
            e.Handled = true;
        }
    }
}
