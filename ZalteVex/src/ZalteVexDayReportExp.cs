/*
 * Holds one job exception entry for the day report: the TCC and job, when the exception happened
 * and when it was dealt with, an integer count, the handling type, and the handling user's ID and
 * name. Every member is a plain get/set pair with no checks.
 */
using System;
using FensaNia;

namespace ZalteVex
{
    /// <summary>
    /// JOB执行异常
    /// </summary>
    public class ZalteVexDayReportExp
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

        /// <summary>
        /// Dealtime is a non-nullable DateTime, so an entry not yet dealt with shows
        /// DateTime.MinValue instead of null.
        /// </summary>
        private DateTime dealtime;
        public DateTime Dealtime
        {
            get { return dealtime; }
            set { dealtime = value; }
        }

        private int xyhs;
        public int Xyhs
        {
            get { return xyhs; }
            set { xyhs = value; }
        }

        /// <summary>
        /// Dealflag holds the enum's zero value until it is set.
        /// </summary>
        private EExpJobUserDealType dealflag;
        public EExpJobUserDealType Dealflag
        {
            get { return dealflag; }
            set { dealflag = value; }
        }

        private string dealuser;
        public string Dealuser
        {
            get { return dealuser; }
            set { dealuser = value; }
        }

        private string dealname;
        public string Dealname
        {
            get { return dealname; }
            set { dealname = value; }
        }
    }
}
