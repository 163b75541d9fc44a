/*
 * Shows one grid row per application, totalling the job-state counters of that application's
 * modules. Assigning ModulListSource stores the module list and asks monitorPager1 to refresh; the
 * pager raises DataRefreshing, whose handler rebuilds mData and hands the pager one page of it.
 * Rows get an application context menu and a double-click handler when loaded, and lose both when
 * unloaded. Double-clicking opens a flow monitor for the selected application.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using Monitor.Model;
using FensaNia;

namespace Monitor.UI
{
	public partial class AppMoniPage : UserControl
	{
		/// <summary>
		/// Holds every row across all pages and is cleared and refilled in place on each refresh;
		/// the pager only ever shows a slice of it.
		/// </summary>
		private ObservableCollection<DataClassJobStateTotal<CData_App>> mData;

		public AppMoniPage()
		{
			InitializeComponent();
			monitorPager1.DataRefreshing += new DataRefreshEventHandler(monitorPager1_DataRefreshing);
			dataGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_LoadingRow);
			dataGrid.UnloadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_UnloadingRow);
			//如果是试用版则不显示表格中的任何颜色
			if (CIRGlobal.License.IsExpired)
			{
				dataGrid.AlternatingRowBackground = System.Windows.Media.Brushes.Transparent;
				dataGrid.RowBackground = System.Windows.Media.Brushes.Transparent;
				dataGrid.Background = System.Windows.Media.Brushes.Transparent;
			}
		}
		public List<CData_Modul> mModulListSource;
		/// <summary>
		/// Setter-only; assigning it rebuilds the grid at once. SetData groups over
		/// mModulListSource, so it has to be non-null whenever the pager refreshes.
		/// </summary>
		public List<CData_Modul> ModulListSource
		{
			set
			{
				mModulListSource = value;
				RefreshDataGrid();
			}
		}
		public DataClassJobStateTotal<CData_App> SelectData
		{
			get
			{
				return dataGrid.SelectedItem as DataClassJobStateTotal<CData_App>;
			}
		}
		public void RefreshDataGrid()
		{
			monitorPager1.Refresh();
		}
		private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
		{
			SetData();
			monitorPager1.MDataGrid = dataGrid;
			e.SelectedIndex = dataGrid.SelectedIndex;
			// RowCount is the total over all pages, while DataSource is one page: with RowsPerPage
			// 20 and CurrentPage 3 it takes the first 60 rows and skips 40, leaving rows 41 to 60.
			e.RowCount = mData.Count();
			//下列从List<T>中取值与操作数据库取数据最大的区别在于不必每次刷新时都从操作数据库取数据。
			e.DataSource = mData.Take(e.RowsPerPage * e.CurrentPage).Skip(e.RowsPerPage * (e.CurrentPage - 1));
		}

		private void SetData()
		{
			if (mData != null)
			{
				mData.Clear();
			}
			else
			{
				mData = new ObservableCollection<DataClassJobStateTotal<CData_App>>();
			}

			// The key holds only AppName, so every module of one application falls into one group
			// with each counter summed. The query is deferred, so each FirstOrDefault in the loop
			// below runs the grouping again over the module list.
			var groups = from modul in mModulListSource
					group modul by new { modul.AppName } into g
					select new
					{
						g.Key.AppName,
						NorunCount = g.Sum(c => c.NorunCount),
						WaitingUserCount = g.Sum(c => c.WaitingUserCount),
						WaitingCount = g.Sum(c => c.WaitingCount),
						RunningCount = g.Sum(c => c.RunningCount),
						ErrorCount = g.Sum(c => c.ErrorCount),
						FailCount = g.Sum(c => c.FailCount),
						SuccessCount = g.Sum(c => c.SuccessCount),
						IgnoreErrCount = g.Sum(c => c.IgnoreErrCount),
						OtherCount = g.Sum(c => c.OtherCount),
						TotalCount = g.Sum(c => c.TotalCount)
					};
			// Rows are numbered from 1 in the order GetAllCData_App returns applications; an
			// application with no modules gets no row and uses no number. With apps A, B, C and
			// modules only for A and C, A is 1 and C is 2.
			int n = 1;
			foreach (var app in Global.ZalteVex.GetAllCData_App())
			{
				var item = groups.FirstOrDefault(c => c.AppName == app.AppName);
				if (item != null)
				{
					var line = new DataClassJobStateTotal<CData_App>(app)
					{
						RN = n++,
						TotalCount = item.TotalCount,
						NorunCount = item.NorunCount,
						RunningCount = item.RunningCount,
						WaitingUserCount = item.WaitingUserCount,
						WaitingCount = item.WaitingCount,
						ErrorCount = item.ErrorCount,
						FailCount = item.FailCount,
						SuccessCount = item.SuccessCount,
						IgnoreErrCount = item.IgnoreErrCount,
						OtherCount = item.OtherCount
					};
					mData.Add(line);
				}
			}
		}


		/// <summary>
		/// Pairs with dataGrid_UnloadingRow: each load attaches the menu and double-click handler,
		/// each unload removes them.
		/// </summary>
		private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			var item = e.Row.Item as DataClassJobStateTotal<CData_App>;
			if (item != null)
			{
				e.Row.ContextMenu = new AppCommandContextMenu(item.Info);
			}
			e.Row.MouseDoubleClick += Row_MouseDoubleClick;
		}
		private void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
		{
			e.Row.MouseDoubleClick -= Row_MouseDoubleClick;
			e.Row.ContextMenu = null;
		}
		private void Row_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Uses the grid's current selection, not the row that raised the event; with nothing
			// selected the command runs without an argument. Handled stops the double-click from
			// bubbling further.
			var item = dataGrid.SelectedItem as DataClassJobStateTotal<CData_App>;
			if (item != null)
			{
				Commands.CMDNewFlowMoni.RunWithReport(item.Info);
			}
			else
			{
				Commands.CMDNewFlowMoni.RunWithReport();
			}
			e.Handled = true;
		}
	}
}
