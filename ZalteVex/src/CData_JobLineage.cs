/*
 * Builds, for one job, the list of jobs that precede it and the list of jobs that follow it by
 * walking the job tree of its module node by node. The constructor finds the job's node, then
 * fills Parent by stepping backward with GetPrevNodeInModulXml and Children by stepping forward
 * with GetNextNodeInModulXml, adding each job node met on the way. The step functions descend into
 * groups, into modules named by include jobs and into sub-flows named by flow jobs. At a container
 * root they climb out to the job that refers to that module or sub-flow. Inside a parallel group
 * that encloses the starting job, the walk leaves the group instead of visiting its sibling
 * branches, and the ID lists in Lean and Ostr then adjust the result.
 */
using System.Collections.Generic;
using System.Linq;
using FensaNia;

namespace ZalteVex
{
    public class CData_JobLineage
    {
        /// <summary>
        /// Node of mJob in its own container, set once in the constructor; both step functions use
        /// it as the anchor for the parallel-group check.
        /// </summary>
        private CTreeListNode<CData_Job> CurrJobNode = null;
        /// <summary>
        /// Jobs in the order the backward walk meets them, nearest first, with jobs named in Lean
        /// placed at the front.
        /// </summary>
        public List<CData_Job> Parent { get; set; }
        public List<CData_Job> Children { get; set; }
        private CData_Job mJob = null;

        public CData_JobLineage(CData_Job _job)
        {
            Parent = new List<CData_Job>();
            Children = new List<CData_Job>();
            mJob = _job;
            // Must be set before CalcParent and CalcChildren run, because both start their walk
            // from this node.
            CurrJobNode = mJob.Parent.FindNodeByJob(mJob);
            CalcParent();
            CalcChildren();
        }

