/*
 * Combines a weekday control and a day control behind one space-separated value whose first field
 * picks the mode. "-1 <weekdays>" selects by weekday; anything else is a day list followed by "*".
 * The week and day check boxes decide which child control is enabled, and typeCheckAll shows
 * whether the active child reports "*". Reading PeriodWeekAndDay rebuilds the value from the
 * children each time, while writing it hands one field to one child.
 */
using System.Windows;
using System.Windows.Controls;
using FensaNia;
namespace CIRUI
{
    /// <summary>
    /// WeekAndDay.xaml 的交互逻辑
    /// </summary>
    public partial class WeekAndDay : UserControl
    {
        #region IMyPeriodUpdateControl成员
        /// <summary>
        /// Only the setter writes this field; the getter never reads it and rebuilds the value from
        /// the child controls instead.
        /// </summary>
        private string mperiodWeekAndDay;//"-1" 1-31 "-1 4-0" 是按周设定 "1-31 *" 按月设定
        /// <summary>
        /// 得到或设置当前的X字符串
        /// </summary>
        public string PeriodWeekAndDay
        {
            get
            {
                // In week mode the weekday list follows "-1", so weekdays 1 and 3 give "-1 1,3".
                // typeCheckAll becomes indeterminate unless the list is "*".
                if (week.IsChecked == true)
                {
                    if (mUserCotrolWeek.PeriodWeekInfo != "*")
                    { 
                        typeCheckAll.IsChecked = null;
                    }
                    else
                    {
                        typeCheckAll.IsChecked = true;
                    }
                    return "-1" + " " + mUserCotrolWeek.PeriodWeekInfo;
                }
                else
                {
                    // In day mode the day list comes first and the second field is always "*".
                    if (mUserCotrolDay.PeriodDayInfo != "*")
                    {
                        typeCheckAll.IsChecked = null;
                    }
                    else
                    {
                        typeCheckAll.IsChecked = true;
                    }
                    return mUserCotrolDay.PeriodDayInfo + " " + "*";
                }
            }
            set
            {
                mperiodWeekAndDay = value;
                // Field 1 selects the mode, and field 2 is used only in week mode. In day mode
                // field 1 itself is the day list, so "1-15 *" passes "1-15" to the day control.
                string days = FensaNia.PubBase.base_GetFieldForSpace(mperiodWeekAndDay, 2);
                string OptionsDayForWeek = FensaNia.PubBase.base_GetFieldForSpace(mperiodWeekAndDay, 1);//1月2周
                if (OptionsDayForWeek == "-1")//是周
                {
                    this.week.IsChecked = true;
                    mUserCotrolWeek.PeriodWeekInfo = days;
                }
                else //月
                {
                    this.day.IsChecked = true;
                    mUserCotrolDay.PeriodDayInfo = OptionsDayForWeek;
                }
            }
        }
        #endregion

        #region cbLangPanel 控制区域2011-8-10
        /// <summary>
        /// 全日期全选
        /// </summary>
        private void typeCheckAll_Checked(object sender, RoutedEventArgs e)
        {
            // Re-enters the PeriodWeekAndDay setter with an all-selected value for the active
            // mode: "-1 *" reaches the week control as "*", and "* *" passes "*" to the day
            // control.
            if (week.IsChecked == true)
            {
                PeriodWeekAndDay = "-1 *";
            }
            else
            {
                PeriodWeekAndDay = "* *";
            }
        }
        /// <summary>
        /// 全部日期全不选
        /// </summary>
        private void typeCheckAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears only the control for the active mode; the inactive one keeps its state.
            if (week.IsChecked == true)
            {
                mUserCotrolWeek.SelectAll(false);
            }
            else
            {
                mUserCotrolDay.SelectAll(false);
            }
        }
        private void week_Checked(object sender, RoutedEventArgs e)
        {
            // Switching to week mode disables the day control and hands it "*" before enabling the
            // week control. If typeCheckAll is checked, every weekday is then selected.
            mUserCotrolDay.IsEnabled = false;
            mUserCotrolDay.PeriodDayInfo = "*";
            mUserCotrolWeek.IsEnabled = true;
            // 设置全选状态
            if (typeCheckAll.IsChecked == true)
            {
                mUserCotrolWeek.SelectAll(true);
            }
        }
        private void month_Checked(object sender, RoutedEventArgs e)
        {
            // The same switch in the other direction, for day mode.
            mUserCotrolDay.IsEnabled = true;
            mUserCotrolWeek.IsEnabled = false;
            mUserCotrolWeek.PeriodWeekInfo = "*";
            // 设置全选状态
            if (typeCheckAll.IsChecked == true)
            {
                mUserCotrolDay.SelectAll(true);
            }
        }
        #endregion
        #region 初始化相关2011-8-24
        public WeekAndDay()
        {
            InitializeComponent();
        }
        #endregion


    }
}
