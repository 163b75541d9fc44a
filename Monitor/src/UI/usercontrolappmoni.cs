/*
 * Hosts an AppMoniPage in a MoniWindowBase window. Refresh reloads the base data and passes it to
 * the page as a module list, which rebuilds the grid. Changing the grid selection shows or hides
 * the totals panel and binds it to the selected row; the selected row's application info is
 * exposed as SelectedItem.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using FensaNia;
using Monitor.Model;

namespace Monitor.UI
{
	/// <summary>
	/// 工程口径统计
	/// </summary>
	public partial class UserControlAppMoni : MoniWindowBase
	{
		private AppMoniPage mAppMoniPage;

		public UserControlAppMoni()
			: base(EMoniWindowsType.MoniApp, Global.ZalteVex, "工程口径统计")
		{
			mAppMoniPage = new AppMoniPage();
			
			MainArea = mAppMoniPage;
			// Fills the grid before the selection handler is attached.
			Refresh();			
			mAppMoniPage.dataGrid.SelectionChanged += new SelectionChangedEventHandler(DataGrid_SelectionChanged);
			this.Loaded += new RoutedEventHandler(UserControlAppMoni_Loaded);
		}

		void UserControlAppMoni_Loaded(object sender, RoutedEventArgs e)
		{
			if (mAppMoniPage.dataGrid.Items.Count > 0)
			{
				mAppMoniPage.dataGrid.SelectedIndex = 0;
			}
		}

		public override void Refresh()
		{
			base.Refresh();
			// The cast yields null when mDataList is not a List<CData_Modul>.
			mAppMoniPage.ModulListSource = mDataList as List<CData_Modul>;
		}

		public override object SelectedItem
		{
			get
			{
				if (mAppMoniPage.SelectData == null)
				{
					return null;
				}
				return mAppMoniPage.SelectData.Info;
			}
		}

		public override void OnTotalPanelClick()
		{
		}

		void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectedIndex -1 means no row, so the details panel shows only while a row is
			// selected.
			IsShowDetailsPanel = mAppMoniPage.dataGrid.SelectedIndex > -1;
			TotalDetailsPanel.DataContext = mAppMoniPage.SelectData;
		}

		
	}
}
