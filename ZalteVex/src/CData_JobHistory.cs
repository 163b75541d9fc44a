/*
 * Holds job run history records for display, plus a container that numbers and sorts them. Each
 * record keeps raw times and state, and the Moni properties turn these into display text, hiding
 * times that were never set. The container gives each new record a running number and sorts its
 * list lazily on the first read.
 */
namespace ZalteVex
{
    using FensaNia;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class CDataJobHistory
    {
        private string tccName;
        private string jobName;
        private EJobRunState runState;
        private string runResult;
        private DateTime inqTime;
        private DateTime beginTime;
        private DateTime endTime;
        private string runAgent;

        public string TccName
        {
            get { return this.tccName; }
            set { this.tccName = value; }
        }

        public string JobName
        {
            get { return this.jobName; }
            set { this.jobName = value; }
        }

        public EJobRunState RunState
        {
            get { return this.runState; }
            set { this.runState = value; }
        }

        public string RunResult
        {
            get { return this.runResult; }
            set { this.runResult = value; }
        }

        public DateTime InqTime
        {
            get { return this.inqTime; }
            set { this.inqTime = value; }
        }

        public DateTime BeginTime
        {
            get { return this.beginTime; }
            set { this.beginTime = value; }
        }

        public DateTime EndTime
        {
            get { return this.endTime; }
            set { this.endTime = value; }
        }

        public string RunAgent
        {
            get { return this.runAgent; }
            set { this.runAgent = value; }
        }

        public int CostTime
        {
            // Whole seconds between begin and end, truncated; e.g. 10:00:00 to 10:01:30.5 gives
            // 90. The result is negative if end is earlier than begin.
            get { return (int)(this.endTime - this.beginTime).TotalSeconds; }
        }

        public string CurrCostTime
        {
            get
            {
                return PubBase.base_GetStrDateTime(this.CostTime);
            }
        }

        public string MoniStartTime
        {
            get
            {
                // A default DateTime has an OLE date of 0, so values under 10 days past the OLE
                // epoch are treated as not set and shown as empty.
                if (this.beginTime.ToOADate() < 10)
                {
                    return string.Empty;
                }

                return this.beginTime.ToString();
            }
        }

        public string MoniEndTime
        {
            get
            {
                if (this.endTime.ToOADate() < 10)
                {
                    return string.Empty;
                }

                return this.endTime.ToString();
            }
        }

        public string MoniInQueTime
        {
            get
            {
                if (this.inqTime.ToOADate() < 10)
                {
                    return string.Empty;
                }

                return this.inqTime.ToString();
            }
        }

        public string MoniRunState
        {
            get
            {
                // The job state is first mapped to a monitor state, and that state's description
                // is shown.
                return MoniStateConvert.ConvertJobStateToMoniState(this.runState).GetDescription();
            }
        }

        /// <summary>
        /// The container sets this when the record is added, counting from 1.
        /// </summary>
        public int RN { get; set; }
    }

    public class CDataJobHistoryContainer
    {
        /// <summary>
        /// Only Clear resets this, so records added after the first read of List stay at the end,
        /// unsorted.
        /// </summary>
        private bool issorted;
        private List<CDataJobHistory> mList;
        private int rn = 1;

        public CDataJobHistoryContainer()
        {
            this.mList = new List<CDataJobHistory>();
        }

        public List<CDataJobHistory> List
        {
            get
            {
                if (!this.issorted)
                {
                    this.issorted = true;
                    // OrderBy is stable, so the chain sorts by EndTime newest first, then ties by
                    // JobName, then by TccName.
                    this.mList = this.mList.OrderBy(c => c.TccName).OrderBy(c => c.JobName).OrderByDescending(c => c.EndTime).ToList();
                }

                return this.mList;
            }
        }
        public void Clear()
        {
            // Restarts numbering at 1 and turns lazy sorting back on.
            this.rn = 1;
            this.issorted = false;
            this.mList.Clear();
        }

        public void Add(CDataJobHistory msg)
        {
            // A record already present according to == is skipped and does not use up a number.
            if (this.mList.Exists(c => c == msg)) 
            {
                return;
            }

            msg.RN = this.rn++;
            this.mList.Add(msg);
        }
    }
}
