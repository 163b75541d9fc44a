/*
 * Imports jobs from two tables of text rows, one describing jobs and one listing predecessor and
 * successor pairs, into the start module's job container. run drives main, which parses the rows,
 * links jobs into trees by their relations, settles jobs reached from more than one predecessor,
 * and creates the jobs depth by depth through simulated drops. It then puts the several
 * predecessors of one job into a parallel block followed by that job, and writes the remaining
 * predecessors into each job's Lean text. Every step reports through Reports, and because each
 * report checks IsCancel, cancel takes effect at the next report as a CIRException that run
 * catches.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.ComponentModel;

namespace Designer.UI.DialogWindow.ImportJob
{
    /// <summary>
    /// Pairs a parent job with how many leaf uncles hang under it; electionUncles builds one per
    /// parent group to rank the groups by count.
    /// </summary>
    class ParentCount<TUp, TCount>
    {
        public TUp up { get; set; }
        public TCount count { get; set; }
        public ParentCount(TUp u, TCount c)
        {
            up = u;
            count = c;
        }
    }

    public class ImportJobViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raw rows as given to the constructor; row 0 of each table is a header, and initData
        /// parses them again on every run.
        /// </summary>
        private string[] buffInfo;
        private string[] buffRela;
        private CData_Flow Data_Flow;
        /// <summary>
        /// Job container of the flow's start module; every created job, block and move happens
        /// here.
        /// </summary>
        private CDataContainer_Job container_Job;
        /// <summary>
        /// Last progress value passed with a staged report.
        /// </summary>
        private int progress;

        /// <summary>
        /// All parsed jobs, deduplicated; later passes scan it with FindAll, so the order of the
        /// info rows decides the processing order within a depth.
        /// </summary>
        private List<ImportJobInfo> JobInfos { get; set; }
        private List<ImportJobRela> JobRelas { get; set; }
        /// <summary>
        /// Jobs chosen as tree tops by createJobTree, each added once.
        /// </summary>
        private List<ImportJobInfo> RootNodes { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Set by cancel; every AddReport throws while it is true.
        /// </summary>
        public bool IsCancel { get; set; }
        public bool IsBusy { get; set; }
        /// <summary>
        /// Holds the container's own event setting during run so it can be restored afterward.
        /// </summary>
        private bool IsJobChangeEventActive = true;
        /// <summary>
        /// Timestamped log shown to the user; an empty message clears it.
        /// </summary>
        public StringBuilder Reports = new StringBuilder();
        /// <summary>
        /// Depth currently being placed by treeNodeToCanvas; roots are depth 1.
        /// </summary>
        private int global_depth = 1;
        /// <summary>
        /// 1-based number of the next job to be reported as created.
        /// </summary>
        private int global_current_job_count = 1;
        /// <summary>
        /// Records the progress value and then reports, so a staged report is also a cancel
        /// checkpoint.
        /// </summary>
        private void AddReport(string message, int progress)
        {
            this.progress = progress;
            this.AddReport(message);
        }

        /// <summary>
        /// Every report is a cancel point: while IsCancel is true it throws instead of logging,
        /// which unwinds main back to run. A null or empty message clears the log; otherwise the
        /// line gets the time to the millisecond. Listeners are told that Reports changed either
        /// way.
        /// </summary>
        private void AddReport(string message)
        {
            if (IsCancel)
            {
                throw new CIRException("导入操作已中断！");
            }

            if (!string.IsNullOrEmpty(message))
            {
                Reports.AppendLine(string.Format("[{0}] {1}",
                    DateTime.Now.ToString("HH:mm:ss.fff"), message));
            }
            else
            {
                Reports.Clear();
            }

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("Reports"));
            }
        }

        /// <summary>
        /// Only stores the input; nothing is parsed until run. cData_Flow must have a start module
        /// with a job container, since it is read here.
        /// </summary>
        public ImportJobViewModel(string[] arrInfo, string[] arrRela, CData_Flow cData_Flow)
        {
            buffInfo = arrInfo;
            buffRela = arrRela;
            Data_Flow = cData_Flow;
            container_Job = Data_Flow.StartModul.DataContainer_Job;
        }

        /// <summary>
        /// Attaches to node every job whose relation names node as Prev, then recurses into each
        /// newly attached child, building the tree depth first. Relation targets with no matching
        /// job are skipped. Example: relations A→B, A→C and B→C, with B handled before C. C is
        /// placed under B at depth 3 while B is built. When A then reaches C, C's parent B is not
        /// on A's parent chain, so A becomes an uncle of C.
        /// </summary>
        private void createTreeNode(ImportJobInfo node)
        {
            List<ImportJobRela> childRelas = JobRelas.FindAll(delegate(ImportJobRela c)
            {
                return c.Prev.Equals(node.Name);
            });
            if (childRelas == null || childRelas.Count == 0) return;

            List<ImportJobInfo> childNodes = new List<ImportJobInfo>();
            foreach (ImportJobRela r in childRelas)
            {
                ImportJobInfo c = JobInfos.Find(delegate(ImportJobInfo c_result)
                {
                    return c_result.Name.Equals(r.Name);
                });
                if (c != null) childNodes.Add(c);
            }
            if (childNodes.Count == 0) return;
            for (int i = 0; i < childNodes.Count; i++)
            {
                ImportJobInfo child = childNodes[i];
                //已有父节点的情况。
                if (child.Parent != null)
                {
                    if (child.Parent == node)//已经建立过是父子关系，无需重复建立。
                    {
                        continue;
                    }
                    else
                    {
                        ImportJobInfo n = node;
                        bool flag = false;
                        for (; n.Parent != null; n = n.Parent)//向上溯源，如果child的父节点在node的父系关系链上，就删除原先的父子关系，成为node的直属子节点；否则将node加入到child的uncle集中。
                        {
                            if(child.Parent == n.Parent)
                            {
                                // n.Parent is the child's current parent here; the child leaves it
                                // so it can be attached one level deeper under node.
                                n.Parent.Children.Remove(child);
                                flag = true;
                                break;
                            }
                        }
                        if(!flag)
                        {
                            // The child is neither re-parented nor recursed into; this extra
                            // predecessor is settled later by adoptTreeNode.
                            child.AddUncle(node);
                            continue;
                        }
                    }
                }
                //处理向下父子关系
                child.Depth = node.Depth + 1;
                child.Parent = node;
                node.Children.Add(child);
                // The child is linked before its own children are searched, so the ancestor walk
                // above sees the current chain.
                this.createTreeNode(child);
            }
        }

        /// <summary>
        /// Starts a tree from every relation whose Prev never appears as any relation's Name. The
        /// job named by that relation becomes a root at depth 1. A job is rooted only once, and
        /// only if no earlier tree already took it as a child. Example: rows S→A and A→B; S is
        /// nobody's Name, so A becomes a root and B is attached below it.
        /// </summary>
        private void createJobTree()
        {
            this.RootNodes = new List<ImportJobInfo>();
            int global_root_count = 0;
            for (int i = 0; i < JobRelas.Count; i++)
            {
                ImportJobRela rela = JobRelas[i];
                int index = JobRelas.FindIndex(delegate(ImportJobRela c)
                {
                    return c.Name.Equals(rela.Prev);
                });
                if (index == -1)
                {
                    ImportJobInfo root = JobInfos.Find(delegate(ImportJobInfo c)
                    {
                        return c.Name.Equals(rela.Name);
                    });
                    if (root != null && !this.RootNodes.Exists(delegate(ImportJobInfo c) { return c == root; }) && root.Parent == null)
                    {
                        this.RootNodes.Add(root);
                        global_root_count++;
                        root.Depth = 1;
                        root.Parent = null;
                        this.createTreeNode(root);
                    }
                }
            }
        }

        /// <summary>
        /// Settles a job with extra predecessors. When its parent n and the first elected uncle p
        /// share a parent, n and the uncles go into node's UnifyGroup, with n first. Otherwise,
        /// with at least two elected uncles, the job moves from n to under p, p stops counting as
        /// an uncle, and the elected uncles form the group. With a single uncle on another level
        /// nothing changes.
        /// </summary>
        private void handleAdoptNode(List<ImportJobInfo> uncles, ImportJobInfo node)
        {
            ImportJobInfo n = node.Parent;
            ImportJobInfo p = uncles.First();
            if (n.Parent == p.Parent)//本级节点，采用父子关系
            {
                node.UnifyGroup.Add(n);
                node.UnifyGroup.AddRange(uncles);
            }
            else//上级，则统一调整到上级所在树
            {
                if (uncles.Count > 1)
                {
                    n.Children.Remove(node);
                    node.Uncles.Remove(p);
                    p.Children.Add(node);
                    node.Parent = p;
                    node.Depth = p.Depth + 1;
                    node.UnifyGroup.AddRange(uncles);
                }
            }
        }
        /// <summary>
        /// Picks the uncles of node to merge with. Only uncles without children are candidates, and
        /// null is returned when there are none. If all candidates share one parent, all of them
        /// are returned. Otherwise the largest parent group wins. Example: leaves X1 and X2 under P
        /// and Y1 under Q give groups P:2 and Q:1, so X1 and X2 are returned.
        /// </summary>
        private List<ImportJobInfo> electionUncles(ImportJobInfo node)
        {
            List<ImportJobInfo> leaves = node.Uncles.FindAll(delegate(ImportJobInfo c)
            {
                return c.Children.Count == 0;
            });
            if (leaves == null || leaves.Count == 0) return null;
            var groups = from u in leaves
                         group u by u.Parent into g
                         select new ParentCount<ImportJobInfo, int>(g.Key, g.Count());
            if (groups.Count() == 1)
            {
                return leaves;
            }
            else
            {
                groups = from c in groups
                         orderby c.count descending
                         select c;
                int max = 0;
                ImportJobInfo up = null;
                // On the first pass up is still null, so the else branch takes the top group and
                // leaves the loop. With equal counts, the group that was formed first wins, since
                // orderby is stable.
                for (int i = 0; i < groups.Count(); i++)
                {
                    var j = groups.ElementAt(i);
                    if (j.count < max)
                    {
                        break;
                    }
                    max = j.count;
                    if ((null != up) && j.up.Depth < up.Depth)
                    {
                        up = j.up;
                    }
                    else
                    {
                        up = j.up;
                        break;
                    }

                }
                return leaves.FindAll(delegate(ImportJobInfo c) { return c.Parent == up; });
            }
        }
        /// <summary>
        /// Runs the election and settlement for each job that gained uncles while the trees were
        /// built. This must happen after createJobTree and before placement, since it can change
        /// parents and depths.
        /// </summary>
        private void adoptTreeNode()
        {
            List<ImportJobInfo> adoptNodes = JobInfos.FindAll(delegate(ImportJobInfo c)
            {
                return c.Uncles.Count > 0;
            });
            if (adoptNodes == null || adoptNodes.Count == 0) return;
            foreach (ImportJobInfo node in adoptNodes)
            {
                List<ImportJobInfo> uncles = electionUncles(node);
                if (uncles != null)
                {
                    this.handleAdoptNode(uncles, node);
                }
            }
        }

        /// <summary>
        /// Creates jobs one depth at a time, recursing with global_depth raised by one until a
        /// depth has no jobs; this way a parent's job exists before its children are dropped
        /// relative to it. Roots are chained: the first goes Center at the default job and each
        /// later one Bottom of the previous root. An only child goes Center of its parent. Among
        /// siblings, the first goes Center of the parent and each next one goes Bottom of the last
        /// placed sibling, which is tracked in the parent's ParallelChildren.
        /// </summary>
        private void treeNodeToCanvas()
        {
            List<ImportJobInfo> nodes = JobInfos.FindAll(delegate(ImportJobInfo c)
            {
                return c.Depth == global_depth;
            });
            if (nodes == null || nodes.Count == 0) return;
            ImportJobInfo prev = null;
            foreach (ImportJobInfo node in nodes)
            {
                
                if (node.Parent == null)
                {
                    if (prev == null)
                    {
                        createJobNode(null, node, EJobInsertWay.Center);
                    }
                    else
                    {
                        createJobNode(prev, node, EJobInsertWay.Bottom);
                    }
                    prev = node;
                }
                else if (node.Parent.Children.Count == 1)
                {
                    createJobNode(node.Parent, node, EJobInsertWay.Center);
                }
                else if (node.Parent.Children.Count > 1)
                {
                    List<ImportJobInfo> parallels = node.Parent.ParallelChildren;
                    if (parallels.Count == 0)
                    {
                        createJobNode(node.Parent, node, EJobInsertWay.Center);
                    }
                    else if (parallels.Count > 0)
                    {
                        createJobNode(parallels[parallels.Count - 1], node, EJobInsertWay.Bottom);
                        
                    }
                    parallels.Add(node);
                }
            }
            global_depth++;
            treeNodeToCanvas();
        }

        /// <summary>
        /// Creates one job of mynode's type by simulating a drop relative to prev_node's job,
        /// looked up by name in the container, or relative to the default job when prev_node is
        /// null. Without a default job a CIRException stops the import. Begin, end and position all
        /// point at that one job. A created job is stored on mynode for later grouping and is
        /// counted in the report; a null result is returned with no report and no count.
        /// </summary>
        private CData_Job createJobNode(ImportJobInfo prev_node, ImportJobInfo mynode, EJobInsertWay way)
        {
            CData_Job PosJob = null;
            string type = string.Empty;
            if (prev_node == null)
            {
                PosJob = container_Job.DefaultJob;
                if (null == PosJob)
                {
                    throw new CIRException("当前模块没有begin节点，请先创建");
                }
            }
            else
            {
                string prevName = prev_node.Name;
                PosJob = container_Job.GetByName(prevName);
            }
            type = mynode.TypeName;
            JobDropEventArgs e = new JobDropEventArgs(way, new DataObject(type));
            e.BeginJob = PosJob;
            e.EndJob = PosJob;
            e.PosJob = PosJob;
            DragJob job = new DragJob(container_Job);

            CData_Job cdata = job.Drop(e);

            if (null != cdata)
            {
                mynode.SetCDataJob(cdata);
                this.AddReport(string.Format("已创建作业{0}（{1} / {2}）",
                cdata.Name,
                global_current_job_count, JobInfos.Count), 70);
                global_current_job_count++;
            }

            return cdata;
        }

        /// <summary>
        /// Turns each group from handleAdoptNode into a parallel block. The block is added Center
        /// at the first member's job, every member's job is moved into it, and then the job itself
        /// is moved Bottom of the block. Every member needs its CDataJob, so this runs after
        /// treeNodeToCanvas.
        /// </summary>
        private void unifyGroup()
        {
            List<ImportJobInfo> unifyNodes = JobInfos.FindAll(delegate(ImportJobInfo c)
            {
                return c.UnifyGroup.Count > 1;
            });
            if (unifyNodes == null || unifyNodes.Count == 0) return;
            foreach (ImportJobInfo node in unifyNodes)
            {
                ImportJobInfo up = node.UnifyGroup.First();
                CTreeListNode<CData_Job> node_up = container_Job.FindNodeByJob(up.CDataJob);
                CTreeListNode<CData_Job> node_parallels = container_Job.Add(node_up, EJobInsertWay.Center, "parallel");
                foreach (ImportJobInfo uncle_r in node.UnifyGroup)
                {
                    CTreeListNode<CData_Job> node_uncle_r = container_Job.FindNodeByJob(uncle_r.CDataJob);
                    container_Job.MoveTo(node_uncle_r, node_parallels, EJobInsertWay.Center);
                }
                CTreeListNode<CData_Job> node_uncle_l = container_Job.FindNodeByJob(node.CDataJob);
                // When the new block sits directly in a parallel block, it is first wrapped in a
                // serial block, which is added just before it.
                if (node_parallels.Parent.Data.TypeName == "parallel")
                {
                    CTreeListNode<CData_Job> node_serial = container_Job.Add(node_parallels, EJobInsertWay.Top, "serial");
                    container_Job.MoveTo(node_parallels, node_serial, EJobInsertWay.Center);
                }
                container_Job.MoveTo(node_uncle_l, node_parallels, EJobInsertWay.Bottom);
                // After this clear, handleUncleRela finds the group empty and lists every
                // remaining uncle of the job in Lean.
                node.UnifyGroup.Clear();
                this.AddReport(string.Format("已优化作业{0}的关系",node.CDataJob.Name),80);
            }
        }

        /// <summary>
        /// Writes into each job's Lean the comma-separated names of its uncles that are not in its
        /// UnifyGroup. Example: uncles A, B and C with B still grouped give "A,C"; with no uncle
        /// left the text is empty.
        /// </summary>
        private void handleUncleRela()
        {
            List<ImportJobInfo> uncleNodes = JobInfos.FindAll(delegate(ImportJobInfo c)
            {
                return c.Uncles.Count > 0;
            });
            if (uncleNodes == null || uncleNodes.Count == 0) return;
            foreach (ImportJobInfo node in uncleNodes)
            {
                string leanString = string.Empty;
                foreach (ImportJobInfo uncle in node.Uncles)
                {
                    if (node.UnifyGroup.Count <= 0 || !node.UnifyGroup.Exists(delegate(ImportJobInfo c) { return c == uncle; }))
                    {
                        leanString += string.Format(",{0}", uncle.Name);
                    }
                }
                // Each name was added with a leading comma, so only the first one is removed.
                if (leanString.StartsWith(","))
                {
                    leanString = leanString.Substring(1);
                }
                node.CDataJob.Lean = leanString;
            }
        }

        /// <summary>
        /// Resets the counters and lists so each run starts fresh, then parses both tables,
        /// skipping row 0 of each. The job header row configures ImportJobInfo before any job row
        /// is parsed. A table that is null or holds only a header yields an empty list. Relation
        /// rows are split on commas; rows with fewer than two fields are dropped, and fields past
        /// the second are ignored.
        /// </summary>
        private void initData(string[] arrInfo, string[] arrRela)
        {
            global_current_job_count = 1;
            global_depth = 1;
            JobInfos = new List<ImportJobInfo>();
            JobRelas = new List<ImportJobRela>();
            if (null != arrInfo && arrInfo.Length > 1)
            {
                ImportJobInfo.CreateAttributs(arrInfo[0]);
                for (int i = 1; i < arrInfo.Length; i++)
                {
                    JobInfos.Add(new ImportJobInfo(arrInfo[i]));
                }
            }
            // Duplicates are dropped by ImportJobInfo's own equality.
            JobInfos = JobInfos.Distinct().ToList<ImportJobInfo>();
            if (null != arrRela && arrRela.Length > 1)
            {
                for (int j = 1; j < arrRela.Length; j++)
                {
                    string[] s1 = arrRela[j].Split(new string[] { "," }, StringSplitOptions.None);
                    if (null != s1 && s1.Length >= 2)
                    {
                        JobRelas.Add(new ImportJobRela(s1[0], s1[1]));
                    }
                }
            }
            // The last OrderBy sets the order by Name; being stable, it keeps the Prev order among
            // equal Names.
            JobRelas = JobRelas.Distinct<ImportJobRela>().OrderBy(c => c.Prev).OrderBy(c => c.Name).ToList<ImportJobRela>();
        }

        /// <summary>
        /// Runs the stages in the order they depend on: parse, build trees, settle extra
        /// predecessors, create jobs, build parallel blocks, write Lean. Progress goes 0, 2, 5 and
        /// 10, then 70 for each created job, 80 for each block, and 90.
        /// </summary>
        private void main()
        {
            this.AddReport("正在初始化数据...", 0);
            this.initData(buffInfo, buffRela);
            this.AddReport(string.Format("初始化数据完毕，共{0}个作业节点和{1}条关系记录。开始创建节点关系树...",
                JobInfos.Count,
                JobRelas.Count), 2);
            this.createJobTree();
            this.AddReport("创建节点关系树完毕，开始优化节点关系...", 5);

            this.adoptTreeNode();
            this.AddReport("优化节点关系完毕，开始创建作业及关系...", 10);

            this.treeNodeToCanvas();
            this.unifyGroup();
            this.AddReport("优化作业关系完毕，开始处理作业依赖属性...", 90);
            this.handleUncleRela();

        }

        /// <summary>
        /// Only this flag is kept; disposing releases nothing else.
        /// </summary>
        private bool disposedValue = false;        // 要检测冗余调用

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Runs the whole import on the calling thread with the container's job change events
        /// switched off and IsBusy set. finally restores both even when some other exception
        /// escapes. A CIRException, from cancel or a missing default job, ends the import with its
        /// message logged and no completion report.
        /// </summary>
        public void run()
        {
            this.IsJobChangeEventActive = container_Job.IsJobChangeEventActive;
            container_Job.IsJobChangeEventActive = false;
            this.IsBusy = true;
            try
            {
                this.main();
            }
            catch (CIRException ex)
            {
                // The import has stopped, so a cancel is cleared and the report below is written
                // instead of throwing again.
                this.IsCancel = false;
                this.AddReport(ex.Message);
                return;
            }
            finally
            {
                container_Job.IsJobChangeEventActive = this.IsJobChangeEventActive;
                this.IsBusy = false;
            }
            // Reached only when main finished without a CIRException.
            this.AddReport("导入完毕！");
        }

        /// <summary>
        /// Logs first and sets IsCancel afterward, so this report itself does not throw; the
        /// running import stops at its next report. Always returns true.
        /// </summary>
        public bool cancel()
        {
            this.AddReport("正在退出，请稍候...");
            this.IsCancel = true;
            return true;
        }
    }


}
