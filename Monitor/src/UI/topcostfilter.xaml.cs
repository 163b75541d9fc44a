/*
 * Collects the filter values for the cost query and publishes them through public string fields.
 * The constructor fills the flow list and sets a default range from two days ago to today, storing
 * dates as yyyyMMdd text. On submit the date range and minimum seconds are checked, then the
 * control values are copied into the fields and Submit is raised so listeners can read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FensaNia;
using ZalteVex;

namespace Monitor.UI
{
	/// <summary>
	/// TopCostFilter.xaml 的交互逻辑
	/// </summary>
	public partial class TopCostFilter : UserControl
	{

		/// <summary>
		/// These fields are what Submit listeners read; they hold the defaults until the first
		/// successful submit.
		/// </summary>
		public string Q_TccName = string.Empty;
		public string Q_BeginDate = string.Empty;
		public string Q_EndDate = string.Empty;
		public string Q_MinTicks = "30";
		public string Q_MaxRecords = "50";


		public TopCostFilter()
		{
			InitializeComponent();

			flowComboBoxBind();
			this.Padding = new Thickness(10, 0, 10, 0);
			// The default range spans today and the two days before it, both at midnight.
			txtBeginDate.SelectedDate = DateTime.Now.AddDays(-2).Date;
			txtEndDate.SelectedDate = DateTime.Now.Date;
			Q_BeginDate = txtBeginDate.SelectedDate.Value.ToString("yyyyMMdd");
			Q_EndDate = txtEndDate.SelectedDate.Value.ToString("yyyyMMdd");
		}

		private void flowComboBoxBind()
		{
			List<ZalteVex.CData_Flow> allJob = Global.ZalteVex.GetAllCData_Flow().ToList();
			cboTccName.DataBindWithAll<ZalteVex.CData_Flow>(allJob, "FlowName");
		}

		//提交查询
		public event EventHandler Submit;
		private void btnSubmit_Click(object sender, RoutedEventArgs e)
		{
			// Rejects a missing date or a begin date after the end date; a one-day range with
			// equal dates passes.
			if (txtBeginDate.SelectedDate == null || txtEndDate.SelectedDate == null
				|| txtBeginDate.SelectedDate.Value > txtEndDate.SelectedDate.Value)
			{
				CIRMessageBox.ShowInfo("请选择正确的日期范围！");
				return;
			}
			//判断条件
			int mintick = 0;
			if (!int.TryParse(txtMinTick.Text, out mintick))
			{
				CIRMessageBox.ShowInfo(txtMinTick.ErrorMessage);
				return;
			}

			// The text must parse as an int and be at least 20: "20" passes, "19" or "abc" is
			// rejected with a message.
			if (mintick < 20)
			{
				CIRMessageBox.ShowInfo("最小耗时不应小于20秒！");
				return;
			}
			// With no subscriber nothing is copied, so the fields keep their earlier values.
			if (Submit != null)
			{
				Q_BeginDate = txtBeginDate.SelectedDate.Value.ToString("yyyyMMdd");
				Q_EndDate = txtEndDate.SelectedDate.Value.ToString("yyyyMMdd");
				// When no flow item is selected the flow name is left empty.
				var flow = cboTccName.SelectedCIRItem as CData_Flow;
				if (flow != null)
				{
					Q_TccName = flow.FlowName;
				}
				else
				{
					Q_TccName = "";
				}
				Q_MinTicks = txtMinTick.Text;
				// Taken as the combo's text without parsing.
				Q_MaxRecords = cboMaxRecords.Text;
				Submit(this, EventArgs.Empty);
			}
		}
	}
}
