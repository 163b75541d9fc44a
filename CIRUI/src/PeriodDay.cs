/*
 * A seven-column grid of 31 day check boxes for monthly schedules, converting between the checked
 * days and a text form such as "1-3,5". Reading PeriodDayInfo compresses runs of checked days into
 * ranges. Writing it clears every box and then checks the days that each comma-separated part
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CIRUI
{
    /// <summary>
    /// 按月执行计划中的日期选择（1-31 日）
    /// </summary>
    public class PeriodDay : UserControl
    {
        private readonly CheckBox[] mDays = new CheckBox[31];

        public PeriodDay()
        {
            UniformGrid grid = new UniformGrid() { Columns = 7 };
            for (int i = 0; i < 31; i++)
            {
                mDays[i] = new CheckBox() { Content = (i + 1).ToString() };
                grid.Children.Add(mDays[i]);
            }
            Content = grid;
        }

        public void SelectAll(bool selectall)
        {
            foreach (CheckBox day in mDays)
                day.IsChecked = selectall;
        }

        /// <summary>
        /// 选中的日期：相邻的合成 "a-b"，以逗号分隔，如 "1-3,5"；全选或全不选为 "*"
        /// </summary>
        public string PeriodDayInfo
        {
            get
            {
                // None checked and all checked both give "*", so the text does not tell these two
                // states apart.
                int count = mDays.Count(c => c.IsChecked == true);
                if (count == 0 || count == 31)
                    return "*";
                List<string> ranges = new List<string>();
                for (int i = 0; i < 31; i++)
                {
                    if (mDays[i].IsChecked != true)
                        continue;
                    int end = i;
                    // Extends the run while the next day is checked. For example, with days 1, 2,
                    // 3 and 5 checked, i=0 runs to end=2 and gives "1-3"; day 4 is skipped; i=4
                    // then gives "5".
                    while (end + 1 < 31 && mDays[end + 1].IsChecked == true)
                        end++;
                    ranges.Add(end == i ? (i + 1).ToString() : string.Format("{0}-{1}", i + 1, end + 1));
                    // Jumps to the run's last day; the loop's i++ then moves to the first day
                    // after it.
                    i = end;
                }
                return string.Join(",", ranges);
            }
            set
            {
                SelectAll(false);
                // Null is treated as empty, which leaves every day unchecked.
                foreach (string part in (value ?? string.Empty).Split(','))
                {
                    string f = part.Trim();
                    // "*" checks every day, which matches what the getter returns when all days
                    // are checked.
                    if (f == "*")
                    {
                        SelectAll(true);
                        continue;
                    }
                    // Only the first and last pieces of the split count, so a single number gives
                    // begin equal to end; parts that do not parse are skipped.
                    string[] bounds = f.Split('-');
                    int begin, end;
                    if (!int.TryParse(bounds[0], out begin) || !int.TryParse(bounds[bounds.Length - 1], out end))
                        continue;
                    // Days outside 1 to 31 are ignored, so "0-40" checks all 31 days; a reversed
                    // range such as "5-3" checks nothing.
                    for (int d = begin; d <= end; d++)
                        if (d >= 1 && d <= 31)
                            mDays[d - 1].IsChecked = true;
                }
            }
        }
    }
}
