/*
 * A WPF filter panel that collects a date range and a flow name and hands them to a listener
 * through the Q_ fields and the Submit event. The constructor binds the flow combo box, defaults
 * the range to the last two days through today, and seeds the Q_ fields so they hold usable values
 * before any submit. A button click validates the range, refreshes the Q_ fields as yyyyMMdd
 * strings and raises Submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using FensaNia;
using ZalteVex;
using CIRUI;

namespace Monitor.UI
{
    /// <summary>
    /// JobExceptionFilter.xaml 的交互逻辑
    /// </summary>
    public partial class JobExceptionFilter 
    {
        public JobExceptionFilter()
        {
            InitializeComponent();
            flowComboBoxBind();

            // Default range example: if today is the 10th, the begin date is the 8th at midnight
            // and the end date is the 10th at midnight.
            txtBeginDate.SelectedDate = DateTime.Now.AddDays(-2).Date;
            txtEndDate.SelectedDate = DateTime.Now.Date;

            // Readers may look at the Q_ fields before the first submit, so they are filled from
            // the defaults here.
            Q_BeginDate = txtBeginDate.SelectedDate.Value.ToString("yyyyMMdd");
            Q_EndDate = txtEndDate.SelectedDate.Value.ToString("yyyyMMdd");
            Q_TccName = cboTccName.CurrentItem;
        }

        public event EventHandler Submit;

        public string Q_BeginDate = String.Empty;
        public string Q_EndDate = String.Empty;
        public string Q_TccName = String.Empty;

        private void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            DoSubmit();
        }

        private void DoSubmit()
        {
            // Rejects a missing date or a begin date after the end date; equal dates are allowed,
            // giving a one-day range.
            if (!txtBeginDate.SelectedDate.HasValue || !txtEndDate.SelectedDate.HasValue
                || txtBeginDate.SelectedDate.Value > txtEndDate.SelectedDate.Value)
            {
                CIRMessageBox.ShowInfo("请选择正确的日期范围！");
                return;
            }

            // The Q_ fields are refreshed only when a handler is attached, so with no listener
            // they keep their earlier values.
            if (Submit!=null)
            {
                Q_BeginDate = txtBeginDate.SelectedDate.Value.ToString("yyyyMMdd");
                Q_EndDate = txtEndDate.SelectedDate.Value.ToString("yyyyMMdd");
                Q_TccName = cboTccName.CurrentItem;

                // Listeners receive null event args and read the Q_ fields instead.
                Submit(this, null);
            }
        }

        private void flowComboBoxBind()
        {
            List<CData_Flow> p = Global.ZalteVex.GetAllCData_Flow().ToList();
            cboTccName.DataBindWithAll(p, "FlowName");
        }

    }
}