        private void CalcParent()
        {
            // The walk starts at the job's own node, so when that is a job node the job itself
            // becomes the first entry of Parent.
            CTreeListNode<CData_Job> currNode = CurrJobNode;
            int parallelcount = 0;
            while (currNode != null)
            {
                // Only job nodes are collected; groups, comments and nodes without data are passed
                // through so the walk can continue from them.
                if (currNode.Data != null && currNode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    bool isparallel = false;
                    // Climbs the ancestors of the current node's parent and of the last collected
                    // job's node, looking for a shared ancestor whose run attribute is parallel.
                    // The result only decides whether parallelcount grows; the job is added either
                    // way.
                    if (Parent.Count > 0)
                    {
                        CData_Job temp = Parent[Parent.Count - 1];
                        if (temp.Parent != null)
                        {
                            CTreeListNode<CData_Job> tempNode = temp.Parent.FindNodeByJob(temp);
                            CTreeListNode<CData_Job> currNode2 = currNode.Parent;
                            while (currNode2.Parent != null)
                            {
                                while (tempNode.Parent != null)
                                {
                                    if (tempNode.Parent == currNode2.Parent && tempNode.Parent.Data != null && tempNode.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                                    {
                                        isparallel = true;
                                        break;
                                    }
                                    tempNode = tempNode.Parent;
                                }
                                if (isparallel)
                                {
                                    break;
                                }
                                currNode2 = currNode2.Parent;
                            }
                        }
                    }
                    if (!isparallel)
                    {
                        parallelcount++;
                    }
                    Parent.Add(currNode.Data);
                }
                // The loop ends when the step function returns null.
                currNode = GetPrevNodeInModulXml(currNode);
            }
            // Lean holds comma-separated job IDs, looked up four Parent levels above the job. Each
            // found job not yet listed is inserted at index 0, so "12,7" puts job 7 ahead of job
            // 12. Empty segments, as in "12,,7", are skipped, and a non-numeric segment makes
            // int.Parse throw out of the constructor.
            if (!string.IsNullOrEmpty(mJob.Lean))
            {
                string[] leanArr = mJob.Lean.Split(',');
                if (leanArr != null && leanArr.Length > 0)
                {
                    for (int i = 0; i < leanArr.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(leanArr[i]))
                        {
                            CData_Job leanJob = this.mJob.Parent.Parent.Parent.Parent.GetJobByID(int.Parse(leanArr[i]));
                            if (leanJob != null && Parent.FirstOrDefault(c => c == leanJob) == null)
                                Parent.Insert(0, leanJob);
                        }
                    }
                }
            }
            // Ostr is applied after Lean, so an ID present in both strings is left out of Parent.
            // Only the first matching entry is removed.
            if (!string.IsNullOrEmpty(mJob.Ostr))
            {
                string[] ostrArr = mJob.Ostr.Split(',');
                if (ostrArr != null && ostrArr.Length > 0)
                {
                    for (int i = 0; i < ostrArr.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(ostrArr[i]))
                        {
                            CData_Job ostrJob = this.mJob.Parent.Parent.Parent.Parent.GetJobByID(int.Parse(ostrArr[i]));
                            if (ostrJob != null)
                            {
                                CData_Job temp = Parent.FirstOrDefault(c => c == ostrJob);
                                if (temp != null) Parent.Remove(temp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the node to visit before node, or null to end the walk. With a previous sibling
        /// it may leave an enclosing parallel group, enter an include or flow target, or descend
        /// into a group; without one it climbs to the parent; at a container root it jumps to the
        /// job that refers to this module or sub-flow.
        /// </summary>
        private CTreeListNode<CData_Job> GetPrevNodeInModulXml(CTreeListNode<CData_Job> node)
        {
            if (node.Prev != null)
            {
                // If node's parent is an ancestor of the starting job and runs in parallel, its
                // other branches run alongside that job, so the walk returns the group node itself
                // and skips them.
                CTreeListNode<CData_Job> currNode = CurrJobNode.Parent;
                while (currNode != null)
                {
                    if (currNode == node.Prev.Parent && node.Parent.Data != null && node.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                    {
                        return node.Prev.Parent;
                    }
                    currNode = currNode.Parent;
                }
                CData_Job tempJob = node.Prev.Data;
                if (tempJob.NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    if (tempJob.TypeName == "flow") //子流程
                    {
                        // A flow job points to a sub-flow by ProgName; the walk continues from the
                        // deepest last node of that sub-flow's start module, so its jobs are
                        // listed as predecessors.
                        CData_Flow subFlow = tempJob.Parent.Parent.Parent.Parent.Parent.GetByName(tempJob.ProgName);
                        if (subFlow != null) return LastLeaf(subFlow.StartModul.DataContainer_Job.RootNode().TailChild);
                    }
                    else if (tempJob.TypeName == "include") //模块
                    {
                        // An include job names a module in the same container; the walk continues
                        // from that module's deepest last node.
                        CData_Modul mdl = tempJob.Parent.Parent.Parent.GetByName(tempJob.Name);
                        if (mdl != null) return LastLeaf(mdl.DataContainer_Job.RootNode().TailChild);
                    }
                    // Also reached when a flow or include target is not found, so the referring
                    // job is then visited as an ordinary job.
                    return node.Prev;
                }
                else if (tempJob.NodeAttr == EJobNodeAttr.jnaGroupNode)
                {
                    // An empty group is returned as is; otherwise the walk lands on its deepest
                    // last descendant, e.g. group G containing H containing J2 returns J2, so the
                    // group's contents are visited from the end.
                    if (node.Prev.ChildCount == 0) return node.Prev;
                    CTreeListNode<CData_Job> lastChild = node.Prev.TailChild;
                    while (lastChild.TailChild != null)
                    {
                        lastChild = lastChild.TailChild;
                    }
                    return lastChild;
                }
                else if (tempJob.NodeAttr == EJobNodeAttr.jnaComment)
                {
                    return node.Prev; //注释
                }
            }
            else if (node.Parent != null)
            {
                // With no earlier sibling the enclosing node is visited next, and the walk
                // continues from its own previous sibling.
                return node.Parent;
            }
            else if (node == node.TailChild.Data.Parent.RootNode())
            {
                // When LastModul is set, the walk resumes at the job in that module whose name
                // equals this module's ModulName.
                CData_Modul lastModul = node.TailChild.Data.Parent.Parent.LastModul;
                if (lastModul != null)
                {
                    CData_Job subJob = lastModul.DataContainer_Job.GetByName(node.TailChild.Data.Parent.Parent.ModulName);
                    return lastModul.DataContainer_Job.FindNodeByJob(subJob);
                }
                else
                {
                    // Otherwise, for a sub-flow, every module of every flow in the enclosing flow
                    // container is searched for a job whose ProgName equals this sub-flow's
                    // FlowName, and the walk resumes at the first match.
                    CData_Flow subFlow = node.TailChild.Data.Parent.Parent.Parent.Parent;
                    if (subFlow.IsSubFlow)
                    {
                        foreach (CData_Flow fl in subFlow.Parent.Parent.DataContainer_Flow.List)
                        {
                            foreach (CData_Modul md in fl.DataContainer_Modul.List)
                            {
                                CData_Job job = md.DataContainer_Job.JobNodes().FirstOrDefault(c => c.ProgName == subFlow.FlowName);
                                if (job != null)
                                {
                                    return md.DataContainer_Job.FindNodeByJob(job);
                                }
                            }
                        }
                    }
                }
            }
            // Also reached for a previous sibling of any other node kind and when no calling job
            // is found, which ends the backward walk.
            return null;
        }

        /// <summary>
        /// Follows TailChild links to the deepest last descendant; a null node gives null and a
        /// childless node is returned unchanged.
        /// </summary>
        private static CTreeListNode<CData_Job> LastLeaf(CTreeListNode<CData_Job> node)
        {
            while (node != null && node.TailChild != null) node = node.TailChild;
            return node;
        }

        /// <summary>
        /// Follows FirstChild links to the deepest first descendant; a null node gives null and a
        /// childless node is returned unchanged.
        /// </summary>
        private static CTreeListNode<CData_Job> FirstLeaf(CTreeListNode<CData_Job> node)
        {
            while (node != null && node.FirstChild != null) node = node.FirstChild;
            return node;
        }

        /// <summary>
        /// Mirror of CalcParent that walks forward with GetNextNodeInModulXml; Lean is not applied
        /// here, but Ostr IDs are removed from Children the same way.
        /// </summary>
        private void CalcChildren()
        {
            // As in CalcParent, the starting job itself is the first entry when its node is a job
            // node.
            CTreeListNode<CData_Job> currNode = CurrJobNode;
            int parallelcount = 0;
            while (currNode != null)
            {
                if (currNode.Data != null && currNode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    bool isparallel = false;
                    if (Children.Count > 0)
                    {
                        CData_Job temp = Children[Children.Count - 1];
                        if (temp.Parent != null)
                        {
                            CTreeListNode<CData_Job> tempNode = temp.Parent.FindNodeByJob(temp);
                            CTreeListNode<CData_Job> currNode2 = currNode.Parent;
                            while (currNode2.Parent != null)
                            {
                                while (tempNode.Parent != null)
                                {
                                    if (tempNode.Parent == currNode2.Parent && tempNode.Parent.Data != null && tempNode.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                                    {
                                        isparallel = true;
                                        break;
                                    }
                                    tempNode = tempNode.Parent;
                                }
                                if (isparallel)
                                {
                                    break;
                                }
                                currNode2 = currNode2.Parent;
                            }
                        }
                    }
                    if (!isparallel)
                    {
                        parallelcount++;
                    }
                    Children.Add(currNode.Data);
                }
                currNode = GetNextNodeInModulXml(currNode);
            }

            if (!string.IsNullOrEmpty(mJob.Ostr))
            {
                string[] ostrArr = mJob.Ostr.Split(',');
                if (ostrArr != null && ostrArr.Length > 0)
                {
                    for (int i = 0; i < ostrArr.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(ostrArr[i]))
                        {
                            CData_Job ostrJob = this.mJob.Parent.Parent.Parent.Parent.GetJobByID(int.Parse(ostrArr[i]));
                            if (ostrJob != null)
                            {
                                CData_Job temp = Children.FirstOrDefault(c => c == ostrJob);
                                if (temp != null) Children.Remove(temp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forward counterpart of GetPrevNodeInModulXml: it uses Next instead of Prev and
        /// FirstChild instead of TailChild, and enters sub-flows and modules at their deepest first
        /// node.
        /// </summary>
        private CTreeListNode<CData_Job> GetNextNodeInModulXml(CTreeListNode<CData_Job> node)
        {
            if (node.Next != null)
            {
                CTreeListNode<CData_Job> currNode = CurrJobNode.Parent;
                while (currNode != null)
                {
                    if (currNode == node.Next.Parent && node.Parent.Data != null && node.Parent.Data.RunAttr == EJobRunAttr.jraParallel)
                    {
                        return node.Next.Parent;
                    }
                    currNode = currNode.Parent;
                }
                CData_Job tempJob = node.Next.Data;
                if (tempJob.NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    if (tempJob.TypeName == "flow") //子流程
                    {
                        // The walk enters a sub-flow at the deepest first node of its start
                        // module, so the sub-flow's jobs are listed as successors.
                        CData_Flow subFlow = tempJob.Parent.Parent.Parent.Parent.Parent.GetByName(tempJob.ProgName);
                        if (subFlow != null) return FirstLeaf(subFlow.StartModul.DataContainer_Job.RootNode().FirstChild);
                    }
                    else if (tempJob.TypeName == "include") //模块
                    {
                        // An include job is entered at the deepest first node of the module named
                        // by the job's Name.
                        CData_Modul mdl = tempJob.Parent.Parent.Parent.GetByName(tempJob.Name);
                        if (mdl != null) return FirstLeaf(mdl.DataContainer_Job.RootNode().FirstChild);
                    }
                    return node.Next;
                }
                else if (tempJob.NodeAttr == EJobNodeAttr.jnaGroupNode)
                {
                    // An empty group is returned as is; otherwise the walk lands on its deepest
                    // first descendant, so the group's contents are visited from the start.
                    if (node.Next.ChildCount == 0) return node.Next;
                    CTreeListNode<CData_Job> firstChild = node.Next.FirstChild;
                    while (firstChild.FirstChild != null)
                    {
                        firstChild = firstChild.FirstChild;
                    }
                    return firstChild;
                }
                else if (tempJob.NodeAttr == EJobNodeAttr.jnaComment)
                {
                    return node.Next; //注释
                }
                // Unlike the backward step, a next sibling of any other node kind is still
                // returned, so the forward walk goes on past it.
                return node.Next;
            }
            else if (node.Parent != null)
            {
                // With no later sibling the enclosing node is visited next, and the walk continues
                // from its own next sibling.
                return node.Parent;
            }
            else if (node == node.TailChild.Data.Parent.RootNode())
            {
                // Same exit as the backward step: the job in LastModul that names this module or,
                // for a sub-flow, the first job anywhere whose ProgName matches its FlowName.
                CData_Modul lastModul = node.TailChild.Data.Parent.Parent.LastModul;
                if (lastModul != null)
                {
                    CData_Job subJob = lastModul.DataContainer_Job.GetByName(node.TailChild.Data.Parent.Parent.ModulName);
                    return lastModul.DataContainer_Job.FindNodeByJob(subJob);
                }
                else
                {
                    CData_Flow subFlow = node.TailChild.Data.Parent.Parent.Parent.Parent;
                    if (subFlow.IsSubFlow)
                    {
                        foreach (CData_Flow fl in subFlow.Parent.Parent.DataContainer_Flow.List)
                        {
                            foreach (CData_Modul md in fl.DataContainer_Modul.List)
                            {
                                CData_Job job = md.DataContainer_Job.JobNodes().FirstOrDefault(c => c.ProgName == subFlow.FlowName);
                                if (job != null)
                                {
                                    return md.DataContainer_Job.FindNodeByJob(job);
                                }
                            }
                        }
                    }
                }
            }
            // Reached when a root has no referring job, which ends the forward walk.
            return null;
        }


    }
}
