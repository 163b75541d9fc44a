/*
 * Turns one time window row into star-sized grid column widths for two bars, the real run and the
 * expected run, plus a percentage label.
 */
using System;
using System.Windows;

namespace ZalteVex
{
    public class ZalteVexTimeBarViewModel
    {
        public string Percent { get; set; }

        public GridLength R_Left { get; set; }

        public GridLength R_Center { get; set; }

        public GridLength R_Right { get; set; }

        public GridLength P_Left { get; set; }

        public GridLength P_Center { get; set; }

        public GridLength P_Right { get; set; }

        /// <summary>
        /// Both bars are laid out against one shared span, from the earlier start to the later end,
        /// and each bar is split into left gap, bar and right gap in seconds. Example: expected
        /// 10:00–11:00 and real 10:15–11:30 give a span of 10:00–11:30, real widths 900:4500:0 and
        /// expected widths 0:3600:1800. Without both bars the widths keep their initial values and
        /// Percent stays "0.00%".
        /// </summary>
        public ZalteVexTimeBarViewModel(ZalteVexTimeWindowStruct data)
        {
            R_Left = new GridLength(0);
            R_Center = new GridLength(0);
            R_Right = new GridLength(0);
            P_Left = new GridLength(0);
            R_Left = new GridLength(0);
            P_Center = new GridLength(0);
            Percent = "0.00%";
            if (data.IsDrawExpectBar && data.IsDrawRealBar)
            {
                DateTime begin1 = data.Ygbegintime.Value;
                DateTime end1 = data.Ygendtime.Value;

                DateTime begin2 = data.Begintime.Value;
                DateTime end2 = data.Endtime.Value;



                DateTime begin = begin1;
                if (begin > begin2)
                    begin = begin2;

                DateTime end = end1;
                if (end2 > end)
                    end = end2;

                R_Left = new GridLength((begin2 - begin).TotalSeconds, GridUnitType.Star);
                R_Center = new GridLength((end2 - begin2).TotalSeconds, GridUnitType.Star);
                R_Right = new GridLength((end - end2).TotalSeconds, GridUnitType.Star);
                
                P_Left = new GridLength((begin1 - begin).TotalSeconds, GridUnitType.Star);
                P_Center = new GridLength((end1 - begin1).TotalSeconds, GridUnitType.Star);
                P_Right = new GridLength((end - end1).TotalSeconds, GridUnitType.Star);

                // IsDrawExpectBar needs an expected end, which exists only when Ygcusttime is
                // above zero, so this never divides by zero. Progress can pass 100%: 5400 elapsed
                // over 3600 expected formats as about 150.00%.
                double progress = (Convert.ToDouble(data.Currcusttime) / Convert.ToDouble(data.Ygcusttime));
                Percent = progress.ToString("p2");
            }
        }
    }
}
