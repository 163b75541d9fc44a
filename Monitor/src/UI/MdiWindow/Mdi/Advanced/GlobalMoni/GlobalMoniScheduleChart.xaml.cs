/*
 * Shows one day's schedule as a column chart of twelve two-hour counts and opens the job history
 * for a bar on double-click. The chart is built on Loaded, or whenever BindData is called, from a
 * CDataSchedule DataContext. The date derived from that schedule is kept so a clicked bar's label
 * can be turned back into a time range.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using CIRUI;
using Monitor.Model;
using FensaNia;
using System.Threading;
using static Monitor.Commands;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.GlobalMoni
{
	public partial class GlobalMoniScheduleChart : UserControl {

		private ColumnBarModel vm;
        private DateTime currDate;

		public GlobalMoniScheduleChart() {
            // Yesterday's date is only a fallback until BindData reads a schedule.
            currDate = DateTime.Now.AddDays(-1).Date;
			this.InitializeComponent();
            
			// Insert code required on object creation below this point.
            Loaded += GlobalMoniScheduleChart_Loaded;
		}

        void GlobalMoniScheduleChart_Loaded(object sender, RoutedEventArgs e)
        {
            BindData();
        }

        public void BindData()
        {
            CDataSchedule data = DataContext as CDataSchedule;
            // Without schedule data, the chart and the stored date are left unchanged.
            if (data == null)
                return;

            currDate = FensaNia.PubBase.base_GetSvrDate(data.Date);

            List<KeyValuePair<string, int>> series = new List<KeyValuePair<string, int>>();
            // Labels must stay in "start~end" hour form, because GoJobHistory splits them on '~'
            // and parses both sides as hours.
            series.Add(new KeyValuePair<string, int>("00~02", data.H_00_02));
            series.Add(new KeyValuePair<string, int>("02~04", data.H_02_04));
            series.Add(new KeyValuePair<string, int>("04~06", data.H_04_06));
            series.Add(new KeyValuePair<string, int>("06~08", data.H_06_08));
            series.Add(new KeyValuePair<string, int>("08~10", data.H_08_10));
            series.Add(new KeyValuePair<string, int>("10~12", data.H_10_12));
            series.Add(new KeyValuePair<string, int>("12~14", data.H_12_14));
            series.Add(new KeyValuePair<string, int>("14~16", data.H_14_16));
            series.Add(new KeyValuePair<string, int>("16~18", data.H_16_18));
            series.Add(new KeyValuePair<string, int>("18~20", data.H_18_20));
            series.Add(new KeyValuePair<string, int>("20~22", data.H_20_22));
            series.Add(new KeyValuePair<string, int>("22~24", data.H_22_24));
            vm = new ColumnBarModel(series);
            vm.DoubleClickCommand = new RelayCommand(GoJobHistory);

            barChart.DataContext = vm;
        }

        private void barChart_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Ignored until BindData has built the model, and also while no bar is selected.
            if (vm != null && barChart.SelectedItem != null)
                vm.DoubleClickCommand.Execute(barChart.SelectedItem);
        }

        private void GoJobHistory(object o)
        {
            ChartItem item = o as ChartItem;
            if (item == null)
                return;

            string begin = item.Category.Split('~')[0];
            string end = item.Category.Split('~')[1];

            UserControlJobHistoryPara para = new UserControlJobHistoryPara();

            DateTime date = currDate;
            // For the 08~10 bar this gives 08:00:00 to 09:59:59. For 22~24, the end is midnight of
            // the next day minus one second, which is 23:59:59.
            para.BeginTime = date.AddHours(int.Parse(begin));
            para.EndTime = date.AddHours(int.Parse(end)).AddSeconds(-1);
            
            CMDShowJobHistory.RunWithReport(para);
        }
	}
}
