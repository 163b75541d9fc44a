/*
 * Shows a job's date-plan text in a fixed-size window centered on its owner. The text box is
 * always read-only; IsReadOnly only changes the title.
 */
using System.Windows;
using System.Windows.Controls;
using CIRUI;

namespace Monitor.UI
{
    /// <summary>
    /// 日期计划窗口：显示作业的日期计划串
    /// </summary>
    public class FormPeriodEdit : Window
    {
        public FormPeriodEdit(PeriodValueTran tran)
        {
            Width = 360;
            Height = 160;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = new TextBox() { Text = tran.PeriodInfo, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
        }

        public bool IsReadOnly
        {
            set { Title = value ? "日期计划【只读】" : "日期计划"; }
        }
    }
}
