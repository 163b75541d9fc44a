/*
 * Holds one failed-job entry for the day report: TCC name, job name, job description and when the
 * failure happened. All four members are plain get/set pairs, and Happentime reads
 * DateTime.MinValue until it is assigned.
 */
using System;

namespace ZalteVex
{
    /// <summary>
    /// JOB执行失败
    /// </summary>
    public class ZalteVexDayReportErr
    {
        private string tccname;
        public string Tccname
        {
            get { return tccname; }
            set { tccname = value; }
        }

        private string jobname;
        public string Jobname
        {
            get { return jobname; }
            set { jobname = value; }
        }

        private string jobdesc;
        public string Jobdesc
        {
            get { return jobdesc; }
            set { jobdesc = value; }
        }

        private DateTime happentime;
        public DateTime Happentime
        {
            get { return happentime; }
            set { happentime = value; }
        }
    }
}
