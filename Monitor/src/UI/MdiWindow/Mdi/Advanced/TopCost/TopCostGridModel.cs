/*
 * Holds one row of the top cost grid: a job's rank, run times, cost and bar value, keyed by
 * TccName and JobName.
 */
using System;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TopCost
{
    public class TopCostGridModel
    {
        public int RN { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }
        public string RunAgent { get; set; }

        public double Progress { get; set; }

        public int CostTime { get; set; }

        public string TccName { get; set; }

        public string JobName { get; set; }

        /// <summary>
        /// Looks up the job again through Global.ZalteVex on every read, using the current TccName
        /// and JobName.
        /// </summary>
        public ZalteVex.CData_Job Job
        {
            get
            {
                return Global.ZalteVex.GetDataObject_Job(this.TccName, this.JobName);
            }
        }
    }
}
