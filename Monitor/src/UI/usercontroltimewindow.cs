/*
 * Hosts the time window chart in an MDI window. SelectedItem reads the flow tree's current item
 * and returns the flow data object with that flow name; setting it passes the value to the tree as
 * a tree item. Refresh does nothing on its first call and refreshes the chart on every later one.
 */
using System.Windows;
using ZalteVex;
using Monitor.UI.MdiWindow.Mdi.Advanced.TimeWindow;
using CIRComm;
using CIRUI;

namespace Monitor.UI
{
	/// <summary>
	/// 时间窗口图
	/// </summary>
	public partial class UserControlTimeWindow : MdiCommonWind
	{
		private TimeWindow mTimeWindow = new TimeWindow();

		public UserControlTimeWindow()
			: base("时间窗口图")
		{
			Content = mTimeWindow;
			this.Loaded += new RoutedEventHandler(UserControlTimeWindow_Loaded);
		}

		public override object SelectedItem
		{
			get
			{
				var item = mTimeWindow.ucflow.CurrentItem;
				if (item == null)
				{
					return null;
				}
				// Looks up the flow by the current item's flow name.
				return Global.ZalteVex.GetDataObject_Flow(item.MData.Data.Flowname);
			}
			set
			{
				mTimeWindow.ucflow.SetItemByData(value as ZalteVexTimeWindowTreeItem);
			}
		}

		void UserControlTimeWindow_Loaded(object sender, RoutedEventArgs e)
		{
			ZalteVexTimeWindowTreeItem item = SelectedItem as ZalteVexTimeWindowTreeItem;
			if (item != null)
			{
				mTimeWindow.ucflow.SetItemByData(item);
			}
		}

		/// <summary>
		/// Makes the first Refresh call a no-op; every call after it refreshes the chart.
		/// </summary>
		private bool firstload = true;
		protected override void Refresh()
		{
			if (!firstload)
			{
				mTimeWindow.Refresh();
			}
			firstload = false;
		}
	}
}
