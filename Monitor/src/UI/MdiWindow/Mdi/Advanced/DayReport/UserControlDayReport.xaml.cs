/*
 * Wraps the daily report view in a child window. One view model serves as the view's DataContext,
 * and RptDate only forwards the date to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using FensaNia;
using CIRUI;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.DayReport
{
    public class UserControlDayReport : MdiCommonWind
    {
        DayReportViewModel vm = new DayReportViewModel();

        public UserControlDayReport()
            : base("调度日报")
        {
            this.Content = new DayReport() { DataContext = vm };
        }

        public DateTime RptDate { set { vm.RptDate = value; } }
    }
}
