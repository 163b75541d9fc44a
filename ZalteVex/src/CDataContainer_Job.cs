/*
 * Manages the job tree of one module (the parent CData_Modul). Only nodes whose NodeAttr is group
 * or job count as jobs; other nodes are skipped by every lookup and navigation helper. Structural
 * edits (Add, Delete, MoveTo, SimplifyGroup) go through the underlying CTreeList. Most of them
 * then raise RelationChanged and move the current selection, which raises SelectChanged when the
 * selected job changes. Jobs registered through either Add overload have their own JobChanged
 * event routed through job_JobChanged, which may raise RelationChanged and then forwards the
 * change as this container's JobChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class CDataContainer_Job : IDisposable
    {
        /// <summary>
        /// Tree holding every node. The public Add overloads register group and job entries with
        /// this container, while JobDebugInfo and the helpers below filter out any other kind.
        /// </summary>
        private CTreeList<CData_Job> mJobTree;
        private EOptionState mOptionState;
        private CData_Modul mParent;
        /// <summary>
        /// Backing field for SelectedJob. It may point at a job that is no longer in the tree; the
        /// getter checks for that on each read.
        /// </summary>
        private CData_Job mSelectedJob;

        public CDataContainer_Job(CData_Modul parent)
        {
            mParent = parent;

            mJobTree = new CTreeList<CData_Job>();

            mOptionState = EOptionState.ostOpen;
        }

        public void Dispose()
        {
            // Empties the tree first, then drops the parent, the selection and every event
            // subscriber so handlers held by outside objects are released.
            Clear();

            mParent = null;
            mSelectedJob = null;

            RelationChanged = null;
            JobChanged = null;
            SelectChanged = null;
        }

        /// <summary>
        /// 作业变化事件，指示是否处理
        /// </summary>
        private bool mIsJobChangeEventActive = true;
        public bool IsJobChangeEventActive
        {
            get
            {
                return mIsJobChangeEventActive;
            }

            set
            {
                mIsJobChangeEventActive = value;
                // Pushes the flag down to every group and job node currently in the tree. Nodes
                // added later get true from Add, whatever this flag holds.
                this.AllNodes().ForEach(delegate(CData_Job c) { c.IsJobChangeEventActive = value; });
            }
        }

        /// <summary>
        /// 作业关系变化事件
        /// </summary>
        public event EventHandler RelationChanged;
        /// <summary>
        /// 作业属性变化事件
        /// </summary>
        public event EventHandler JobChanged;
        public event EventHandler SelectChanged;

        /// <summary>
        /// Raises JobChanged with the changed job as sender, not this container. It stays silent
        /// while IsJobChangeEventActive is false.
        /// </summary>
        private void OnJobChanged(CData_Job job, EventJobFieldValueChangeArgs args)
        {
            if (JobChanged != null && IsJobChangeEventActive)
                this.JobChanged(job, args);
        }

        private void OnSelectedChange()
        {
            if (SelectChanged != null)
                this.SelectChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handler attached to each registered job's JobChanged. A TypeName change to "serial" or
        /// "parallel" raises RelationChanged with empty args. A change of the lean field raises
        /// RelationChanged carrying the field-change args. In every case where the sender is a
        /// CData_Job, the change is then forwarded as JobChanged.
        /// </summary>
        private void job_JobChanged(object sender, EventArgs e)
        {
            CData_Job mysender = sender as CData_Job;
            if (mysender == null)
                return;

            EventJobFieldValueChangeArgs jobargs = e as EventJobFieldValueChangeArgs;
            if (jobargs.JobFieldID == EJobAttribute.TypeName)
            {
                if (jobargs.NewValue as string == "serial" || jobargs.NewValue as string == "parallel")
                {
                    if (RelationChanged != null)
                        this.RelationChanged(this, EventArgs.Empty);
                }

            }
            else if (jobargs.JobFieldID == EJobAttribute.lean)
            {
                string _p1 = mysender.Lean;
                if (RelationChanged != null)
                    this.RelationChanged(this, jobargs);
            }
            OnJobChanged(mysender, e as EventJobFieldValueChangeArgs);
        }

        /// <summary>
        /// For Add and Delete, the affected node goes into ChangeJobTreeNode. For Move it goes into
        /// ToPos. For example, Add passes the reference node as frompos and the newly created node
        /// as topos.
        /// </summary>
        private void OnRelationChanged(CTreeListNode<CData_Job> frompos, CTreeListNode<CData_Job> topos, EJobInsertWay insertway, ERelationChangeFlag flag)
        {
            if (RelationChanged != null)
            {
                if (flag != ERelationChangeFlag.Move)
                {
                    EventRelationChangedArgs relationargs_add = new EventRelationChangedArgs();
                    relationargs_add.ChangeJobTreeNode = topos;
                    relationargs_add.FromPos = frompos;
                    relationargs_add.RelationChangeFlag = flag;
                    relationargs_add.JobInsertWay = insertway;

                    this.RelationChanged(this, relationargs_add);
                }
                else
                {
                    EventRelationChangedArgs relationargs_move = new EventRelationChangedArgs();
                    relationargs_move.FromPos = frompos;
                    relationargs_move.ToPos = topos;
                    relationargs_move.RelationChangeFlag = flag;
                    relationargs_move.JobInsertWay = insertway;

                    this.RelationChanged(this, relationargs_move);
                }
            }
        }

        public object JobDebugInfo
        {
            get
            {
                // Flattens all group and job nodes into anonymous objects holding name, id, type
                // name and GXLean, meant for inspection in a debugger or grid.
                return (from item in mJobTree.AllNodeList.Where(s => s != null).Where(s => s.NodeAttr == EJobNodeAttr.jnaJobNode || s.NodeAttr == EJobNodeAttr.jnaGroupNode)
                       select new { Name = item.Name, ID = item.NodeID, TypeName = item.TypeName, GXLean = item.GXLean }).ToList();
            }
        }

        public EOptionState OptionState{get{return mOptionState;}}
        public CData_Modul Parent
        {
            get { return mParent; }
        }
        /// <summary>
        /// AppName, FlowName and ModulName read through to the parent module and are null once
        /// Dispose has cleared the parent.
        /// </summary>
        public string AppName { get{ return mParent!=null? mParent.AppName:null; } }
        public string FlowName { get{ return mParent!=null? mParent.FlowName:null; } }
        public string ModulName { get{ return mParent!=null? mParent.ModulName:null; } }

        public CTreeList<CData_Job> JobTree
        {
            get { return mJobTree; }
        }


        public CData_Job SelectedJob
        {
            get 
            {

                // Falls back to DefaultJob when nothing is selected or the stored job has been
                // removed from the tree. The fallback is stored without raising SelectChanged and
                // may itself be null.
                if (mSelectedJob == null || this.mJobTree.FindNode(mSelectedJob) == null)
                    mSelectedJob = DefaultJob;
                return mSelectedJob; 
            }
            set
            {
                // Silently ignores null, jobs not found in the tree, and nodes that are neither
                // group nor job. SelectChanged fires only when the selection actually changes.
                if (value == null)
                    return;
                CTreeListNode<CData_Job> mynode = this.mJobTree.FindNode(value);
                if (mynode == null)
                    return;

                if (mynode != null)
                {
                    if (mynode.Data.NodeAttr == EJobNodeAttr.jnaGroupNode || mynode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                    {
                        if( mSelectedJob != value)
                        {
                            mSelectedJob = value;
                            this.OnSelectedChange();
                        }
                    }
                }
            }
        }

        public CData_Job DefaultJob
        {
            get
            {
                // Picks the first plain job node (groups are excluded) whose TypeName is "begin".
                // It returns null when there is none.
                List<CData_Job> all = this.JobNodes();
                if (all == null || all.Count == 0)
                    return null;
                return all.FirstOrDefault(c => c.TypeName == "begin");
            }
        }

        public void Clear()
        {
            mJobTree.Clear();
        }

        public CData_Job GetByName(string name)
        {
            // Returns the first group or job node in tree order whose name matches. With duplicate
            // names, later ones are never returned.
            List<CData_Job> all = this.AllNodes();
            if (all == null)
                return null;
            return all.FirstOrDefault(c => c.Name == name);
        }

        public CData_Job GetByID(int id)
        {
            List<CData_Job> all = this.AllNodes();
            if (all == null)
                return null;
            return all.FirstOrDefault(c => c.NodeID == id);
        }

        /// <summary>
        /// Attaches an existing job under the given tree node. Only group and job nodes get this
        /// container as Parent and the change handler. Any non-null job has its events switched on.
        /// No RelationChanged is raised here.
        /// </summary>
        public CTreeListNode<CData_Job> Add(CTreeListNode<CData_Job> parent, CData_Job job)
        {
            if (job != null)
            {
                if (job.NodeAttr == EJobNodeAttr.jnaGroupNode || job.NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    job.Parent = this;

                    job.JobChanged += new EventHandler(job_JobChanged);
                }
            }
            if(job!=null)
                job.IsJobChangeEventActive = true;
            return mJobTree.Add(parent, job);
        }

        /// <summary>
        /// Creates a new job of the given type next to or inside jobtreenode and returns its tree
        /// node, or null when refused. Center inserts as a child of jobtreenode; Bottom and any
        /// other value insert as a sibling after or before it. The job that will own the new node
        /// must be a group. The new job is cloned from that group through Inherit.
        /// </summary>
        public CTreeListNode<CData_Job> Add(CTreeListNode<CData_Job> jobtreenode, EJobInsertWay insertway, string typename)
        {
            CTreeListNode<CData_Job> newpos;
            // The name is chosen before the insert, so it is unique against the nodes already in
            // the tree.
            string newname = CreateNewName(typename);
            CData_Job parentjob = null;

            if (insertway != EJobInsertWay.Center)
            {
                // Sibling inserts need a parent node with data; a top-level node without one
                // cannot take siblings.
                if (jobtreenode.Parent == null || jobtreenode.Parent.Data == null)
                {
                    return null;
                }
                else
                {
                    parentjob = jobtreenode.Parent.Data;
                }
            }
            else
                parentjob = jobtreenode.Data;

            if (parentjob.NodeAttr != EJobNodeAttr.jnaGroupNode)
                return null;

            CData_Job newjob = parentjob.Inherit();

            newjob.TypeName = typename;
            newjob.Name = newname;

            // Only "serial" and "parallel" make group nodes. Every other type name, including
            // "include" and "flow", becomes a plain job node.
            if (typename == "serial")
            {
                newjob.NodeAttr = EJobNodeAttr.jnaGroupNode;
                newjob.RunAttr = EJobRunAttr.jraSerial;
            }
            else if (typename == "parallel")
            {
                newjob.NodeAttr = EJobNodeAttr.jnaGroupNode;
                newjob.RunAttr = EJobRunAttr.jraParallel;
            }
            else
            {
                newjob.NodeAttr = EJobNodeAttr.jnaJobNode;
                newjob.RunAttr = EJobRunAttr.jraJobNode;
            }
            if (insertway == EJobInsertWay.Center)
            {
                if (parentjob.NodeAttr == EJobNodeAttr.jnaJobNode)
                    return null;
                // Inserting inside is refused for a group whose ParentJob is null.
                if (parentjob.ParentJob == null)
                    return null;
                newjob.Parent = this;
                newpos = mJobTree.Add(jobtreenode, newjob);
            }
            else if (insertway == EJobInsertWay.Bottom)
            {
                newjob.Parent = this;
                newpos = mJobTree.InsertAfter(jobtreenode, newjob);
            }
            else
            {
                newjob.Parent = this;
                newpos = mJobTree.InsertBefore(jobtreenode, newjob);
            }
            // Relation and selection events fire before the new job's change handler is attached.
            OnRelationChanged(jobtreenode, newpos, insertway, ERelationChangeFlag.Add);
            SelectedJob = newjob;

            // Subscribing only now means the TypeName and Name assignments above are not relayed
            // through job_JobChanged.
            newjob.JobChanged += new EventHandler(job_JobChanged);
            newjob.IsJobChangeEventActive = true;
            return newpos;
        }


        /// <summary>
        /// Builds ModulName + "_" + a type prefix + the lowest free index, checked against the
        /// names of all group and job nodes. Example: with ModulName "M" and existing "M_JobNode0"
        /// and "M_JobNode1", a job type yields "M_JobNode2". Unknown type names use the JobNode
        /// prefix. A null ModulName concatenates as empty, giving "_JobNode0".
        /// </summary>
        private string CreateNewName(string typename)
        {
            string newname = "";
            List<CData_Job> myalljobs = this.AllNodes();
            int flag = 0;
            if (typename == "serial")
            {
                int i = 0;
                // Keeps raising i until no existing name matches. The comparison is
                // case-sensitive, and the loop always ends because the node list is finite.
                for (; ; )
                {
                    flag = 0;
                    newname = ModulName +"_" + "SerialNode" + i.ToString();
                    for (int j = 0; j < myalljobs.Count; j++)
                    {
                        if (newname == myalljobs[j].Name)
                        {
                            flag = 1;
                            break;
                        }
                    }
                    if (flag == 0)
                        break;
                    i++;
                }

            }
            else if (typename == "parallel")
            {
                int i = 0;
                for (; ; )
                {
                    flag = 0;
                    newname = ModulName + "_" + "ParallelNode" + i.ToString();
                    for (int j = 0; j < myalljobs.Count; j++)
                    {
                        if (newname == myalljobs[j].Name)
                        {
                            flag = 1;
                            break;
                        }
                    }
                    if (flag == 0)
                        break;
                    i++;
                }
            }
            else if(typename=="include")
            {
                int i = 0;
                for (; ; )
                {
                    flag = 0;
                    newname = ModulName + "_" + "IncludeNode" + i.ToString();
                    for (int j = 0; j < myalljobs.Count; j++)
                    {
                        if (newname == myalljobs[j].Name)
                        {
                            flag = 1;
                            break;
                        }
                    }
                    if (flag == 0)
                        break;
                    i++;
                }
            }
            else if (typename == "flow")
            {
                int i = 0;
                for (; ; )
                {
                    flag = 0;
                    newname = ModulName + "_" +"FlowNode" + i.ToString();
                    for (int j = 0; j < myalljobs.Count; j++)
                    {
                        if (newname == myalljobs[j].Name)
                        {
                            flag = 1;
                            break;
                        }
                    }
                    if (flag == 0)
                        break;
                    i++;
                }
            }
            else//作业节点
            {
                int i = 0;
                for (; ; )
                {
                    flag = 0;
                    newname = ModulName + "_" + "JobNode" + i.ToString();
                    for (int j = 0; j < myalljobs.Count; j++)
                    {
                        if (newname == myalljobs[j].Name)
                        {
                            flag = 1;
                            break;
                        }
                    }
                    if (flag == 0)
                        break;
                    i++;
                }
            }
            return newname;
        }
        /// <summary>
        /// 合并节点，删除空节点
        /// </summary>
        public void SimplifyGroup(CTreeListNode<CData_Job> mynode)
        {
            // The parent is captured before the node is deleted, so the walk can continue upward
            // afterwards.
            CTreeListNode<CData_Job> parent = mynode.Parent;
            if (mynode.Data.NodeAttr == EJobNodeAttr.jnaGroupNode)//是组节点
            {
                // Only groups are collapsed. A group with several children is kept, and the upward
                // walk stops there.
                if (mynode.ChildCount > 1) //有多个子节点，不处理组
                {
                    return;
                }
                else if (mynode.ChildCount == 1) //有一个子节点，将子节点替代本节点
                {
                    // The single child is moved to just after the group, so it takes the group's
                    // place among its siblings before the group is deleted.
                    CTreeListNode<CData_Job> child = mynode.TailChild;
                    this.mJobTree.MoveTo(child, mynode, ENodeInsertWay.Bottom);
                }
                // Passes false so Delete does not start its own simplification. Each deletion
                // still raises RelationChanged and resets the selection.
                Delete(mynode.Data, false);
                if (parent != null)
                {
                    // Repeats on the parent, because removing this group may leave the parent with
                    // one child or none.
                    SimplifyGroup(parent);
                }
            }
        }
        /// <summary>
        /// 删除节点，不删除后继节点，仅删除本节点和下级节点，将后续节点置于父节点下
        /// </summary>
        public void Delete(CData_Job job, bool withEmptyGroup=false)
        {
            if (job == null)
                return;
            // Refuses nodes that are not group or job, the first serial top-level group returned
            // by RootNode, and the "begin" and "end" jobs.
            if (job.NodeAttr != EJobNodeAttr.jnaGroupNode && job.NodeAttr != EJobNodeAttr.jnaJobNode)
                return;
            if (this.RootNode().Data == job)
                return;
            if (job.TypeName == "begin" || job.TypeName == "end")
                return;
            CData_Job newselected;
            CTreeListNode<CData_Job> mynode = mJobTree.FindNode(job);
            // The next selection is chosen before deleting: the previous group or job sibling if
            // one exists, otherwise the parent's job.
            if (PrevNode(mynode) != null)
                newselected = PrevNode(mynode).Data;
            else
                newselected = ParentNode(mynode).Data;

            CTreeListNode<CData_Job> parent = mynode.Parent;
            mynode = mJobTree.Delete(mynode);
            // Empty-group cleanup runs only when asked and when the tree delete returned a node.
            // It starts from the deleted node's former parent.
            if (mynode!=null && withEmptyGroup)
            {
                
                SimplifyGroup(parent);
            }

            // Delete events carry the same node as both positions.
            OnRelationChanged(mynode, mynode, EJobInsertWay.Bottom, ERelationChangeFlag.Delete);
            SelectedJob = newselected;
        }



        /// <summary>
        /// 移动节点
        /// </summary>
        /// <param name="insertway">移动方式，以topos为参考，前插、入内、后插</param>
        public bool MoveTo(CTreeListNode<CData_Job> frompos, CTreeListNode<CData_Job> topos, EJobInsertWay insertway)
        {
            // Maps the job insert way to the tree's insert way. Any value other than Bottom or
            // Center becomes Top.
            bool flag = true;
            if (insertway == EJobInsertWay.Bottom)
                flag = mJobTree.MoveTo(frompos, topos, ENodeInsertWay.Bottom);
            else if (insertway == EJobInsertWay.Center)
                flag = mJobTree.MoveTo(frompos, topos, ENodeInsertWay.Center);
            else
                flag = mJobTree.MoveTo(frompos, topos, ENodeInsertWay.Top);
            if (flag)
            {
                OnRelationChanged(frompos, topos, insertway, ERelationChangeFlag.Move);
                // After a successful move the target node's job is selected. The setter ignores it
                // if the target is not a group or job.
                SelectedJob = topos.Data;
            }
            return flag;
        }


        public List<CData_Job> AllNodes()
        {
            // Flattens the tree and keeps the non-null group and job entries. The result is a new
            // list, so callers can modify it without touching the tree.
            return this.mJobTree.ToList().Where(c=>c!=null).Where(c => c.NodeAttr == EJobNodeAttr.jnaGroupNode 
                || c.NodeAttr == EJobNodeAttr.jnaJobNode).ToList();
        }

        public List<CData_Job> JobNodes()
        {
            // Like AllNodes but excludes groups, keeping only plain job nodes.
            return this.mJobTree.ToList().Where(c => c != null && c.NodeAttr == EJobNodeAttr.jnaJobNode).ToList();
        }

        public CTreeListNode<CData_Job> RootNode()
        {
            // The top node of the job flow is the first top-level child whose RunAttr is serial.
            // It is null when the tree has no root or no such child.
            CTreeListNode<CData_Job> rootnode = mJobTree.Root;
            if (rootnode == null)
                return null;
            CTreeListNode<CData_Job> mynode = rootnode.FirstChild;
            while (mynode != null)
            {
                if (mynode.Data.RunAttr == EJobRunAttr.jraSerial)
                    return mynode;
                mynode = mynode.Next;
            }
            return null;
        }
        public CTreeListNode<CData_Job> FindNodeByJob(CData_Job job)
        {
            return this.mJobTree.FindNode(job);
        }
        public CTreeListNode<CData_Job> ParentNode(CTreeListNode<CData_Job> node)
        {
            // A parent node without data counts as no parent, so callers never receive a data-less
            // node from here.
            if (node == null || node.Parent == null)
                return null;
            else
            {
                if (node.Parent.Data == null)
                    return null;
                return node.Parent;
            }
        }
        public CTreeListNode<CData_Job> NextNode(CTreeListNode<CData_Job> node)
        {
            if (node == null)
                return null;
            // Steps forward past sibling nodes that are neither group nor job. It returns null if
            // none remain.
            CTreeListNode<CData_Job> mynode = node.Next;
            while (mynode != null)
            {
                if (mynode.Data.NodeAttr == EJobNodeAttr.jnaGroupNode || mynode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                    return mynode;
                else
                    mynode = mynode.Next;
            }
            return null;
        }
        public CTreeListNode<CData_Job> PrevNode(CTreeListNode<CData_Job> node)
        {
            if (node == null)
                return null;
            // Same skip rule as NextNode, walking backwards. Delete relies on it to choose the
            // next selection.
            CTreeListNode<CData_Job> mynode = node.Prev;
            while (mynode != null)
            {
                if (mynode.Data.NodeAttr == EJobNodeAttr.jnaGroupNode || mynode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                    return mynode;
                else
                    mynode = mynode.Prev;
            }
            return null;
        }
        public CTreeListNode<CData_Job> FirstChildNode(CTreeListNode<CData_Job> node)
        {
            if (node == null)
                return null;
            // First child that is a group or job, scanning forward from the first child.
            CTreeListNode<CData_Job> mynode = node.FirstChild;
            while (mynode != null)
            {
                if (mynode.Data.NodeAttr == EJobNodeAttr.jnaGroupNode || mynode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                    return mynode;
                mynode = mynode.Next;
            }
            return null;
        }
        public CTreeListNode<CData_Job> TailChildNode(CTreeListNode<CData_Job> node)
        {
            if (node == null)
                return null;
            // Last child that is a group or job, scanning backward from the tail child.
            CTreeListNode<CData_Job> mynode = node.TailChild;
            while (mynode != null)
            {
                if (mynode.Data.NodeAttr == EJobNodeAttr.jnaGroupNode || mynode.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                    return mynode;
                mynode = mynode.Prev;
            }
            return null;
        }
        public List<CTreeListNode<CData_Job>> ChildNodes(CTreeListNode<CData_Job> node)
        {
            if (node == null)
                return null;
            // Returns a new filtered list of the group and job children, or null for a null node.
            return node.Children.FindAll(c=>c.Data.NodeAttr == EJobNodeAttr.jnaGroupNode || c.Data.NodeAttr == EJobNodeAttr.jnaJobNode);
        }
        public CData_Job GetParentJob(CData_Job job)
        {
            
            // Returns null both when the job is not in the tree and when its parent node carries
            // no data.
            CTreeListNode<CData_Job> mynode = mJobTree.FindNode(job);
            if (mynode != null)
            {
                CTreeListNode<CData_Job> parentnode = ParentNode(mynode);
                if (parentnode == null)
                    return null;
                else
                    return parentnode.Data;
            }
            else
                return null;
        }

    }

    
}
