/*
 * Parses one day's text record into 24 hourly counts, folds them into 12 two-hour totals, and from
 * those derives the largest and smallest non-zero totals and a busy window in hours. The
 * constructor does all the work in order: it reads the date, fills nums, copies the paired sums
 * into nums12, and then runs calcMaxMin and calcHigh, which read only nums12. Clear zeroes both
 * arrays but leaves the derived fields unchanged.
 */
using System;
using CIRResources;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// 面板数据.
    /// </summary>
    public class CDataSchedule
    {
        /// <summary>
        /// nums[i] is the count for hour i to i+1. nums12[k] is the sum for hours 2k to 2k+2 and is
        /// filled once in the constructor.
        /// </summary>
        private int[] nums;
        private int[] nums12;
        /// <summary>
        /// 第00-01小时.
        /// </summary>
        public int H_00_01
        {
            get { return nums[0]; }
        }
        /// <summary>
        /// 第01-02小时.
        /// </summary>
        public int H_01_02
        {
            get { return nums[1]; }
        }
        /// <summary>
        /// 第02-03小时.
        /// </summary>
        public int H_02_03
        {
            get { return nums[2]; }
        }
        /// <summary>
        /// 第03-04小时.
        /// </summary>
        public int H_03_04
        {
            get { return nums[3]; }
        }
        /// <summary>
        /// 第04-05小时.
        /// </summary>
        public int H_04_05
        {
            get { return nums[4]; }
        }
        /// <summary>
        /// 第05-06小时.
        /// </summary>
        public int H_05_06
        {
            get { return nums[5]; }
        }
        /// <summary>
        /// 第06-07小时.
        /// </summary>
        public int H_06_07
        {
            get { return nums[6]; }
        }
        /// <summary>
        /// 第07-08小时.
        /// </summary>
        public int H_07_08
        {
            get { return nums[7]; }
        }
        /// <summary>
        /// 第08-09小时.
        /// </summary>
        public int H_08_09
        {
            get { return nums[8]; }
        }
        /// <summary>
        /// 第09-10小时.
        /// </summary>
        public int H_09_10
        {
            get { return nums[9]; }
        }
        /// <summary>
        /// 第10-11小时.
        /// </summary>
        public int H_10_11
        {
            get { return nums[10]; }
        }
        /// <summary>
        /// 第11-12小时.
        /// </summary>
        public int H_11_12
        {
            get { return nums[11]; }
        }
        /// <summary>
        /// 第12-13小时.
        /// </summary>
        public int H_12_13
        {
            get { return nums[12]; }
        }
        /// <summary>
        /// 第13-14小时.
        /// </summary>
        public int H_13_14
        {
            get { return nums[13]; }
        }
        /// <summary>
        /// 第14-15小时.
        /// </summary>
        public int H_14_15
        {
            get { return nums[14]; }
        }
        /// <summary>
        /// 第15-16小时.
        /// </summary>
        public int H_15_16
        {
            get { return nums[15]; }
        }
        /// <summary>
        /// 第16-17小时.
        /// </summary>
        public int H_16_17
        {
            get { return nums[16]; }
        }
        /// <summary>
        /// 第17-18小时.
        /// </summary>
        public int H_17_18
        {
            get { return nums[17]; }
        }
        /// <summary>
        /// 第18-19小时.
        /// </summary>
        public int H_18_19
        {
            get { return nums[18]; }
        }
        /// <summary>
        /// 第19-20小时.
        /// </summary>
        public int H_19_20
        {
            get { return nums[19]; }
        }
        /// <summary>
        /// 第20-21小时.
        /// </summary>
        public int H_20_21
        {
            get { return nums[20]; }
        }
        /// <summary>
        /// 第21-22小时.
        /// </summary>
        public int H_21_22
        {
            get { return nums[21]; }
        }
        /// <summary>
        /// 第22-23小时.
        /// </summary>
        public int H_22_23
        {
            get { return nums[22]; }
        }
        /// <summary>
        /// 第23-24小时.
        /// </summary>
        public int H_23_24
        {
            get { return nums[23]; }
        }
        /// <summary>
        /// 第00-02小时.
        /// </summary>
        public int H_00_02
        {
            // The two-hour properties add up nums on every read, so after Clear they return 0 even
            // though maxvalue, minvalue and the window keep their old values.
            get { return nums[0] + nums[1]; }
        }
        /// <summary>
        /// 第02-04小时.
        /// </summary>
        public int H_02_04
        {
            get { return nums[2] + nums[3]; }
        }
        /// <summary>
        /// 第04-06小时.
        /// </summary>
        public int H_04_06
        {
            get { return nums[4] + nums[5]; }
        }
        /// <summary>
        /// 第06-08小时.
        /// </summary>
        public int H_06_08
        {
            get { return nums[6] + nums[7]; }
        }
        /// <summary>
        /// 第08-10小时.
        /// </summary>
        public int H_08_10
        {
            get { return nums[8] + nums[9]; }
        }
        /// <summary>
        /// 第10-12小时.
        /// </summary>
        public int H_10_12
        {
            get { return nums[10] + nums[11]; }
        }
        /// <summary>
        /// 第12-14小时.
        /// </summary>
        public int H_12_14
        {
            get { return nums[12] + nums[13]; }
        }
        /// <summary>
        /// 第14-16小时.
        /// </summary>
        public int H_14_16
        {
            get { return nums[14] + nums[15]; }
        }
        /// <summary>
        /// 第16-18小时.
        /// </summary>
        public int H_16_18
        {
            get { return nums[16] + nums[17]; }
        }
        /// <summary>
        /// 第18-20小时.
        /// </summary>
        public int H_18_20
        {
            get { return nums[18] + nums[19]; }
        }
        /// <summary>
        /// 第20-22小时.
        /// </summary>
        public int H_20_22
        {
            get { return nums[20] + nums[21]; }
        }
        /// <summary>
        /// 第22-24小时.
        /// </summary>
        public int H_22_24
        {
            get { return nums[22] + nums[23]; }
        }
        /// <summary>
        /// 日期.
        /// </summary>
        public string Date { private set; get; }
        /// <summary>
        /// 用于CTL端更新ZTE显示.
        /// </summary>
        public int RN { get; set; }
        /// <summary>
        /// xx点钟开始.
        /// </summary>
        public int high_begin { get; set; }
        /// <summary>
        /// xx点钟结束.
        /// </summary>
        public int high_end { get; set; }
        /// <summary>
        /// 最大值
        /// </summary>
        public int maxvalue { get; set; }
        /// <summary>
        /// 最小值
        /// </summary>
        public int minvalue { get; set; }

        /// <summary>
        /// Scans the 12 two-hour totals. max starts at 0, so data with no positive total gives
        /// maxvalue 0. Zeros are skipped for the minimum, and the start value 999999 becomes 0 when
        /// no positive total exists. Example: totals 0,5,3,0,… give maxvalue 5 and minvalue 3.
        /// </summary>
        private void calcMaxMin()
        {
            int sum = 0;
            int max = 0;
            int min = 999999;
            for (int i = 0; i < nums12.Length; i++)
            {
                if (max < nums12[i]) max = nums12[i];
                if (nums12[i] > 0 && min > nums12[i]) min = nums12[i];
                sum += nums12[i];
            }
            if (min == 999999) min = 0;
            maxvalue = max;
            minvalue = min;
        }

        /// <summary>
        /// Finds the slot with the largest total, taking the first one on ties because the test is
        /// strict. It then widens a run of slots left and right while they stay above the integer
        /// average of all 12 totals, and turns the run into hours: high_begin is 2 times the first
        /// slot, and high_end is 2 times the last slot plus 2, which gives a range of 0 to 24.
        /// </summary>
        private void calcHigh()
        {
            int sum = 0;
            int max = 0;
            int min = 999999;
            int highpos = 0;
            int upone = 0;
            int down = 0;
            int needshowhigh = 0;
            for (int i = 0; i < nums12.Length; i++)
            {
                if (max < nums12[i])
                {
                    max = nums12[i];
                    highpos = i;
                }
                if (nums12[i] > 0 && min > nums12[i]) min = nums12[i];
                sum += nums12[i];
            }
            if (min == 999999) min = 0;
            // nums12 always has 12 entries, so the division is never by zero. Integer division
            // truncates: a sum of 85 gives avg 7.
            int avg = sum / nums12.Length;
            // If no total is positive, upone and down both stay 0 and both loops stop at slot 0,
            // so the window is 0 to 2.
            if (max > 0)
            {
                upone = highpos;
                // down = highpos + 1 holds only when the peak is not above avg, which means all
                // totals are equal and positive. For example, all 10 gives avg 10, both loops stop
                // at once, and the window is 0 to 4.
                down = highpos + 1;
            }
            for (int i = highpos; i >= 0; i--)
            {
                if (nums12[i] <= avg)
                    break;
                upone = i;
            }
            for (int i = highpos; i < nums12.Length; i++)
            {
                if (nums12[i] <= avg)
                    break;
                down = i;
            }
            // Example: totals 0,0,0,10,20,30,20,5,0,0,0,0 give sum 85, avg 7 and the peak at slot
            // 5. The run covers slots 3 to 6, so high_begin is 6 and high_end is 14.
            high_begin = upone * 2;
            high_end = down * 2 + 2;
        }

        /// <summary>
        /// Zeroes both arrays but leaves Date, maxvalue, minvalue, high_begin and high_end as they
        /// were. The constructor calls it on new arrays, which are already zero.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < 24; i++)
                nums[i] = 0;
            for (int i = 0; i < 12; i++)
                nums12[i] = 0;
        }

        public CDataSchedule(string strS)
        {
            Date = PubBase.base_GetValue(strS, '|', 1);
            string sep = strS.Substring(PubBase.base_GetCharPos(strS, '|', 1) + 1);
            nums = new int[24];
            nums12 = new int[12];
            Clear();
            int x=0;
            // At least 24 '|'-separated parts must follow, or aa[i] throws
            // IndexOutOfRangeException. Any parts after the 24th are ignored.
            string[] aa = sep.Split('|');
            for (int i = 0; i < 24; i++)
            {
                // A part that fails TryParse counts as 0, so the parts "5", "" and "abc" give 5, 0
                // and 0.
                if (!int.TryParse(aa[i], out x))
                    x = 0;
                nums[i] = x;
            }
            // Must follow the loop, because these properties read nums. calcMaxMin and calcHigh
            // read only nums12, so they must come after these assignments.
            nums12[0] = H_00_02;
            nums12[1] = H_02_04;
            nums12[2] = H_04_06;
            nums12[3] = H_06_08;
            nums12[4] = H_08_10;
            nums12[5] = H_10_12;
            nums12[6] = H_12_14;
            nums12[7] = H_14_16;
            nums12[8] = H_16_18;
            nums12[9] = H_18_20;
            nums12[10] = H_20_22;
            nums12[11] = H_22_24;
            calcMaxMin();
            calcHigh();
        }

    }
}
