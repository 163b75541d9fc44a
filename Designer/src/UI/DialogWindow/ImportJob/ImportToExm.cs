/*
 * Turns a flat list of batch jobs and their predecessor relations into a nested XML job document.
 * The constructor stores the jobs, the de-duplicated relations and a report buffer. run then calls
 * main, which does four stages in order. It hangs every job in a tree under a synthetic begin
 * node, then repeatedly folds sibling jobs into parallel groups and single-link chains into serial
 * groups. Next it turns the remaining cross links ("uncles") into done relations backed by
 * inserted donejob nodes. Last it serialises from rootNode with an end job appended. Every stage
 * edits the shared RelaJobs list and the Parent/Children/Uncles/Nephews links of the same node
 * objects, so the stages only work in that order; cancellation takes effect at the next AddReport
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Input;
using FensaNia;
using System.Windows.Forms;
using System.Xml;

namespace Designer.UI.DialogWindow.ImportJob
{
    public class ImportToExm : INotifyPropertyChanged, IDisposable
    {   
        /// <summary>
        /// Caller-supplied log: AddReport appends timestamped lines to it, clears it when given an
        /// empty message, and raises PropertyChanged("Reports") in both cases.
        /// </summary>
        private StringBuilder Reports;
        private string module;
        /// <summary>
        /// Target document for createXmlDoc; XmlString formats it, so before run finishes it yields
        /// an empty document.
        /// </summary>
        private XmlDocument doc = new XmlDocument();

        //数据初始化
        private List<BatchJobRela> JobRelas;            //转换的数据来源
        /// <summary>
        /// Working set of nodes: synthesized begin, serial and parallel containers are added to it,
        /// and createJobTree drops jobs that end up outside the tree.
        /// </summary>
        private List<BatchJobInfo> RelaJobs;
        /// <summary>
        /// Jobs with neither parent nor children after tree building; createJobTree hangs each of
        /// them under beginNode.
        /// </summary>
        private List<BatchJobInfo> LoneJobs;
        /// <summary>
        /// Assigned only in unifyAllSerialNode, when the chain starting at beginNode is folded into
        /// the "_rootnode" serial container; createXmlDoc starts from it.
        /// </summary>
        private BatchJobInfo rootNode = null;                       //根节点
        private BatchJobInfo beginNode = null;                      //自创的根节点，最后会串成串联
        /// <summary>
        /// Each counter is incremented before use, so generated names start at 1, e.g. the first
        /// serial group for module "M" is "M_serial1".
        /// </summary>
        private int global_serial_uniqueid = 0;                     //记录自动创建串联的唯一编号
        private int global_parallel_uniqueid = 0;                   //记录自动创建并联的唯一编号
        private int global_nulljob_uniqueid = 0;                    //记录自动创建的空作业的唯一编号
        private int global_donejob_uniqueid = 0;                    //记录自动创建的DONE作业的唯一编号
        //以下属性记录是否接收到中断标志，如果是，说明用户执行了中断操作
        public bool IsCancel { get; set; }

        /// <summary>
        /// True only while main runs; run resets it in a finally block, so it is cleared even when
        /// main throws.
        /// </summary>
        public bool IsBusy { set; get; }

        public string XmlString
        {
            get
            {
                return PubBase.formatXml(doc);
            }
        }
      
        #region 属性变更
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        /// <summary>
        /// The cancel check runs first, so after cancellation any report, even an empty one, throws
        /// CIRException and unwinds the running conversion. A line looks like "[14:03:27.125]
        /// message".
        /// </summary>
        private void AddReport(string message)
        {
            if (IsCancel)
                throw new CIRException("转换操作已中断！");
            if (!String.IsNullOrEmpty(message))
            {
                Reports.AppendLine(String.Format("[{0}] {1}", DateTime.Now.ToString("HH:mm:ss.fff"), message));
            }
            else
                Reports.Clear();
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("Reports"));
            }
        }
               
        #region 转换为xml文档
        //创建xml文档
        private void createXmlDoc()
        {
            // The whole tree is built first; the end job is then added as a child of rootNode's
            // element, after the content created here.
            createXmlNode(doc, rootNode);
            XmlElement root = rootNode.getXmlNode(doc);
            string _self = String.Format("{0}_endjob", module);
            // Uses the same comma-separated field layout as the begin job, with type "end" and
            // name "<module>_endjob"; leaf jobs pass false as the second argument, while serial
            // and parallel containers pass true.
            BatchJobInfo endNode = new BatchJobInfo(string.Format("{0},{1},{2},,,,end,", module, _self, "end"), false);
            XmlElement end = endNode.getXmlNode(doc);
            root.AppendChild(end);
        }
        //创建节点文档
        private void createXmlNode(XmlNode parent, BatchJobInfo node)
        {
            // Each node's element is appended to its parent's element. Group nodes recurse into
            // InGroupNodes in order, so nesting mirrors the grouping built by unifyAll and
            // calcDoneRela.
            XmlElement child = node.getXmlNode(doc);
            parent.AppendChild(child);
            if (node.IsGroupNode)
            {
#region 如果子节点是组，那么把子节点加入到当前节点的子节点中
                foreach (BatchJobInfo n in node.InGroupNodes)
                {
                    createXmlNode(child, n);
                }
#endregion
            }
            if (node == rootNode)//如果已经转到根节点，那么剩下的部分建立个良性串行就行了。
            {
#region 只需要把末尾的串行转出来就好了
                // Only for rootNode: this walks its first-child chain, nesting each child's
                // element under its predecessor's element. Children other than the first are not
                // emitted by this loop.
                BatchJobInfo firstnode = node;
                while (firstnode != null)
                {
                    if (firstnode.Children.Count <= 0)
                        break;

                    BatchJobInfo n = firstnode.Children.First();
                    createXmlNode(firstnode.getXmlNode(doc), n);
                    firstnode = n;
                }
#endregion
            }           

        }

        //领养孤儿节点，将其拉入同组
        private List<BatchJobInfo> handleAdoptNode(List<BatchJobInfo> uncles, BatchJobInfo node)
        {
            // Decides which nodes electionUncles' candidates should merge with. It returns null
            // when node has no parent. If node's grandparent is the uncles' parent, the parent and
            // uncles are siblings, so it returns the parent plus the uncles. Otherwise, with more
            // than one uncle, node is moved under the first uncle, its old parent becomes an
            // uncle, and only the uncles are returned. Failing both, it returns an empty list.
            BatchJobInfo parent = node.Parent;
            if (parent == null)
                return null;
            List<BatchJobInfo> rets = new List<BatchJobInfo>();

            // The caller only passes a non-empty list, so First() has an element.
            BatchJobInfo fristUncle = uncles.First();
            if (parent.Parent == fristUncle.Parent)
            {
                rets.Add(parent);
                rets.AddRange(uncles);
            }
            else if (uncles.Count > 1)
            {
                parent.Children.Remove(node);
                node.Uncles.Remove(fristUncle);

                node.SetParent(fristUncle);
                node.AddUncle(parent);
                rets.AddRange(uncles);
            }
            return rets;
        }
        //符合并联条件的作业影子
        private List<BatchJobInfo> electionUncles(BatchJobInfo node)
        {
            //筛选之前首先筛选一遍，父节点下的所有非组子节点
            List<BatchJobInfo> all = node.Uncles.FindAll(delegate(BatchJobInfo c) { return c.Children.Count == 0 && c.InGroupFlag == false; });
            // Candidates are uncles that are leaves and not yet in a group; with none, there is
            // nothing to merge in parallel.
            if (all == null || all.Count == 0)
                return null;
            if (node.Parent != null)
                all.Add(node.Parent);
            // Groups candidates, plus node's own parent, by their parent. With a single group they
            // are all siblings and are returned as-is, minus node.Parent.
            var group = from u in all group u by u.Parent into g select new { up = g.Key, count = g.Count() };
            if (group.Count() == 1)
            {
                if (all.Exists(c => c == node.Parent))
                    all.Remove(node.Parent);
                return all;
            }

#region 筛选首先筛选出子节点数量均衡的节点组
            // Largest group first; because OrderBy is stable, groups with equal counts keep their
            // grouping order. The loop below always settles on the first entry.
            group = from g in @group orderby g.count descending select g;
            int max = 0;
            BatchJobInfo fitting = null;
            for (int i = 0; i < group.Count(); ++i)
            {
                var firstGroup = group.ElementAt(i);
                if (firstGroup.count < max)
                    break;
                max = firstGroup.count;
                if (fitting != null)
                {
                    if (firstGroup.up.Depth >= fitting.Depth)
                        break;
                }
                fitting = firstGroup.up;
                break;
            }
#endregion           
            // Example: candidates with parents A, A and B give counts A=2, B=1, so the two under A
            // are returned, with node.Parent removed if present.
            List<BatchJobInfo> matchs = all.FindAll(c => c.Parent == fitting);
            if (matchs.Exists(c => c == node.Parent))
                matchs.Remove(node.Parent);
            return matchs;
        }

        //查看传入的节点中共同的父节点和相同的子节点与孙子节点，形成parallel操作、
        private bool unifyParallelNode(List<BatchJobInfo> unify)
        {
            //首先比较所有list运算后的父节点是否一致，如果一致就继续把他们的子节点和孙子节点取出做比较,只取出非组员的子节点
            BatchJobInfo comParent = null;
            // Merges the given nodes into a new parallel group only if they share one parent. Each
            // must also have the same list of non-group children plus nephews, compared in order
            // by SequenceEqual. Otherwise it returns false with nothing changed. Example: A and B
            // under P, each followed only by C, become "M_parallelN" under P with C as its child.
            List<BatchJobInfo> comChildren = null;
            foreach (BatchJobInfo j in unify)
            {
                if (comParent == null)
                    comParent = j.Parent;
                else if(comParent != j.Parent)
                    return false;

                if (comChildren == null)
                {
                    comChildren = new List<BatchJobInfo>();
                    comChildren.AddRange(j.Children.FindAll(c=>c.InGroupFlag == false));
                    comChildren.AddRange(j.Nephews.FindAll(c => c.InGroupFlag == false)); 
                    comChildren = comChildren.Distinct().ToList();
                }
                else
                {
                    var tempAry = new List<BatchJobInfo>();
                    tempAry.AddRange(j.Children.FindAll(c => c.InGroupFlag == false));
                    tempAry.AddRange(j.Nephews.FindAll(c => c.InGroupFlag == false));
                    tempAry = tempAry.Distinct().ToList();
                    if (comChildren.SequenceEqual(tempAry) == false)
                        return false;
                }
            }

            //开始聚合接点
            List<BatchJobInfo> nodes = new List<BatchJobInfo>();
            // A copy is iterated because unifyAllParallel passes a parent's own Children list, and
            // comParent.Children.Remove below would otherwise change the list being enumerated.
            unify.ForEach(delegate(BatchJobInfo c) { nodes.Add(c); });
            var oldUncles = new List<BatchJobInfo>();

            global_parallel_uniqueid++;
            string _self = String.Format("{0}_parallel{1}", module , global_parallel_uniqueid);
            var parallelJob = new BatchJobInfo(String.Format("{0},{1},{2}", module , _self, "parallel"), true);
            RelaJobs.Add(parallelJob);

            //添加孩子
            foreach (BatchJobInfo n in nodes)
            {
                // Each member moves into the group and loses its parent and children; the shared
                // successors are reattached below the group instead.
                parallelJob.InGroup(n);
                n.SetParent(null);
                comParent.Children.Remove(n);
                n.Children.Clear();
                // Walks backwards because entries are removed. Nephews outside the shared
                // successor set take the whole group as uncle in place of this member.
                for (int i = n.Nephews.Count - 1; i >= 0; --i)
                {
                    BatchJobInfo nephew = n.Nephews[i];
                    if (nephew.InGroupFlag == false)
                    {
                        n.Nephews.Remove(nephew);
                        if (comChildren.Exists(c => c == nephew) == false)
                            nephew.AddUncle(parallelJob);
                        nephew.Uncles.Remove(n);
                    }
                }
                n.Nephews.Clear();
                // An uncle counts as shared only if every member has it; exist stays true only
                // when no member lacks it.
                foreach (BatchJobInfo uncle in n.Uncles)
                {
                    bool exist = false;
                    foreach (BatchJobInfo o in nodes)
                    {
                        exist = o.Uncles.Exists(c => c == uncle);
                        if (exist == false)
                            break;
                    }
                    if (exist)
                        oldUncles.Add(uncle);
                }
            }
            //添加叔伯关系
            foreach (BatchJobInfo m in oldUncles.Distinct())
            {
                // comParent is skipped because it becomes the group's parent at the end, not an
                // uncle.
                if (m != comParent)
                {
                    foreach (BatchJobInfo node in nodes)
                    {
                        m.Nephews.Remove(node);
                        node.Uncles.Remove(m);
                    }
                    parallelJob.AddUncle(m);
                }
            }
            //添加侄子
            foreach (BatchJobInfo child in comChildren)
            {
                // A successor whose parent was not one of the merged members keeps that old parent
                // as an uncle, so the dependency is not lost when it moves under the group.
                if (child.Parent != null)
                {
                    if(nodes.Exists(c=>c == child.Parent) == false)
                        child.AddUncle(child.Parent);

                    child.Parent.Children.Remove(child);
                }
                child.SetParent(parallelJob);
            }
            parallelJob.SetParent(comParent);
            return true;
        }
        
        //父子滤出算法，将父子节点中的父节点中所有的子节点取出，观察这个子节点之下是否可以合并成一个并行操作
        private bool unifyAllParallel()
        {
            // First pass: non-group nodes with more than one child try to merge those children,
            // deepest first, so inner structures fold before outer ones. If anything merged, the
            // uncle-based second pass is skipped, and unifyAll calls again.
            bool result = false;
            //根据子关系，找到所有的parent节点和同级的child节点，根据最下层开始，向上做比较
            List<BatchJobInfo> childNodes = RelaJobs.FindAll(delegate(BatchJobInfo c) { return c.InGroupFlag == false && c.Children.Count > 1; });
            if (childNodes != null && childNodes.Count > 0)
            {
                childNodes = (from p in childNodes orderby p.Depth descending select p).ToList();
                foreach (BatchJobInfo cn in childNodes)
                {
                    //如果成功就继续执行，知道无法合并 
                    if (unifyParallelNode(cn.Children))
                        result = true;
                }                
            }
            if (result)
                return result;
            //从叔辈关系入手，如果发现同样的叔辈，并且没有任何的串联关系，就可以合并为一个并联关系
            childNodes = RelaJobs.FindAll(delegate(BatchJobInfo c) { return c.Uncles.Count > 0 && c.InGroupFlag == false; });
            if (childNodes != null && childNodes.Count > 0)
            {
                //如果成功就继续执行，知道无法合并 
                foreach (BatchJobInfo n in childNodes)
                {
                    List<BatchJobInfo> all  = electionUncles(n);
                    if (all != null && all.Count != 0)
                    {
                        List<BatchJobInfo> adopts = handleAdoptNode(all, n);
                        if (adopts != null && adopts.Count > 1)
                        {
                            if (unifyParallelNode(adopts))
                                result = true;
                        }
                    }
                }
            }

            return result;
        }

        //优化串行结构
        private BatchJobInfo unifySerialNode(BatchJobInfo firstNode)
        {
            // Walks single-child links from firstNode, collecting the chain. It stops at a leaf or
            // a branching node, or before a next node with ungrouped uncles. Example: A→B→C with C
            // a leaf gives [A,B,C] wrapped in one serial group. A→B where B has an ungrouped uncle
            // gives [A], so it returns null.
            BatchJobInfo o = firstNode;
            List<BatchJobInfo> unify = new List<BatchJobInfo>();
            while (o.Children.Count <= 1)
            {
                unify.Add(o);
                if (o.Children.Count < 1)
                    break;
                o = o.Children.First();
                List<BatchJobInfo> uncles = o.Uncles.FindAll(delegate(BatchJobInfo c) { return c.InGroupFlag == false; });
                //有叔伯关系，就说明继续串联下去已经毫无意义了
                if (uncles != null && uncles.Count > 0)
                    break;
            }
            //创建一个新的组的容器，然后将串联的节点归整
            if (o.Children.Count > 1 || unify.Count <= 1)
                return null;
            string _self = string.Empty;
            // The chain starting at beginNode becomes "<module>_rootnode" and does not use a
            // serial number; unifyAllSerialNode then makes it rootNode.
            if(firstNode == beginNode)
                _self = String.Format("{0}_rootnode", module);
            else
            {
                global_serial_uniqueid++;
                _self = String.Format("{0}_serial{1}", module, global_serial_uniqueid);
            }
            BatchJobInfo serialNode = new BatchJobInfo(String.Format("{0},{1},{2}", module, _self, "serial"), true);
            RelaJobs.Add(serialNode);

            //将最上一层的父节点取出，转移到容器中，取消firstNode的自动转移
            BatchJobInfo parent = firstNode.Parent;
            if (parent != null)
                parent.Children.Remove(firstNode);
            serialNode.SetParent(parent);
            firstNode.SetParent(null);
                        
            //将叔关系转移
            foreach (BatchJobInfo uncle in firstNode.Uncles)
            {
                serialNode.AddUncle(uncle);
            }
            firstNode.Uncles.Clear();

            BatchJobInfo lastNode = unify.Last();

            //转移lastnode的子节点，查看这些子节点，是否引用了unify中的其他节点，如果引用unify中的其他节点，
            //说明这些节点间有继承关系，也就不需要添加其侄子关系了。
            if (lastNode.Children.Count > 0)
            {
                BatchJobInfo child = lastNode.Children.First();                
                lastNode.Children.Remove(child);
                child.SetParent(serialNode);
            }
            //将nephew的侄子关系转移，nephew会引用unify中其他节点，所以，这里我们不需要转移nephew
            if (lastNode.Nephews.Count > 0)
            {
                // Non-group nephews of the last node now wait on the whole serial group instead.
                foreach (BatchJobInfo s in lastNode.Nephews)
                {
                    if (s.InGroupFlag == false)
                    {
                        s.Uncles.Remove(lastNode);
                        s.AddUncle(serialNode);
                    }
                }
                lastNode.Nephews.Clear();
            }
            
            //此处转移子节点，将unify中的所有节点都转移到serialNode下面
            foreach (BatchJobInfo j in unify)
                serialNode.InGroup(j);

            return serialNode;
        }
                
        //优化所有串行节点
        private bool unifyAllSerialNode()
        {
            //如果不存在执行节点，说明已经没法优化了
            List<BatchJobInfo> childNodes = RelaJobs.FindAll(delegate(BatchJobInfo c) { return c.InGroupFlag == false && (c.Parent == null || c.Parent.Children.Count > 1); });
            // Chain heads are ungrouped nodes that are either roots or one of several siblings; a
            // node that is its parent's only child belongs to the chain above it.
            if (childNodes == null || childNodes.Count == 0)
                return false;

            bool result = false;
            foreach (BatchJobInfo node in childNodes)
            {
                BatchJobInfo _solo = unifySerialNode(node);
                if (_solo != null)
                {
                    if (node == beginNode)
                        rootNode = _solo;
                    result = true;
                }
            }
            return result;
        }

        //断开节点关系，分成单独节点，加入到beginnode的子节点中
        //outJobs中的jobs，都不会出现并联或者串联的结构
        private bool breakOfRelation(List<BatchJobInfo> outJobs)
        {
            // Takes the first node with uncles, ordered by depth (deepest first), then fewest
            // uncles, then name. It cuts all of that node's uncle links and records each one as a
            // done relation. It returns true after handling just that one node, so unifyAll can
            // retry merging.
            if (outJobs == null)
                return false;

            foreach (var j in from o in outJobs orderby o.Depth descending, o.Uncles.Count ascending, o.Name select o)
            {
                if (j.Uncles.Count > 0)
                {
                    for (int i = j.Uncles.Count - 1; i >= 0; --i)
                    {
                        var uncle = j.Uncles[i];
                        uncle.Nephews.Remove(j);
                        j.Uncles.Remove(uncle);

                        var done = new BatchJobRela(j.Module, j.Name, uncle.Module, uncle.Name);
                        j.AddDoneRela(done);
                    }
                    return true;
                }
            }
            return false;
        }
        
        //优化关系
        private void unifyAll()
        {
            //首先优化所有的并行节点，然后再优化所有的串行节点，一只优化到无法优化为止
            bool parallel = true;
            bool serial = true;
            while (parallel == true || serial == true)
            {
                if (parallel == true)
                {
                    parallel = unifyAllParallel();
                    if (parallel == true)
                        serial = true;
                }
                if (serial == true)
                {
                    serial = unifyAllSerialNode();
                    if (serial == true)
                        parallel = true;
                }
            }
            
            // Non-group nodes left over. None means the tree is fully grouped. Otherwise, if a
            // relation can be broken, the whole optimisation runs again; if only rootNode is left,
            // it is done; anything else fails the conversion.
            List<BatchJobInfo> outJobs = RelaJobs.FindAll(delegate(BatchJobInfo c) { return c.InGroupFlag == false; });
            if (outJobs == null || outJobs.Count == 0)//已经完成了按照树结构的行程，到此为止
                return;
            else
            {
                if (breakOfRelation(outJobs))
                    unifyAll();
                else if (outJobs.Count == 1 && outJobs.First() == rootNode)
                    return;
                else
                    throw new CIRException("转换失败");
            }
        }
        #endregion

        #region 处理完成关系
        //设置done作业的属性
        //donejob=设置done的作业，leanjob=有关系指向done的作业        
        private void setDoneJobAttr(BatchJobInfo donejob, BatchJobInfo leanjob)
        {
            // Resolves the job to depend on down to a leaf. A parallel container gets a nulljob
            // inserted after it when its group parent is serial, and the nulljob becomes the
            // target. Otherwise the container is wrapped in a new serial group at that position,
            // and the call repeats for it inside that group.
            if (leanjob.IsParallelNode)//添加全空的作业，保证并联的数量相等
            {
                //parallel里面串进一个长度为1的nulljob的serial，保证执行的时候并联组中job的数量一致
                BatchJobInfo p = leanjob.InGroupParent;                
                int index = p.InGroupNodes.IndexOf(leanjob) + 1;
                if (p.IsSerialNode)
                {
                    global_nulljob_uniqueid++;
                    string nulljobName = String.Format("{0}_nulljob{1}", module, global_nulljob_uniqueid);
                    BatchJobInfo nulljob = new BatchJobInfo(String.Format("{0},{1},{2}", module, nulljobName, "nulljob"), false);
                    p.InGroup(nulljob, index);
                    setDoneJobAttr(donejob, nulljob);//nulljob只有操作属性，设置donejob操作属性                    
                }
                else
                {
                    global_serial_uniqueid++;
                    string _self = String.Format("{0}_serial{1}", module , global_serial_uniqueid);
                    BatchJobInfo newInGroup = new BatchJobInfo(String.Format("{0},{1},{2}", module, _self, "serial"), true);
                    p.InGroup(newInGroup, index);
                    newInGroup.InGroup(leanjob);
                    setDoneJobAttr(donejob, leanjob);
                }
            }
            else if(leanjob.IsSerialNode)//如果分支是串联节点，由于串联结构的执行特点，其分支节点可以置放为一个节点
            {
                // A serial group finishes with its last member, so that member stands in for the
                // whole group.
                setDoneJobAttr(donejob, leanjob.InGroupNodes.Last());
            }
            else
            {
                donejob.SetDoneLeanAttr(leanjob);  
            }
        }

        //从done关系中创建节点
        private void setDoneJobAttr(BatchJobInfo donejob, BatchJobRela donerela)
        {
            // Relations outside the module are set directly. Internal ones are looked up by
            // predecessor module and name, and a missing node throws.
            if (donerela.IsOutRela)
            {//外部依赖，无需做出处理直接设置依赖关系
                donejob.SetDoneLeanAttr(donerela);
                return;
            }
            BatchJobInfo depend = RelaJobs.Find(c => c.Module == donerela.PrevModule && c.Name == donerela.Prev);
            if (depend == null)
                throw new Exception("设置done关系的时候，内部找不到节点");
            setDoneJobAttr(donejob, depend);
        }

        //递归调用，设置lean关系，取出所有的donerela的关系来做条件
        private void setJobDoneLean(BatchJobInfo job)
        {
            // When the job sits in a serial group, the donejob nodes are inserted at the job's
            // index in that group. One relation gives a single donejob; several give a parallel
            // group with one donejob each. Otherwise the job is wrapped in a new serial group
            // appended to its group, and the call repeats.
            BatchJobInfo g = job.InGroupParent;
            if (g.IsSerialNode)//当前节点是串联节点
            {
                int index = g.InGroupNodes.IndexOf(job);
                if (job.DoneRelas.Count == 1)
                {//只有一个donejob
                    global_donejob_uniqueid++;
                    string donejobName = String.Format("{0}_donejob{1}", module, global_donejob_uniqueid);
                    BatchJobInfo donejob = new BatchJobInfo(String.Format("{0},{1},{2}", module, donejobName, "donejob"), false);
                    g.InGroup(donejob, index);
                    setDoneJobAttr(donejob, job.DoneRelas[0]);//设置donejob属性
                }
                else
                {//其他大于1个的donejoblian个数，必须并行执行
                    global_parallel_uniqueid++;
                    string _self = String.Format("{0}_parallel{1}", module, global_parallel_uniqueid);
                    BatchJobInfo newInGroup = new BatchJobInfo(String.Format("{0},{1},{2}", module, _self, "parallel"), true);
                    g.InGroup(newInGroup, index);//将新建组插入到串行节点的位置
                    foreach (BatchJobRela d in job.DoneRelas)
                    {
                        global_donejob_uniqueid++;
                        string donejobName = String.Format("{0}_donejob{1}", module, global_donejob_uniqueid);
                        BatchJobInfo donejob = new BatchJobInfo(String.Format("{0},{1},{2}", module, donejobName, "donejob"), false);
                        newInGroup.InGroup(donejob);
                        setDoneJobAttr(donejob, d);
                    }
                }
            }
            else
            {//当前节点不是串联节点
                global_serial_uniqueid++;
                string _self = String.Format("{0}_serial{1}", module, global_serial_uniqueid);
                BatchJobInfo newInGroup = new BatchJobInfo(String.Format("{0},{1},{2}", module, _self, "serial"), true);
                g.InGroup(newInGroup);//将新建组插入到组的最后
                newInGroup.InGroup(job);//将自己转移到新的组中
                setJobDoneLean(job);//子节点递归调用
            }
        }

        //根据所有依赖，优化串联当中的所有子节点
        private void calcDoneRela()
        {
            //首先计算依赖关系
            foreach (BatchJobInfo j in RelaJobs)
            {
                // Every uncle link still present becomes a done relation, alongside any recorded
                // earlier by breakOfRelation.
                if (j.Uncles.Count > 0)
                {
                    foreach (BatchJobInfo n in j.Uncles)
                    {
                        BatchJobRela done = new BatchJobRela(j.Module, j.Name, n.Module, n.Name);
                        j.AddDoneRela(done);
                    }
                }
            }
            // Nodes created by setJobDoneLean are not added to RelaJobs, so this loop only visits
            // the pre-existing jobs.
            foreach (BatchJobInfo d in RelaJobs)
            {
                if (d.DoneRelas.Count != 0)
                    setJobDoneLean(d);
            }
        }
        #endregion

        //递归转移位树结构
        private void createTreeNode(BatchJobInfo node)
        {
            //node=此次递归的作业节点
            //1. 找到node的所有子节点，将node从createjob压栈，
            //2. 如果存在，找到第一个子节点，将其子节点从createjob中弹出，
            //3. 如果不存在，继续递归
            List<BatchJobRela> childRelas = JobRelas.FindAll(delegate(BatchJobRela c) { return c.Prev.Equals(node.Name); });
            // Successors are relations whose Prev equals this node's name. Both Prev and Self are
            // matched by name only, and unknown Self names are skipped.
            if (childRelas == null || childRelas.Count == 0)
                return;

#region 创建节点在前继节点中的子节点
            List<BatchJobInfo> childs = new List<BatchJobInfo>();
            foreach (var child in childRelas)
            {
                BatchJobInfo info = RelaJobs.Find(delegate(BatchJobInfo c) { return c.Name.Equals(child.Self); });
                if (info != null)
                    childs.Add(info);
            }
            if (childs.Count == 0)
                return;
#endregion

            for (int i = 0; i < childs.Count; ++i)
            {
                BatchJobInfo child = childs[i];
                // The child already has another parent. If node is an ancestor above that parent,
                // the closer existing link wins. If the child's parent sits above node.Parent, the
                // child is moved down under node. Otherwise node becomes an uncle. Example:
                // begin→A→B→C plus A→C keeps C under B and drops A→C.
                if (child.Parent != null)
                {
                    if (child.Parent == node)
                        continue;
                    //检查关系是否冲突，如果冲突，叔关系大于父关系的时候，就给选做数对关系
                    bool matched = false;
                    BatchJobInfo t_parent = child.Parent;
                    while (t_parent.Parent != null)
                    {                        
                        if (node == t_parent.Parent)
                        {
                            AddReport(string.Format("{0}与{1}的关系更近，将丢弃{0}与{2}的关系", child.Name, t_parent.Parent.Name, node.Name));
                            matched = true;
                            break;
                        }
                        t_parent = t_parent.Parent;
                    }
                    if (matched)
                        continue;
                    t_parent = node.Parent;
                    while (t_parent.Parent != null)
                    {
                        if (child.Parent == t_parent.Parent)
                        {
                            child.Parent.Children.Remove(child);
                            AddReport(string.Format("{0}与{1}的关系更近，将丢弃{0}与{2}的关系", child.Name, node.Name, t_parent.Parent.Name));
                            matched = true;
                            break;
                        }
                        t_parent = t_parent.Parent;
                    }
                    if (matched == false)
                    {
                        if (child.AddUncle(node) == false)
                            AddReport(string.Format("在{0}的后代中已经存在{1}的叔关系，将丢弃{0}与{1}的关系", node.Name, child.Name));
                        continue;
                    }
                }
                // Depth-first: the child's own successors are attached before the next sibling is
                // processed.
                child.SetParent(node);
                createTreeNode(child);
            }
        }

        //将关系形成树结构
        private void createJobTree()
        {
            //找到没有被分支的节点的作为根节点,将beginJob压入栈顶
            string _self = String.Format("{0}_beginjob", module);
            // Synthetic root that every top-level job hangs under; unifySerialNode may later
            // replace it with rootNode.
            beginNode = new BatchJobInfo(string.Format("{0},{1},{2},,,,begin,", module, _self, "begin"), false);
            RelaJobs.Add(beginNode);
            beginNode.SetParent(null);
            for (int i = 0; i < JobRelas.Count; ++i)
            {
                var rela = JobRelas[i];
                // A relation's Prev is a top-level job when that name never appears as any
                // relation's Self.
                if (JobRelas.FindIndex(c => c.Self.Equals(rela.Prev)) == -1)//前继关系中，没有在节点中出现的关系才被做根节点
                {
                    BatchJobInfo node = RelaJobs.Find(c => c.Name.Equals(rela.Prev));
                    if (node == null)
                        AddReport(string.Format("前置关系在作业列表中不存在，将丢弃关系：{0}", rela.ToString()));
                    else
                    {
                        //将父节点压入栈顶
                        if (beginNode.Children.Exists(c => c == node) == false && node.Parent == null)
                        {
                            node.SetParent(beginNode);
                            createTreeNode(node);
                        }
                    }
                }            
            }
            // Jobs still without parent or children go under beginNode; the following filter keeps
            // only nodes that are part of the tree.
            LoneJobs = RelaJobs.FindAll(c => c.Parent == null && c.Children.Count == 0);
            foreach (BatchJobInfo j in LoneJobs)
            {
                if (beginNode != j)
                    j.SetParent(beginNode);//LoneJob全部挂到根节点上，但是他的操作值需要操作
            }
            //将其他没有关系节点全部删除掉
            RelaJobs = RelaJobs.FindAll(c => c.Parent != null || c.Children.Count > 0);
        }

        #region 主方法

        /// <summary>
        /// Relations are de-duplicated and sorted; the second orderby, which is stable, makes Self
        /// the main key. Example: (Prev b, Self x), (Prev a, Self x), (Prev a, Self w) sort to
        /// (a,w), (a,x), (b,x).
        /// </summary>
        public ImportToExm(List<BatchJobInfo> jobInfos, List<BatchJobRela> jobRelas, string _module, StringBuilder reports)
        {
            Reports = reports;
            RelaJobs = jobInfos.Distinct().ToList();
            JobRelas = (from j in jobRelas.Distinct() orderby j.Prev orderby j.Self select j).ToList();
            module = _module;
        }

        /// <summary>
        /// Tree building, grouping, done relations and XML output each rely on the node links left
        /// by the stage before.
        /// </summary>
        private void main()
        {
            AddReport(string.Format("初始化数据完毕，共{0}个作业节点和{1}条关系记录。开始创建节点关系树...", RelaJobs.Count, JobRelas.Count));    
            //创建节点关系树
            createJobTree();
            AddReport(string.Format("创建节点关系树完毕，开始优化节点关系..."));
            //根据节点关系树，优化所有的平行和串行结构
            unifyAll();
            //优化完毕之后，再开始计算
            calcDoneRela();
            AddReport(string.Format("优化节点关系完毕，开始生成xml文档..."));
            //根据最终的关系，转换成可用的xml
            createXmlDoc();
            
        }

        #endregion

        #region run..cancel
        //开始执行
        public void run()
        {
            // Exceptions from main, including CIRException after cancel, reach the caller, and
            // then the final "done" report is not written.
            IsBusy = true;
            
            try
            {
                main();
            }
            finally
            {
                IsBusy = false;
            }
            AddReport("转换完毕！");
        }
        //中断，一般情况下是不允许被外部调用
        public bool cancel()
        {
            // The message is logged before the flag is set; calling cancel again throws, because
            // AddReport already sees IsCancel.
            AddReport("正在退出，请稍候...");
            this.IsCancel = true;
            return true;
        }
        #endregion

        #region IDisposable 成员

        /// <summary>
        /// Only marks the object as disposed; no resources are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        private bool disposedValue = false;        

        /// <summary>
        /// Calls Dispose(true), whose only effect is setting disposedValue.
        /// </summary>
        public void Dispose()
        {
            // 不要更改此代码。请将清理代码放入以上的 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion
    }
}
