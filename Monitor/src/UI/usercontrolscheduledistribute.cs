/*
 * Hosts the schedule distribution chart with its view model as data context; double-clicking a row
 * opens job history for the whole day of that row's date.
 */
using System;
using System.Windows;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using Monitor.UI.MdiWindow.Mdi.Advanced.ScheduleDistribute;

namespace Monitor.UI
{
	/// <summary>
	/// 排程分布图：连续三日逐日显示整体排程前三条线
	/// 绿色：完成
	/// 蓝色：运行中
	/// 黄色：等待中（含用户确认）
	/// 红色：错误或失败
	/// </summary>
	public partial class UserControlScheduleDistribute : MdiCommonWind
	{
		private UserControlScheduleDistributeViewModel viewModel = new UserControlScheduleDistributeViewModel();
		private ScheduleDistribute UcScheduleDistribute = new ScheduleDistribute();

		public UserControlScheduleDistribute()
			: base("排程分布图")
		{
			UcScheduleDistribute.DataContext = viewModel;
			Content = UcScheduleDistribute;
			UcScheduleDistribute.RowDoubleClick += new EventHandler(UcScheduleDistribute_RowDoubleClick);
		}

		void UcScheduleDistribute_RowDoubleClick(object sender, EventArgs e)
		{
			UserControlJobHistoryPara para = new UserControlJobHistoryPara();
			// The range covers one full day: a row date at 00:00:00 gives an end time of 23:59:59
			// the same day.
			DateTime time = PubBase.base_GetSvrDate(viewModel.SelectedItem.Date).Date;
			para.BeginTime = time;
			para.EndTime = time.AddDays(1).AddSeconds(-1);
			Commands.CMDShowJobHistory.RunWithReport(para);
		}
	}
}
