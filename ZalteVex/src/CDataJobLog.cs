/*
 * Pairs a log text with its end time and also offers that time as a fixed-format string.
 */
using System;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 作业日志.
    /// </summary>
    public class CDataJobLog
    {
        private DateTime endTime;
        private string logText;
        /// <summary>
        /// 结束时间.
        /// </summary>
        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        /// <summary>
        /// 日志详细.
        /// </summary>
        public string LogText
        {
            get { return logText; }
            set { logText = value; }
        }
        /// <summary>
        /// 单位时间.
        /// </summary>
        public string TimePoint
        {
            // HH is the 24-hour clock, so 2:05:09 pm gives 14:05:09 in the time part. An unset
            // EndTime formats as DateTime.MinValue.
            get { return endTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
    }
}
