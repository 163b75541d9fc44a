/*
 * Seven weekday check boxes in mWeekGrid are turned into a comma-separated list of zero-based
 * weekday indexes such as "0,2,4", and read back from one, with "*" meaning every day. Both
 * directions of PeriodWeekInfo depend on mBorder being enabled. While it is disabled the getter
 * reports "*" and the setter does nothing. Disabling through IsEnable also clears all boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// PeriodWeek.xaml 的交互逻辑
    /// </summary>
    public partial class PeriodWeek : UserControl
    {
        #region 初始化相关
        public PeriodWeek()
        {
            InitializeComponent();
        }
        #endregion
        #region 扩展成员
        /// <summary>
        /// Maps index 0 to 6 to the check box at that position in mWeekGrid.Children; other
        /// indexes, or a child that is not a CheckBox, give null.
        /// </summary>
        CheckBox GetCBWeekByIndex(int weekno)
        {
            if (weekno < 0 || weekno > 6)
            {
                return null;
            }
            if (mWeekGrid.Children[weekno] is CheckBox)
            {
                return mWeekGrid.Children[weekno] as CheckBox;
            }
            return null;
        }
        /// <summary>
        /// 当前时间区间窗口是否可用
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return this.mBorder.IsEnabled;
            }
            set
            {
                this.mBorder.IsEnabled = value;
                // Turning the control off clears every box, so a later enable starts from an empty
                // selection.
                if (!value)
                {
                    SelectAll(false);
                }
            }
        }
        #endregion 扩展成员

        #region IMyPeriodUpdateControl成员
        public string PeriodWeekInfo
        {
            get
            {
                if (!mBorder.IsEnabled)
                {
                    return "*";
                }
                int CheckedNum = 0;
                string mPeriodWeekInfo = "";
                // Unlike the month list, indexes are written as they are, without adding 1, and no
                // ranges are formed, so boxes 1, 3 and 4 checked give "1,3,4".
                for (int i = 0; i < 7; i++)
                {
                    CheckBox weekBox = GetCBWeekByIndex(i);
                    if (weekBox != null)
                    {
                        if (weekBox.IsChecked == true)
                        {
                            CheckedNum++;
                            mPeriodWeekInfo = mPeriodWeekInfo + i.ToString() + ",";
                        }
                    }
                }
                // No checked box and all seven checked both read back as "*".
                if (mPeriodWeekInfo.Length == 0 || CheckedNum == 7)
                {
                    return "*";
                }
                return mPeriodWeekInfo.Substring(0, mPeriodWeekInfo.Length - 1);
            }
            set
            {
                if (!mBorder.IsEnabled)
                {
                    return;
                }
                // Clears first, so only the days named in the value stay checked.
                SelectAll(false);
                string pString = value + ",";  
                int iCount = FensaNia.PubBase.base_CountOfStr(pString, ","); 
                for (int i = 1; i <= iCount; i++) 
                {
                    String DayOfWeek = FensaNia.PubBase.base_GetValue(pString, ',', i);
                    // A "*" item checks every box.
                    if (DayOfWeek.Trim() == "*")
                    {
                        SelectAll(true);
                    }
                    else if (DayOfWeek.Length > 0)
                        {
                            // A non-numeric item makes Int32.Parse throw out of the setter, while
                            // a number outside 0 to 6 is dropped by the null check.
                            int dayno = Int32.Parse(DayOfWeek);
                            CheckBox weekBox = GetCBWeekByIndex(dayno);
                            if (weekBox != null) weekBox.IsChecked = true;
                        }
                }
            }
        }
        #endregion

        #region Week 2011-8-22
        /// <summary>
        /// 设置是否全选状态
        /// </summary>
        /// <param name="selectall"></param>
        public void SelectAll(bool selectall)
        {
            // Touches every CheckBox child, not only the first seven positions that
            // GetCBWeekByIndex reaches.
            foreach (UIElement item in mWeekGrid.Children)
            {
                if (item is CheckBox)
                {
                    (item as CheckBox).IsChecked = selectall;
                }
            }
        }
        #endregion
    }
}
