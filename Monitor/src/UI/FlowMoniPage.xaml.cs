/*
 * Sums module job counts per flow for a paged grid. Setting ModulListSource refreshes the pager.
 * The pager's DataRefreshing handler groups modules by their grandparent flow, sums every state
 * count, and hands back the slice for the current page. Each loaded row gets a flow context menu,
 * and double-clicking runs the new-module-monitor command for the selected flow.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using ZalteVex;
using Monitor.Model;

namespace Monitor.UI
{
	/// <summary>
	/// 容器口径统计页：按容器汇总模块的作业状态
	/// </summary>
	public partial class FlowMoniPage : UserControl
	{
		private ObservableCollection<DataClassJobStateTotal<CData_Flow>> mData = new ObservableCollection<DataClassJobStateTotal<CData_Flow>>();
		private List<CData_Modul> mModulListSource;

		public FlowMoniPage()
		{
			InitializeComponent();
			monitorPager1.DataRefreshing += monitorPager1_DataRefreshing;
			dataGrid.LoadingRow += (s, e) =>
			{
				var item = e.Row.Item as DataClassJobStateTotal<CData_Flow>;
				if (item != null)
					e.Row.ContextMenu = new CIRContextMenuFlowMoniPage(item.Info);
			};
			dataGrid.MouseDoubleClick += (s, e) =>
			{
				// Nothing happens when no row is selected.
				if (SelectData != null)
					Commands.CMDNewModulMoni.RunWithReport(SelectData.Info);
			};
		}

		public List<CData_Modul> ModulListSource
		{
			set
			{
				mModulListSource = value;
				monitorPager1.Refresh();
			}
		}

		public DataClassJobStateTotal<CData_Flow> SelectData
		{
			get { return dataGrid.SelectedItem as DataClassJobStateTotal<CData_Flow>; }
		}

		private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
		{
			// The rows are rebuilt from scratch on every refresh. A null source yields no rows and
			// a RowCount of 0.
			mData.Clear();
			int n = 1;
			// Each module's Parent.Parent is the flow used as the group key. Groups appear in the
			// order of each flow's first module.
			foreach (var g in (mModulListSource ?? new List<CData_Modul>()).GroupBy(c => c.Parent.Parent))
			{
				// RN counts across all groups, so numbering continues from page to page.
				mData.Add(new DataClassJobStateTotal<CData_Flow>(g.Key)
				{
					RN = n++,
					TotalCount = g.Sum(c => c.TotalCount),
					NorunCount = g.Sum(c => c.NorunCount),
					WaitingUserCount = g.Sum(c => c.WaitingUserCount),
					WaitingCount = g.Sum(c => c.WaitingCount),
					RunningCount = g.Sum(c => c.RunningCount),
					ErrorCount = g.Sum(c => c.ErrorCount),
					FailCount = g.Sum(c => c.FailCount),
					SuccessCount = g.Sum(c => c.SuccessCount),
					IgnoreErrCount = g.Sum(c => c.IgnoreErrCount),
					OtherCount = g.Sum(c => c.OtherCount)
				});
			}
			monitorPager1.MDataGrid = dataGrid;
			e.SelectedIndex = dataGrid.SelectedIndex;
			e.RowCount = mData.Count;
			// Pages are 1-based. With 20 rows per page, page 3 skips 40 rows and takes rows 41 to
			// 60.
			e.DataSource = mData.Skip(e.RowsPerPage * (e.CurrentPage - 1)).Take(e.RowsPerPage);
		}
	}
}
