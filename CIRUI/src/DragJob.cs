/*
 * Applies a drop onto a job tree held in a CDataContainer_Job. Drop resolves the target node and
 * the optional source node, refuses a target that is the source or lies inside it, and turns
 * Left/Right into a Top/Bottom drop beside a branch that MakeParallel finds or builds. It then
 * adds a job of TypeName, or moves the source with MoveTo. Null is returned whenever a lookup, an
 * add or a move fails.
 */
using System.Collections.Generic;
using FensaNia;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 把拖放（JobDropEventArgs）落实到模块的作业树上：有 TypeName 时新建该类型作业，有 SourceJob 时移动该作业。
    /// 以 PosJob 为参照：Top 之前，Bottom 之后，Center 放入组内末尾；
    /// Left/Right 与 BeginJob..EndJob（同一串行序列中的一段，缺省为 PosJob）并行，作为其上/下方的分支。
    /// </summary>
    public class DragJob
    {
        private readonly CDataContainer_Job mContainer;

        public DragJob(CDataContainer_Job container)
        {
            mContainer = container;
        }

        /// <summary>
        /// 返回新建或移动的作业；不能放置时返回 null
        /// </summary>
        public CData_Job Drop(JobDropEventArgs args)
        {
            if (args.PosJob == null)
                return null;
            CTreeListNode<CData_Job> pos = mContainer.FindNodeByJob(args.PosJob);
            CTreeListNode<CData_Job> src = args.SourceJob == null ? null : mContainer.FindNodeByJob(args.SourceJob);
            // A drop needs either a found source or a type name. If SourceJob is given but not
            // found in the container while TypeName is set, a new job is created instead.
            if (pos == null || (src == null && string.IsNullOrEmpty(args.TypeName)))
                return null;
            // Moving a job onto itself or into its own subtree would detach it from the tree, so
            // such drops return null.
            if (src != null && IsUnder(pos, src))
                return null;
            EJobInsertWay way = args.JobInsertWay;
            if (way == EJobInsertWay.Left || way == EJobInsertWay.Right)
            {
                pos = MakeParallel(args.BeginJob ?? args.PosJob, args.EndJob ?? args.PosJob, src);
                if (pos == null)
                    return null;
                // The target becomes the branch itself: Left inserts before it (Top) and Right
                // inserts after it (Bottom), which makes the new job a sibling branch in the
                // parallel group.
                way = way == EJobInsertWay.Left ? EJobInsertWay.Top : EJobInsertWay.Bottom;
            }
            if (src == null)
            {
                CTreeListNode<CData_Job> node = mContainer.Add(pos, way, args.TypeName);
                return node == null ? null : node.Data;
            }
            // MoveTo reports success as a bool, and only on success is the moved job returned.
            return mContainer.MoveTo(src, pos, way) ? src.Data : null;
        }

        /// <summary>
        /// 节点 node 是 ancestor 本身或其下级
        /// </summary>
        private static bool IsUnder(CTreeListNode<CData_Job> node, CTreeListNode<CData_Job> ancestor)
        {
            // The walk goes up the parents until it reaches the root's null parent.
            for (; node != null; node = node.Parent)
                if (node == ancestor)
                    return true;
            return false;
        }

        /// <summary>
        /// 把 begin..end 这一段放进一个并行组（多于一个节点时先包成串行组），返回这一段所成的分支节点；
        /// 已是并行组中的单个分支时直接返回它
        /// </summary>
        private CTreeListNode<CData_Job> MakeParallel(CData_Job beginJob, CData_Job endJob, CTreeListNode<CData_Job> src)
        {
            CTreeListNode<CData_Job> begin = mContainer.FindNodeByJob(beginJob);
            CTreeListNode<CData_Job> end = mContainer.FindNodeByJob(endJob);
            if (end == null)
                return null;
            // 终止作业是起始作业某一上级的后续同级节点：起始作业提升到与它同级
            while (begin != null && begin.Parent != end.Parent)
                begin = begin.Parent;
            // Begin is null when none of its ancestors shares end's parent. A null parent means
            // both sit at the top level with no group to wrap them, so the method gives up.
            if (begin == null || begin.Parent == null)
                return null;
            List<CTreeListNode<CData_Job>> range = new List<CTreeListNode<CData_Job>>();
            for (CTreeListNode<CData_Job> n = begin; ; n = n.Next)
            {
                // The walk follows Next from begin and gives up if end is never reached, or if the
                // source job overlaps any node of the range. For example, with siblings A, B, C
                // and begin A, end C, the range is [A, B, C].
                if (n == null || (src != null && IsUnder(n, src)) || IsUnder(src, n))
                    return null;
                range.Add(n);
                if (n == end)
                    break;
            }
            // A single node that is already a direct child of a parallel group is already a
            // branch, so it is reused as it is.
            if (range.Count == 1 && begin.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                return begin;
            // The new parallel group is inserted just before begin under the same parent, which
            // keeps the range's position in the sequence.
            CTreeListNode<CData_Job> parallel = mContainer.Add(begin, EJobInsertWay.Top, "parallel");
            if (parallel == null)
                return null;
            // A single node is moved into the group as its only branch (Center adds it at the
            // end).
            if (range.Count == 1)
                return mContainer.MoveTo(begin, parallel, EJobInsertWay.Center) ? begin : null;
            // For several nodes, a serial group inside the parallel group becomes the one branch.
            // Moving each node to its end keeps the original order.
            CTreeListNode<CData_Job> serial = mContainer.Add(parallel, EJobInsertWay.Center, "serial");
            if (serial == null)
                return null;
            foreach (CTreeListNode<CData_Job> n in range)
                mContainer.MoveTo(n, serial, EJobInsertWay.Center);
            return serial;
        }
    }
}
