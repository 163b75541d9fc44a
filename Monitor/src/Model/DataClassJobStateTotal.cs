/*
 * Defines plain row types for job-state statistics: a generic total row that keeps the counted
 * object in Info, with a row number and one count per monitor state, and a grouping key for
 * label-based statistics. Neither type notifies changes, so values are filled in before rows are
 * bound.
 */
namespace Monitor.Model
{
    /// <summary>
    /// 一行作业状态统计：统计对象(Info)、序号与各监控状态的作业数
    /// </summary>
    public class DataClassJobStateTotal<T>
    {
        public DataClassJobStateTotal(T info)
        {
            Info = info;
        }

        public T Info { get; private set; }
        public int RN { get; set; }
        public int NorunCount { get; set; }
        public int WaitingUserCount { get; set; }
        public int WaitingCount { get; set; }
        public int RunningCount { get; set; }
        public int ErrorCount { get; set; }
        public int FailCount { get; set; }
        public int SuccessCount { get; set; }
        public int IgnoreErrCount { get; set; }
        public int OtherCount { get; set; }
        /// <summary>
        /// Set by the caller, not summed here from the other counts.
        /// </summary>
        public int TotalCount { get; set; }
    }

    /// <summary>
    /// 标签口径统计的分组键：工程、容器、容器运行状态与类型、监控标签
    /// </summary>
    public class DataClassMoniTitle
    {
        public string AppName { get; set; }
        public string FlowName { get; set; }
        public string MoniTitle { get; set; }
        public string Moniflowstate { get; set; }
        public string Moniflowtype { get; set; }
    }
}
