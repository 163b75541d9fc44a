/*
 * Records how many times one job in one TccName failed. CDataTopExceptionContainer scales its
 * chart axis from this count.
 */
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 异常作业统计.
    /// </summary>
    public class CDataTopException
    {
        private string tccName; 
        private string jobName; 
        /// <summary>
        /// ErrCount has no lower bound, and a negative value makes the container's axis calculation
        /// throw FormatException.
        /// </summary>
        private int errCount; 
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
        /// 异常次数.
        /// </summary>
        public int ErrCount
        {
            get { return errCount; }
            set { errCount = value; }
        }

        /// <summary>
        /// 用于CTL端更新ZTE显示.
        /// </summary>
        public int RN { get; set; }
    }
}
