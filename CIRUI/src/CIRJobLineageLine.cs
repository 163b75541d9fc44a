/*
 * Pairs a lineage-graph job with its tree node, looked up once through the job's Parent at
 * construction; DrawLine runs the parent pass before the child pass.
 */
using ZalteVex;
using FensaNia;
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    public class CIRJobLineageLine
    {
        /// <summary>
        /// 血缘关系图当前任务
        /// </summary>
        public CData_Job mJob;

        /// <summary>
        /// 血缘关系图当前任务节点
        /// </summary>
        public CTreeListNode<ZalteVex.CData_Job> JobNode;

        public void DrawLine()
        {
            DrawParentLine();
            DrawChildrenLine();
        }

        void DrawParentLine()
        {
        }

        void DrawChildrenLine()
        {
        }

        public void HideLine()
        {
        }

        public CIRJobLineageLine(CData_Job job)
        {
            mJob = job;
            // job.Parent must be set, as it is dereferenced here; JobNode is fixed at construction
            // and not refreshed if the tree changes.
            JobNode = job.Parent.FindNodeByJob(job);
        }
    }
}
