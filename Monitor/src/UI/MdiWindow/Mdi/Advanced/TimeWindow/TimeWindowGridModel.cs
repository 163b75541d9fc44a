/*
 * Holds one row of the time window grid: a flow's name, its rank, its begin and end times, its
 * cost time and a bar percentage.
 */
using System;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TimeWindow
{
    public class TimeWindowGridModel
    {
        public string FlowName { get; set; }
        public int RN { get; set; }

        public DateTime? BeginTime { get; set; }

        public DateTime? EndTime { get; set; }
        public string RunAgent { get; set; }

        public double Progress { get; set; }

        public int CostTime { get; set; }



    }
}
