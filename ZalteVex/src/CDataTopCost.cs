/*
 * Describes one job run for a duration ranking: its TccName and job name, when it was requested,
 * started and ended, how long it took and its run state. All of these are plain settable fields.
 */
using System;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 作业耗时统计.
    /// </summary>
    public class CDataTopCost
    {
        private string tccName;
        private string jobName; 
        /// <summary>
        /// The three times stay at DateTime.MinValue until they are set.
        /// </summary>
        private DateTime inqTime; 
        private DateTime beginTime; 
        private DateTime endTime; 
        /// <summary>
        /// CurrTC is the value CDataTopCostContainer scales its axis from. It is set on its own and
        /// is not derived here from BeginTime and EndTime.
        /// </summary>
        private int currTC; 
        /// <summary>
        /// RunState is a bare int, and this class defines no meaning for its values.
        /// </summary>
        private int runState;
        /// <summary>
        /// 分片名称.
        /// </summary>
        public string TccName
        {
            get { return tccName; }
            set { tccName = value; }
        }
        /// <summary>
        /// 作业名称.
        /// </summary>
        public string JobName
        {
            get { return jobName; }
            set { jobName = value; }
        }
        /// <summary>
        /// 发起时间.
        /// </summary>
        public DateTime InqTime
        {
            get { return inqTime; }
            set { inqTime = value; }
        }
        /// <summary>
        /// 开始时间.
        /// </summary>
        public DateTime BeginTime
        {
            get { return beginTime; }
            set { beginTime = value; }
        }
        /// <summary>
        /// 结束时间.
        /// </summary>
        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        /// <summary>
        /// 耗费时间.
        /// </summary>
        public int CurrTC
        {
            get { return currTC; }
            set { currTC = value; }
        }
        /// <summary>
        /// 作业状态.
        /// </summary>
        public int RunState
        {
            get { return runState; }
            set { runState = value; }
        }

        /// <summary>
        /// 用于CTL端更新ZTE显示.
        /// </summary>
        public int RN { get; set; }
    }
}
