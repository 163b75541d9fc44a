/*
 * Turns a list of time window records into numbered grid rows, newest first. Each row's bar value
 * is its cost time as a percentage of the largest cost in the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TimeWindow
{
    public class TimeWindowGridViewModel
    {
         public double MaxCostTime { get; private set; }

        public List<TimeWindowGridModel> List { get; private set; }

        public TimeWindowGridViewModel(List<ZalteVexTimeWindowStruct> list)
        {
            this.List = new List<TimeWindowGridModel>();

            this.MaxCostTime = 0;

            // On null or empty input the view model keeps an empty List and a MaxCostTime of 0.
            if (list == null || list.Count == 0) return;


            // The largest cost is found before the loop because every row's Progress is scaled
            // against it.
            this.MaxCostTime = list.Max(c => c.Currcusttime);

            int RN = 1;
            // RN counts up from 1 in order of descending begin time, so the latest run gets RN 1.
            foreach (var item in list.OrderByDescending(c => c.Begintime))
            {
                var t = new TimeWindowGridModel()
                {
                    FlowName  = item.Flowname,
                    BeginTime = item.Begintime,
                    EndTime = item.Endtime,
                    CostTime = item.Currcusttime,
                    Progress = item.Currcusttime / (double)MaxCostTime * 100,
                    RN = RN++
                };

                this.List.Add(t);
            }
        }

    }
}
