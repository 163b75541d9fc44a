/*
 * Hosts the cost analysis view; maps the chart's selected entry to its job object and turns the
 * filter's yyyyMMdd text into dates.
 */
using System;
using ZalteVex;
using Monitor.UI.MdiWindow.Mdi.Advanced.TopCost;
using CIRUI;
using FensaNia;

namespace Monitor.UI
{
	/// <summary>
	/// 耗时统计分析
	/// </summary>
	public partial class UserControlTopCost : MdiCommonWind
	{
		private TopCost topCost = new TopCost();

		public UserControlTopCost()
			: base("耗时统计分析")
		{
			Content = topCost;
		}

		public override object SelectedItem
		{
			get
			{
				var item = topCost.chartRange.SelectedItem;
				if (item == null)
				{
					return null;
				}
				// The job is found by its TccName and JobName.
				return Global.ZalteVex.GetDataObject_Job(item.Data.TccName, item.Data.JobName);
			}
		}
		public DateTime BeginDate
		{
			get
			{
				// Reads the filter's stored text, so it changes only after a successful submit.
				return PubBase.base_GetSvrDate(topCost.filter.Q_BeginDate);
			}
		}
		public DateTime EndDate
		{
			get
			{
				return PubBase.base_GetSvrDate(topCost.filter.Q_EndDate);
			}
		}
	}
}
