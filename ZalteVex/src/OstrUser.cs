/*
 * Plain holder of the app, flow and job names that identify one user of a resource. CData_OstrInfo
 * compares users by all three names, so these values, not object identity, decide whether two
 * users count as the same.
 */
using System;

namespace ZalteVex
{
    [Serializable]
    public class OstrUser
    {
        private string mAppName;
        /// <summary>
        /// 应用名
        /// </summary>
        public string AppName
        {
            get { return mAppName; }
            set { mAppName = value; }
        }
        private string mFlowName;
        /// <summary>
        /// 流程名
        /// </summary>
        public string FlowName
        {
            get { return mFlowName; }
            set { mFlowName = value;}
        }
        private string mJobName;
        /// <summary>
        /// 任务名
        /// </summary>
        public string JobName
        {
            get { return mJobName; }
            set { mJobName = value; }
        }
    }
}
