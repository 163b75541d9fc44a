/*
 * Holds one running job row: TCC, module and job names, job type and description, a start time and
 * two integer durations. Every member is a plain get/set pair with no checks. The strings start as
 * null and Begintime reads DateTime.MinValue until it is set.
 */
using System;

namespace ZalteVex
{
    /// <summary>
    /// 执行job
    /// </summary>
    public class CDataRunningJob
    {
        private string tccname;
        public string Tccname
        {
            get { return tccname; }
            set { tccname = value; }
        }

        private string modulname;
        public string Modulname
        {
            get { return modulname; }
            set { modulname = value; }
        }

        private string jobname;
        public string Jobname
        {
            get { return jobname; }
            set { jobname = value; }
        }

        private string jobtype;
        public string Jobtype
        {
            get { return jobtype; }
            set { jobtype = value; }
        }

        private string jobdesc;
        public string Jobdesc
        {
            get { return jobdesc; }
            set { jobdesc = value; }
        }

        /// <summary>
        /// Ygcosttime and Yglasttime are bare integers; their unit is fixed by the code that fills
        /// them, not here.
        /// </summary>
        private int ygcosttime;
        public int Ygcosttime
        {
            get { return ygcosttime; }
            set { ygcosttime = value; }
        }

        private DateTime begintime;
        public DateTime Begintime
        {
            get { return begintime; }
            set { begintime = value; }
        }

        private int yglasttime;
        public int Yglasttime
        {
            get { return yglasttime; }
            set { yglasttime = value; }
        }
    }
}
