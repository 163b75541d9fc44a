/*
 * Carries a flag and a list of job run states between parts of the monitoring code; the list
 * starts empty in the constructor, so it is non-null unless a caller assigns null.
 */
using ZalteVex;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Monitor.UI
{
    public class MoniJobStateArgs
    {
        private bool isDeny;
        /// <summary>
        /// 任务运行状态集合
        /// </summary>
        private List<EJobRunState> jobRunStateList;

        public System.Collections.Generic.List<EJobRunState> JobRunStateList
        {
            get { return jobRunStateList; }
            // The setter replaces the list reference rather than copying its items.
            set { jobRunStateList = value; }
        }

        /// <summary>
        /// 是否放行:(放行表示为true,使用List中的内容控制任务)
        /// </summary>
        public bool IsDeny
        {
            get { return isDeny; }
            set { isDeny = value; }
        }

        public MoniJobStateArgs()
        {
            this.jobRunStateList = new List<EJobRunState>();
        }

    }
}
