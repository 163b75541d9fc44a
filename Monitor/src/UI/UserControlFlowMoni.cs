/*
 * A statistics window that places a flow statistics page in the base window's main area, gives it
 * the base class's refreshed list as module data, and shows the selected row in the details panel.
 */
using System.Collections.Generic;
using ZalteVex;

namespace Monitor.UI
{
	/// <summary>
	/// 容器口径统计
	/// </summary>
	public class UserControlFlowMoni : MoniWindowBase
	{
		private FlowMoniPage mFlowMoniPage = new FlowMoniPage();

		public UserControlFlowMoni()
			: base(EMoniWindowsType.MoniFlow, Global.ZalteVex, "容器口径统计")
		{
			MainArea = mFlowMoniPage;
			Refresh();
			mFlowMoniPage.dataGrid.SelectionChanged += (s, e) =>
			{
				// A SelectedIndex of -1 means no row is selected, which hides the details panel.
				IsShowDetailsPanel = mFlowMoniPage.dataGrid.SelectedIndex > -1;
				TotalDetailsPanel.DataContext = mFlowMoniPage.SelectData;
			};
		}

		public override void Refresh()
		{
			base.Refresh();
			// The page gets null when mDataList is not a List<CData_Modul>.
			mFlowMoniPage.ModulListSource = mDataList as List<CData_Modul>;
		}

		public override object SelectedItem
		{
			// With no selected row this gives null; otherwise it gives the row's Info.
			get { return mFlowMoniPage.SelectData == null ? null : mFlowMoniPage.SelectData.Info; }
		}

		public override void OnTotalPanelClick()
		{
		}
	}
}
