/*
 * Twelve month check boxes in monthGrid are turned into a compact month list such as "1-3,6,9-12",
 * and read back from one, with months counted from 1 by their position among the grid's children.
 * Reading PeriodMonthInfo walks the boxes in order, merges runs of adjacent months into ranges and
 * also sets typeCheckAll as a side effect. Writing it clears every box, then checks the months
 * named by each comma-separated item. The select-all handlers and SelectAll only change box
 * states; the text is rebuilt on the next read.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// PeriodMonth.xaml 的交互逻辑
    /// </summary>
    public partial class PeriodMonth : UserControl
    {
        #region 初始化相关2011-8-24
        public PeriodMonth()
        {
            InitializeComponent();
        }
        #endregion

        #region DBDay 2011-8-22
        /// <summary>
        /// Maps a zero-based month index to its check box by position in monthGrid.Children, so the
        /// grid's child order decides which month each box stands for. Indexes outside 0 to 11, or
        /// a child that is not a CheckBox, give null so callers can skip them.
        /// </summary>
        CheckBox GetDBMonthByIndex(int dayno)
        {
            if (dayno < 0 || dayno > 11)
            {
                return null;
            }
            if (monthGrid.Children[dayno] is CheckBox)
            {
                return monthGrid.Children[dayno] as CheckBox;
            }
            return null;
        }
        /// <summary>
        /// Checks every CheckBox among the grid's children, however many there are, unlike
        /// SelectAll, which stops at the first 12 positions.
        /// </summary>
        private void mCBIsAllSelect_Checked(object sender, RoutedEventArgs e)
        {
            foreach (UIElement item in monthGrid.Children)
            {
                if (item is CheckBox)
                {
                    (item as CheckBox).IsChecked = true;
                }
            }
        }
        /// <summary>
        /// Clears every CheckBox in the grid, the reverse of the checked handler.
        /// </summary>
        private void mCBIsAllSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (UIElement item in monthGrid.Children)
            {
                if (item is CheckBox)
                {
                    (item as CheckBox).IsChecked = false;
                }
            }
        }
        /// <summary>
        /// Sets only the first 12 grid positions to the given state; positions that are not check
        /// boxes come back null and are skipped.
        /// </summary>
        public void SelectAll(bool selectall)
        {
            for (int i = 0; i < 12; i++)
            {
                CheckBox dayCheckBox = GetDBMonthByIndex(i);
                if (dayCheckBox != null) dayCheckBox.IsChecked = selectall;
            }
        }
        #endregion
        #region IMyPeriodUpdateControl成员
        public string PeriodMonthInfo
        {
            get
            {
                // Counts checked months so that the no-month and all-month cases can be told apart
                // at the end.
                int iCheckNum = 0;
                string mPeriodMonthInfo = "";
                // 当前区间起始
                int CurRangeBegin = -1, CurRangeEnd = -2;
                bool bInBegin = true;

                for (int i = 0; i < 12; i++)
                {
                    // The result is dereferenced without a null check, so the getter needs a
                    // CheckBox at each of the first 12 grid positions.
                    if (GetDBMonthByIndex(i).IsChecked == true)
                    {
                        iCheckNum++;
                        if (bInBegin)
                        {
                            CurRangeBegin = i;
                            CurRangeEnd = i;
                            bInBegin = false;
                        }
                        else
                        {
                            // A month right after the open range extends it. A gap writes the open
                            // range as one month or "begin-end" and starts a new range at i. For
                            // checked indexes 0,1,2,5, the range 0..2 grows until 5 arrives, which
                            // emits "1-3," and opens 5..5.
                            if (i == CurRangeEnd + 1) // 相邻
                                CurRangeEnd = CurRangeEnd + 1;
                            else // 不相邻, 计算以前, 再记录
                            {
                                if (CurRangeBegin == CurRangeEnd)
                                {
                                    mPeriodMonthInfo = mPeriodMonthInfo + (CurRangeBegin + 1).ToString() + ",";
                                }
                                else
                                {
                                    mPeriodMonthInfo = mPeriodMonthInfo + (CurRangeBegin + 1).ToString() + "-" + (CurRangeEnd + 1).ToString() + ",";
                                }
                                CurRangeBegin = i;
                                CurRangeEnd = i;

                            }
                        }
                    }
                }
                // The last open range is still unwritten after the loop, so it is flushed here; in
                // the 0,1,2,5 example this appends "6,", giving "1-3,6,".
                if (CurRangeBegin == CurRangeEnd)
                {
                    mPeriodMonthInfo = mPeriodMonthInfo + (CurRangeBegin + 1).ToString() + ",";
                }
                else
                {
                    mPeriodMonthInfo = mPeriodMonthInfo + (CurRangeBegin + 1).ToString() + "-" + (CurRangeEnd + 1).ToString() + ",";
                }
                // No checked month and all 12 checked both collapse to "*" and show typeCheckAll
                // as checked. Any other selection shows typeCheckAll as indeterminate (null) and
                // drops the trailing comma, so the example returns "1-3,6".
                if (mPeriodMonthInfo.Length == 0 || iCheckNum == 12 || iCheckNum == 0)
                {
                    typeCheckAll.IsChecked = true;
                    mPeriodMonthInfo = "*";
                    return "*";
                }
                else
                {
                    typeCheckAll.IsChecked = null;
                    return (mPeriodMonthInfo.Substring(0, mPeriodMonthInfo.Length - 1));
                }
            }
            set
            {
                // Starts from a blank grid, so months not named in the new value end up unchecked.
                SelectAll(false);
                // The extra comma also ends the last item, so the comma count gives the number of
                // items to fetch with base_GetValue.
                string pString = value + ",";  
                int iCount = FensaNia.PubBase.base_CountOfStr(pString, ","); 
                for (int i = 1; i <= iCount; i++) 
                {
                    String DayOfWeek = FensaNia.PubBase.base_GetValue(pString, ',', i);
                    // A "*" item checks all 12 months; other items beside it add nothing.
                    if (DayOfWeek.Trim() == "*")
                    {
                        SelectAll(true);
                    }
                    else
                        if (DayOfWeek.Trim().Length > 0)
                        {
                            if (FensaNia.PubBase.base_CountOfStr(DayOfWeek, "-") > 0)
                            {
                                // For "3-5" a "-" is appended so the end value is also followed by
                                // a separator. Fields 1 and 2 then give 3 and 5, so months 3 to 5,
                                // at indexes 2 to 4, are checked.
                                DayOfWeek = DayOfWeek + "-";
                                String BeginDayOfWeek = FensaNia.PubBase.base_GetValue(DayOfWeek, '-', 1);
                                String EndDayOfWeek = FensaNia.PubBase.base_GetValue(DayOfWeek, '-', 2);
                                int BeginDay = 0, EndDay = 0;
                                // Stays true only while both parses succeed; a non-numeric begin
                                // or end skips the whole range.
                                bool err = true;
                                try
                                {
                                    BeginDay = Int32.Parse(BeginDayOfWeek);
                                    EndDay = Int32.Parse(EndDayOfWeek);
                                }
                                catch (Exception)
                                {
                                    err = false;
                                }
                                if (err)
                                {
                                    // Month numbers outside 1 to 12 map to indexes
                                    // GetDBMonthByIndex rejects, so they are skipped, and a
                                    // reversed range such as "5-3" checks nothing.
                                    for (int j = BeginDay; j <= EndDay; j++)
                                    {
                                        CheckBox dayCheckBox = GetDBMonthByIndex(j - 1);
                                        if (dayCheckBox != null) dayCheckBox.IsChecked = true;
                                    }
                                }
                            }
                            else
                            {
                                // A single month number is checked the same way, and an item that
                                // does not parse is ignored.
                                try
                                {
                                    int dayno = Int32.Parse(DayOfWeek);
                                    CheckBox dayCheckBox = GetDBMonthByIndex(dayno - 1);
                                    if (dayCheckBox != null) dayCheckBox.IsChecked = true;
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
            }
        }
        #endregion
    }
}
