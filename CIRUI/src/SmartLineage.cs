/*
 * Works out, on demand, which jobs run before and after one selected job by walking its job tree
 * backward or forward. The walk enters flow, include and group nodes, leaves a modul that is
 * included or is a subflow, and skips the sibling branches of any parallel group that holds the
 * selected job. PrevJobs and NextJobs each build their list on first read by calling CalcParent or
 * CalcChildren. These call GetPrevNodeInModulXml or GetNextNodeInModulXml over and over until it
 * returns null. Each kept job gets a lineage index that rises by one per step, except that
 * neighbours under a common parallel parent share one index; afterwards Lean IDs add extra
 * predecessors and Ostr IDs remove listed jobs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalteVex;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// 智能操作所需的工序间的血统关系-当前选中工序的血统关系
    /// </summary>
    public class SmartLineage
    {
        /// <summary>
        /// Backing list for PrevJobs, where null means not yet computed; once built it is cached,
        /// so later changes to the tree do not show in it.
        /// </summary>
        private List<JobLineageModel> mPrevJobs;
        private List<JobLineageModel> mNextJobs;

        /// <summary>
        /// Node of CurrJob in its own container; both walks start here, and its ancestors decide
        /// which parallel group counts as the selected job's own.
        /// </summary>
        private CTreeListNode<CData_Job> CurrJobNode { get; set; }

        private CData_Job CurrJob { get; set; }

        /// <summary>
        /// 当前选中工序之前的工序
        /// </summary>
        public List<JobLineageModel> PrevJobs
        {
            get
            {
                // The list is assigned before CalcParent runs because CalcParent reads and fills
                // PrevJobs through this getter; while the field is still null, each read would
                // call CalcParent again without end.
                if (mPrevJobs == null)
                {
                    mPrevJobs = new List<JobLineageModel>();
                    CalcParent();
                }

                return mPrevJobs;
            }
        }

        /// <summary>
        /// 当前选中工序之后的工序
        /// </summary>
        public List<JobLineageModel> NextJobs
        {
            get
            {
                // Same lazy pattern as PrevJobs: the field must be non-null before CalcChildren
                // reads NextJobs.
                if (mNextJobs == null)
                {
                    mNextJobs = new List<JobLineageModel>();
                    CalcChildren();
                }

                return mNextJobs;
            }
        }

        //初始化
        public SmartLineage(CData_Job job)
        {
            this.CurrJob = job;
            // The job must have a Parent container, because the node is looked up through it.
            this.CurrJobNode = this.CurrJob.Parent.FindNodeByJob(this.CurrJob);
        }

        //计算当前选中工序的所有父级工序
        private void CalcParent()
        {
            //当前工序在Modul.xml中的父级
            CTreeListNode<CData_Job> parentNode = GetPrevNodeInModulXml(this.CurrJobNode);
            // The first kept job gets index 1, and the index rises only when a job is not in a
            // parallel group with the job added just before it.
            int index = 0;//血统序号
            while (parentNode != null)
            {
                // Only plain job nodes are listed; nodes of other NodeAttr values and the include,
                // flow, begin and end markers are walked through but never added.
                if (parentNode.Data != null
                    && parentNode.Data.NodeAttr == EJobNodeAttr.jnaJobNode
                    && parentNode.Data.TypeName != "include"
                    && parentNode.Data.TypeName != "flow"
                    && parentNode.Data.TypeName != "begin"
                    && parentNode.Data.TypeName != "end")
                {
                    //判断当前节点和上级节点是否同属于并行节点
                    //是则tag标记为true，否则为false
                    bool tag = false;
                    // The parallel check compares against the last job already added to PrevJobs.
                    if (this.PrevJobs.Count > 0)
                    {
                        //Modul.xml上一级上级节点,一直向上找
                        CData_Job job = this.PrevJobs[this.PrevJobs.Count - 1].Job;
                        if (job.Parent != null)
                        {
                            var modulNode = parentNode;
                            // Climbs both ancestor chains (each starting at the job itself) looking
                            // for a shared parent whose run attribute is parallel; if none is found
                            // before the root, tag stays false.
                            while (modulNode.Parent != null)
                            {
                                var parentModulNode = job.Parent.FindNodeByJob(job);
                                while (parentModulNode.Parent != null)
                                {
                                    if (parentModulNode.Parent == modulNode.Parent && parentModulNode.Parent.Data != null && parentModulNode.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                                    {
                                        tag = true;
                                        break;
                                    }

                                    parentModulNode = parentModulNode.Parent;
                                }

                                if (tag == true)
                                {
                                    break;
                                }

                                modulNode = modulNode.Parent;
                            }
                        }
                    }

                    // Example walking back over a parallel group whose branches yield C then B,
                    // then a plain job A: C gets 1, B shares a parallel parent with C so it also
                    // gets 1, and A gets 2.
                    if (tag == false)
                    {
                        index++;
                    }

                    //往PrevJobs集合添加jobmodel
                    this.PrevJobs.Add(new JobLineageModel(parentNode.Data, index));
                }

                //继续往上找，直至为空为止
                parentNode = GetPrevNodeInModulXml(parentNode);

            }
            //将当前工序leanJob添加至PrevJobs集合
            if (!string.IsNullOrEmpty(this.CurrJob.Lean))
            {
                // Lean holds comma-separated job IDs; empty pieces such as those from a trailing
                // comma are skipped, and int.Parse throws on a non-numeric piece.
                var leanIds = CurrJob.Lean.Split(',');
                if (leanIds != null && leanIds.Length > 0)
                {
                    foreach (var leanId in leanIds)
                    {
                        if (!string.IsNullOrEmpty(leanId))
                        {
                            // IDs are resolved through the object four Parent levels above
                            // CurrJob.
                            var leanJob = this.CurrJob.Parent.Parent.Parent.Parent.GetJobByID(int.Parse(leanId));
                            // A lean job the walk already reached is not added twice; new ones go
                            // to the front with index 0, ahead of every walked job.
                            if (leanJob != null && this.PrevJobs.FirstOrDefault(c => c.Job == leanJob) == null)
                            {
                                this.PrevJobs.Insert(0, new JobLineageModel(leanJob, 0));
                            }
                        }
                    }
                }
            }

            //移除与当前工序之间不存在血统关系的Ostr的父级工序
            if (!string.IsNullOrEmpty(this.CurrJob.Ostr))
            {
                // Ostr is handled after Lean, so an ID listed in both ends up removed; only the
                // first matching entry is taken out.
                var ostrIds = this.CurrJob.Ostr.Split(',');
                if (ostrIds != null && ostrIds.Length > 0)
                {
                    foreach (var ostrId in ostrIds)
                    {
                        if (!string.IsNullOrEmpty(ostrId))
                        {
                            var ostrJob = this.CurrJob.Parent.Parent.Parent.Parent.GetJobByID(int.Parse(ostrId));
                            if (ostrJob != null)
                            {
                                var jobModel = this.PrevJobs.FirstOrDefault(c=>c.Job==ostrJob);
                                if (jobModel != null)
                                {
                                    this.PrevJobs.Remove(jobModel);
                                }
                            }
                        }
                    }
                }
            }
        }

        //在Modul.xml上查找当前节点的父级工序
        private CTreeListNode<CData_Job> GetPrevNodeInModulXml(CTreeListNode<CData_Job> node)
        {
            // With a previous sibling the step normally goes to that sibling, or into it when it
            // is a flow, include or non-empty group.
            if (node.Prev != null)
            {
                //判断当前节点上级节点
                var pnode = this.CurrJobNode.Parent;
                // If node's parent is a parallel group that is also an ancestor of the selected
                // job, the group node itself is returned. The next step then moves to the group's
                // own previous sibling, so the selected job's parallel siblings never count as its
                // predecessors.
                while (pnode != null)
                {
                    if (pnode == node.Prev.Parent
                        && node.Parent.Data != null
                        && node.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                    {
                        return node.Prev.Parent;
                    }

                    pnode = pnode.Parent;
                }

                var prevNode = node.Prev;
                // A 子程序结束 node, a 子程序 node or any unlisted NodeAttr ends the backward walk by
                // returning null.
                switch (prevNode.Data.NodeAttr)
                {
                    case EJobNodeAttr.子程序结束:
                        return null;
                    case EJobNodeAttr.jnaJobNode:
                        if (prevNode.Data.TypeName == "flow")
                        {
                            // A flow job is entered at the last top-level node of the start modul
                            // of the flow named by its ProgName; if no such flow is found, the
                            // flow job itself is returned.
                            var flow = prevNode.Data.Parent.Parent.Parent.Parent.Parent.GetByName(prevNode.Data.ProgName);
                            if (flow != null)
                            {
                                return flow.StartModul.DataContainer_Job.RootNode().TailChild;
                            }
                        }
                        else if (prevNode.Data.TypeName == "include")
                        {
                            // An include job is entered the same way, at the last top-level node
                            // of the modul named by the job's Name.
                            var modul = prevNode.Data.Parent.Parent.Parent.GetByName(prevNode.Data.Name);
                            if (modul != null)
                            {
                                return modul.DataContainer_Job.RootNode().TailChild;
                            }
                        }
                        return prevNode;

                    case EJobNodeAttr.jnaGroupNode:
                        // A non-empty group is entered at its deepest last descendant, found by
                        // following TailChild down, so the walk then passes back through the
                        // group's contents in reverse order.
                        if (prevNode.ChildCount == 0)
                        {
                            return prevNode;
                        }
                        var p = prevNode.TailChild;
                        while (p.TailChild != null) { p = p.TailChild; }
                        return p;

                    case EJobNodeAttr.循环组结束:
                        return prevNode;

                    case EJobNodeAttr.子程序:
                    default:
                        return null;
                }
            }

            // With no previous sibling the walk climbs to the parent, whose own previous sibling
            // is tried next; the group parent itself is dropped by CalcParent's filter.
            if (node.Parent != null)
            {
                return node.Parent;
            }
            else
            {
                // At a container root the walk leaves the modul. It first goes back to the job in
                // LastModul named after this modul; failing that, for a subflow, it goes to the
                // first job in any flow whose ProgName equals this flow's name.
                if (node == node.TailChild.Data.Parent.RootNode())
                {
                    //Modul.xml存在include的情况
                    var lastModul = node.TailChild.Data.Parent.Parent.LastModul;
                    if (lastModul != null)
                    {
                        var job = lastModul.DataContainer_Job.GetByName(node.TailChild.Data.Parent.Parent.ModulName);
                        return lastModul.DataContainer_Job.FindNodeByJob(job);
                    }

                    //Modul.xml存在flow的情况（一个flow只有一个modul）
                    var subFlow = node.TailChild.Data.Parent.Parent.Parent.Parent;
                    if (subFlow.IsSubFlow)
                    {
                        foreach (var flow in subFlow.Parent.Parent.DataContainer_Flow.List)
                        {
                            foreach (var modul in flow.DataContainer_Modul.List)
                            {
                                var job = modul.DataContainer_Job.JobNodes().FirstOrDefault(c => c.ProgName == subFlow.FlowName);
                                if (job != null)
                                {
                                    return modul.DataContainer_Job.FindNodeByJob(job);
                                }
                            }
                        }
                    }
                }
            }

            // Null here ends the walk at the top of a modul that is neither reached through
            // LastModul nor a subflow.
            return null;
        }

        //计算当前选中工序的所有子级工序
        private void CalcChildren()
        {
            //当前工序在Modul.xml中的下级
            CTreeListNode<CData_Job> childNode = GetNextNodeInModulXml(this.CurrJobNode);
            //层级
            int index = 0;//血统序号
            // Mirrors CalcParent going forward: the first kept job gets index 1, consecutive jobs
            // under one parallel parent share an index, and no Lean jobs are added for successors.
            while (childNode != null)
            {
                if (childNode.Data != null
                    && childNode.Data.NodeAttr == EJobNodeAttr.jnaJobNode
                    && childNode.Data.TypeName != "include"
                    && childNode.Data.TypeName != "flow"
                    && childNode.Data.TypeName != "begin"
                    && childNode.Data.TypeName != "end")
                {
                    //判断当前节点和NextJobs集合中最后一个节点的上级节点是否同属于并行节点
                    //是则tag标记为true，否则为false
                    bool tag = false;
                    // Compares with the last job in NextJobs, climbing both ancestor chains for a
                    // common parallel parent as CalcParent does.
                    if (this.NextJobs.Count > 0)
                    {
                        //Modul.xml上一级节点的上级
                        CData_Job job = this.NextJobs[this.NextJobs.Count - 1].Job;
                        if (job.Parent != null)
                        {
                            var modulNode = childNode;

                            while (modulNode.Parent != null)
                            {
                                var lastParentModulNode = job.Parent.FindNodeByJob(job);
                                while (lastParentModulNode.Parent != null)
                                { 
                                    if (lastParentModulNode.Parent == modulNode.Parent && lastParentModulNode.Parent.Data != null && lastParentModulNode.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                                    {
                                        tag = true;
                                        break;
                                    }

                                    lastParentModulNode = lastParentModulNode.Parent;
                                }

                                if (tag == true)
                                {
                                    break;
                                }

                                modulNode = modulNode.Parent;
                            }
                        }
                    }

                    if (tag == false)
                    {
                        index++;
                    }

                    //往NextJobs集合添加
                    this.NextJobs.Add(new JobLineageModel(childNode.Data, index));
                }

                childNode = GetNextNodeInModulXml(childNode);
            }

            //移除与当前工序之间不存在血统关系的Ostr的父级工序
            if (!string.IsNullOrEmpty(this.CurrJob.Ostr))
            {
                // Ostr jobs are removed from the successors too, so an ID listed there is excluded
                // in both directions.
                var ostrIds = this.CurrJob.Ostr.Split(',');
                if (ostrIds != null && ostrIds.Length > 0)
                {
                    foreach (var ostrId in ostrIds)
                    {
                        if (!string.IsNullOrEmpty(ostrId))
                        {
                            var ostrJob = this.CurrJob.Parent.Parent.Parent.Parent.GetJobByID(int.Parse(ostrId));
                            if (ostrJob != null)
                            {
                                var jobModel = this.NextJobs.FirstOrDefault(c => c.Job == ostrJob);
                                if (jobModel != null)
                                {
                                    this.NextJobs.Remove(jobModel);
                                }
                            }
                        }
                    }
                }
            }
        }

        //在Modul.xml上查找当前节点的子级工序
        private CTreeListNode<CData_Job> GetNextNodeInModulXml(CTreeListNode<CData_Job> node)
        {
            // Forward counterpart of GetPrevNodeInModulXml: flows, includes and groups are entered
            // at their first node instead of their last.
            if (node.Next != null)
            {
                //判断当前节点上级节点
                var pnode = this.CurrJobNode.Parent;
                // Returning the parallel group that holds the selected job makes the next step go
                // to the group's next sibling, skipping the other branches.
                while (pnode != null)
                {
                    if (pnode == node.Next.Parent
                        && node.Parent.Data != null
                        && node.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                    {
                        return node.Next.Parent;
                    }

                    pnode = pnode.Parent;
                }

                var nextNode = node.Next;
                // Unlike the backward walk, every NodeAttr here returns a node, so a 子程序 or 子程序结束
                // node does not stop the forward walk.
                switch (nextNode.Data.NodeAttr)
                {
                    case EJobNodeAttr.子程序:
                        return nextNode;
                    case EJobNodeAttr.jnaJobNode:
                        if (nextNode.Data.TypeName == "flow")
                        {
                            var flow = nextNode.Data.Parent.Parent.Parent.Parent.Parent.GetByName(nextNode.Data.ProgName);
                            if (flow != null)
                            {
                                return flow.StartModul.DataContainer_Job.RootNode().FirstChild;
                            }
                        }
                        else if (nextNode.Data.TypeName == "include")
                        {
                            var modul = nextNode.Data.Parent.Parent.Parent.GetByName(nextNode.Data.Name);
                            if (modul != null)
                            {
                                return modul.DataContainer_Job.RootNode().FirstChild;
                            }
                        }
                        return nextNode;
                    case EJobNodeAttr.jnaGroupNode:
                        if (nextNode.ChildCount == 0)
                        {
                            return nextNode;
                        }
                        // A non-empty group is entered at its deepest first descendant, found by
                        // following FirstChild down.
                        var p = nextNode.FirstChild;
                        while (p.FirstChild != null) { p = p.FirstChild; }
                        return p;
                    case EJobNodeAttr.循环组结束:
                        return nextNode;
                    case EJobNodeAttr.子程序结束:
                    default:
                        return nextNode;
                }
            }

            // After a parent's last child the walk returns the parent, and the next step moves to
            // the parent's next sibling.
            if (node.Parent != null)
            {
                return node.Parent;
            }
            else
            {
                // Leaving a modul works as in the backward walk; the include or flow job found is
                // returned, so the walk goes on after it.
                if (node == node.TailChild.Data.Parent.RootNode())
                {
                    //Modul.xml存在include的情况
                    var lastModul = node.TailChild.Data.Parent.Parent.LastModul;
                    if (lastModul != null)
                    {
                        var job = lastModul.DataContainer_Job.GetByName(node.TailChild.Data.Parent.Parent.ModulName);
                        return lastModul.DataContainer_Job.FindNodeByJob(job);
                    }

                    //Modul.xml存在flow的情况（一个flow只有一个modul）
                    var subFlow = node.TailChild.Data.Parent.Parent.Parent.Parent;
                    if (subFlow.IsSubFlow)
                    {
                        foreach (var flow in subFlow.Parent.Parent.DataContainer_Flow.List)
                        {
                            foreach (var modul in flow.DataContainer_Modul.List)
                            {
                                var job = modul.DataContainer_Job.JobNodes().FirstOrDefault(c => c.ProgName == subFlow.FlowName);
                                if (job != null)
                                {
                                    return modul.DataContainer_Job.FindNodeByJob(job);
                                }
                            }
                        }
                    }
                }
            }

            // Null ends the forward walk at the end of a modul that is neither reached through
            // LastModul nor a subflow.
            return null;
        }
    }
}
