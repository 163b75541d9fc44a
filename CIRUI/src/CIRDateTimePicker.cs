/*
 * Combines a DatePicker and a TimePicker side by side into one DateTime, with the TimePicker's
 * Expression holding the time as six HHmmss digits. It starts at the current date and time.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 日期时间选择：日期（DatePicker）加时分秒（TimePicker）
    /// </summary>
    public class CIRDateTimePicker : StackPanel
    {
        private readonly DatePicker mDate = new DatePicker() { Width = 110, VerticalContentAlignment = VerticalAlignment.Center };
        private readonly TimePicker mTime = new TimePicker() { Width = 90, Margin = new Thickness(2, 0, 0, 0) };

        public CIRDateTimePicker()
        {
            Orientation = Orientation.Horizontal;
            Children.Add(mDate);
            Children.Add(mTime);
            SelectedDateTime = DateTime.Now;
        }

        /// <summary>
        /// 未选日期时取今天；时分秒不合法时取 0 点
        /// </summary>
        public DateTime SelectedDateTime
        {
            get
            {
                // A null selected date means today.
                DateTime date = mDate.SelectedDate ?? DateTime.Today;
                DateTime time;
                // Parsing is exact and culture-invariant. For example, "093005" gives 09:30:05 on
                // the chosen date, while "9305" or an empty value gives midnight.
                if (!DateTime.TryParseExact(mTime.Expression, "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                    return date.Date;
                return date.Date.Add(time.TimeOfDay);
            }
            set
            {
                mDate.SelectedDate = value.Date;
                // Seconds are kept and milliseconds are dropped.
                mTime.Expression = value.ToString("HHmmss");
            }
        }
    }
}
