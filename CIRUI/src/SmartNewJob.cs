/*
 * Works out where and how to insert a new job so that it depends on a given set of existing job
 * nodes, then creates it. The constructor first classifies how far apart the given nodes lie in
 * the tree. It then drops nodes that have a later lineage job inside the set, and repeatedly lifts
 * nodes to groups that can stand in for them. The remaining nodes are grouped by
 * Data.Parent.Parent into presets, and the largest is preselected. NewJob inserts the job at an
 * anchor inside the selected preset, fills its Lean string, and adds send/receive event job pairs
 * when the scope is wider; progress messages build up in Reports and raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using ZalteVex;
using FensaNia;

namespace CIRUI
{
    #region 智能新建

    /// <summary>
    /// 智能新建作业功能封装
    /// </summary>
    public class SmartNewJob : INotifyPropertyChanged
    {
        #region 数据成员
        private ZalteVex.ZalteVex coreData;

        /// <summary>
        /// The caller's original lean job list, which this class does not modify;
        /// selectByDescendant counts against it rather than against the simplified list.
        /// </summary>
        private List<CTreeListNode<CData_Job>> LeanJobNodes;

        //核心依赖作业列表
        private List<CTreeListNode<CData_Job>> SimplifyNodes;

        //智能新建可选预案（模块）列表
        private List<SmartPresetModul> smartPresets;

        //当前选中预案
        private SmartPresetModul currentPreset;

        //自动校出作业所在Flow
        private List<CData_Flow> checkFlows;

        //被依赖作业影响范围
        private ESmartJobScope AffectScope;

        //是否输出推导报告，用于调试模式
        private bool reportEnable = true;

        //推导报告
        public StringBuilder Reports = new StringBuilder();

        #endregion 数据成员

        #region 构造及事件

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// 保存用于调试模式的智能新建推导过程报告
        /// </summary>
        /// <param name="message"></param>
        public void AddReport(string message)
        {
            // When reporting is off, nothing is appended or cleared and no change notification is
            // raised.
            if (!reportEnable) return;
            // A null or empty message clears the accumulated report instead of adding a blank
            // line, so AddReport(null) resets Reports.
            if (!string.IsNullOrEmpty(message)) Reports.AppendLine(message);
            else Reports.Clear();
            // Listeners are notified under the name "Reports" after both an append and a clear.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Reports"));
        }

        /// <summary>
        /// Order matters here: the scope is measured on the full, unsimplified list, and lineage
        /// simplification runs before group lifting, so lifting only sees nodes at the end of their
        /// chains.
        /// </summary>
        public SmartNewJob(ZalteVex.ZalteVex _coreData,List<CTreeListNode<ZalteVex.CData_Job>> _leanJobs)
        {
            coreData = _coreData;
            LeanJobNodes = _leanJobs;

            // A separate list is built so the simplification steps never alter the caller's list.
            SimplifyNodes = new List<CTreeListNode<CData_Job>>();

            LeanJobNodes.ForEach(c => SimplifyNodes.Add(c));

            AddReport("正在分析作业关系影响范围... ...");
            AffectScope = getAffectScope(SimplifyNodes);

            AddReport("正在分析作业血缘关系依赖链... ...");
            SimplifyNodes = simplifyLean(SimplifyNodes);

            AddReport("正在分析作业并组关系依赖链... ...");
            SimplifyNodes = simplifyGroup(SimplifyNodes);
        }
        #endregion 构造及事件

        #region 属性

        /// <summary>
        /// 智能新建预案
        /// </summary>
        public List<SmartPresetModul> SmartPresets
        {
            // Built once on first read from the simplified nodes; later reads return the same
            // list, so selection flags set on it persist.
            get
            {
                if (smartPresets == null)
                {
                    smartPresets = new List<SmartPresetModul>();

                    foreach (var node in SimplifyNodes)
                    {
                        // Presets are keyed by the node's Data.Parent.Parent, and a key with no
                        // preset yet starts a new one, so each preset holds at least one job node.
                        SmartPresetModul preset = smartPresets.Find(c => c.Modul == node.Data.Parent.Parent);
                        if (preset == null)
                        {
                            preset = new SmartPresetModul();
                            preset.Modul = node.Data.Parent.Parent;
                            smartPresets.Add(preset);
                        }

                        // Keeps the same node from being added twice to one preset.
                        if (preset.JobNodes.FindIndex(c => c == node) == -1) preset.JobNodes.Add(node);
                    }

                    // OrderByDescending is stable, so presets with equal counts keep the order in
                    // which their first node appeared; two nodes under M1 and three under M2 put
                    // M2 first.
                    smartPresets = smartPresets.OrderByDescending(c => c.JobNodes.Count).ToList();

                    // Only the largest preset is flagged suitable and preselected; with no nodes
                    // the list is empty, nothing is selected, and handleModulScope later returns
                    // null.
                    if (smartPresets.Count > 0)
                    {
                        smartPresets[0].IsSuitable = true;
                        smartPresets[0].IsSelected = true;
                    }
                }

                return smartPresets;
            }
        }

        /// <summary>
        /// 检测校出的Flow
        /// </summary>
        public List<CData_Flow> CheckFlows
        {
            get
            {
                // Computed once and reused: collects the Data.Parent.Parent of each preset's Modul
                // whose IsCheckOut is false, then removes duplicates.
                if (checkFlows == null)
                {
                    checkFlows = new List<CData_Flow>();

                    foreach (var item in SmartPresets)
                    {
                        var flow = item.Modul.Parent.Parent;
                        if (!flow.IsCheckOut) checkFlows.Add(flow);
                    }

                    checkFlows = checkFlows.Distinct().ToList();
                }

                return checkFlows;
            }
        }
        #endregion 属性

        #region function

        /// <summary>
        /// 选择具体预案
        /// </summary>
        /// <param name="smartPreset"></param>
        public void SelectPreset(SmartPresetModul smartPreset)
        {
            // Iterates the backing field, so SmartPresets must have been read before this call;
            // passing a preset that is not in the list leaves every preset unselected.
            foreach (var item in smartPresets)
            {
                item.IsSelected = item == smartPreset;
            }

            AddReport(string.Format("已选预案 {0} / {1}", smartPreset.Modul.FlowName, smartPreset.Modul.ModulName));
        }


        /// <summary>
        /// 执行智能新建作业
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="jobDesc"></param>
        public CTreeListNode<CData_Job> NewJob(string typeName, string jobDesc)
        {
            //如果存在被校出的Flow，则所有新建作业操作无效
            if (this.CheckFlows.Count > 0) return null;

            //根据已选预案添加作业节点到模块域
            CTreeListNode<CData_Job> newnode = handleModulScope(typeName);
            // Null here means that no preset is selected or that the drop created no job, so no
            // Lean or event work is done.
            if (newnode == null) return null;

            newnode.Data.Desc = jobDesc;

            //从已选预案开始，处理Tcc域内预案各节点间的关联
            if (AffectScope == ESmartJobScope.TccDomain)
            {
                // TccDomain needs only Lean links to other presets under the same
                // Modul.Parent.Parent; ModulDomain falls through both branches and keeps only the
                // Lean set by handleModulScope.
                handleTccScope(newnode);
            }
            else if (AffectScope == ESmartJobScope.AppDomain ||
                AffectScope == ESmartJobScope.SvrDomain)
            {
                // handleTccScope must run after handleModulScope because it reads currentPreset
                // and appends to the Lean that method wrote.
                handleTccScope(newnode);
                //为混合了跨模块的预案模块内节点之间传递消息，添加层间消息组件
                handleOtherScope(newnode);
            }

            return newnode;
        }
        #endregion function

        /// <summary>
        /// 获取被依赖作业的影响范围
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private ESmartJobScope getAffectScope(List<CTreeListNode<CData_Job>> nodes)
        {
            // Compares every ordered pair of nodes. The widest level at which any two nodes differ
            // decides the scope, checked as six Parent steps, then four, then two; an empty list
            // or a single node reaches ModulDomain.
            if (nodes.Exists(c => nodes.Exists(f => c.Data.Parent.Parent.Parent.Parent.Parent.Parent != f.Data.Parent.Parent.Parent.Parent.Parent.Parent)))
            {
                AddReport(string.Format("存在跨控制器域的作业依赖，将采用事件组件关联"));
                return ESmartJobScope.SvrDomain;
            }

            if (nodes.Exists(c => nodes.Exists(f => c.Data.Parent.Parent.Parent.Parent != f.Data.Parent.Parent.Parent.Parent)))
            {
                AddReport(string.Format("存在跨控制器域的作业依赖，将采用事件组件关联"));
                return ESmartJobScope.AppDomain;
            }

            // Data.Parent.Parent is the same key SmartPresets uses for grouping.
            if (nodes.Exists(c => nodes.Exists(f => c.Data.Parent.Parent != f.Data.Parent.Parent)))
            {
                AddReport(string.Format("存在跨模块域的作业依赖，将采用lean属性关联"));
                return ESmartJobScope.TccDomain;
            }

            AddReport(string.Format("作业关系仅存在于同一模块下"));
            
            return ESmartJobScope.ModulDomain;
        }

        /// <summary>
        /// 检测除了本预案，还存在其它为签出 模块，作业类型不应由用户确定
        /// 需要被替换为lean属性或事件关联
        /// </summary>
        /// <returns></returns>
        private bool checkTccCheckout()
        {
            List<CData_Flow> uncheckFlows = new List<CData_Flow>();

            foreach (SmartPresetModul preset in this.SmartPresets)
            {
                var flow = preset.Modul.Parent.Parent;
                if (!flow.IsCheckOut) uncheckFlows.Add(flow);
            }

            return false;
        }

        /// <summary>
        /// 简化作业列表，只显示血缘链条末尾作业
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private List<CTreeListNode<CData_Job>> simplifyLean(List<CTreeListNode<CData_Job>> nodes)
        {
            List<CTreeListNode<CData_Job>> resultNodes = new List<CTreeListNode<CData_Job>>();

            foreach (var node in nodes)
            {
                // SmartLineage supplies the jobs that follow this one; a node with none is the end
                // of its chain and is kept as is.
                SmartLineage lean = new SmartLineage(node.Data);
                List<JobLineageModel> jobs=lean.NextJobs;
                if (jobs == null || jobs.Count == 0)
                {
                    resultNodes.Add(node);
                    continue;
                }

                bool hasLeans = false;
                // A node is dropped when any node in the input list appears among its next jobs.
                // Because the check runs against the input and not the result, a chain A→B→C given
                // in full drops A and B and keeps C.
                foreach (var node2 in nodes)
                {
                    if (jobs.FindIndex(c => c.Job == node2.Data) > -1)
                    {
                        hasLeans = true;
                        AddReport(string.Format("{0}存在后代血缘{1}，将忽略{0}", node.Data.Name, node2.Data.Name));
                        break;
                    }
                }

                if (!hasLeans) resultNodes.Add(node);
            }

            return resultNodes;
        }

        /// <summary>
        /// 合并同组节点，没有写代码执行顺序的全部化简到直接父级（唯一的或者并行组）
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private List<CTreeListNode<CData_Job>> simplifyGroup(List<CTreeListNode<CData_Job>> nodes)
        {
            bool isChange = false;

            List<CTreeListNode<CData_Job>> resultNodes = new List<CTreeListNode<CData_Job>>();

            foreach (var node in nodes)
            {
                CTreeListNode<CData_Job> tmpNode = node;
                // Walks upward while the parent can stand in for the current node, testing in
                // order: a parent with a single child, a serial parent whose TailChild is in the
                // input list, or a parallel parent whose every child is in the input list.
                while (tmpNode.Parent != null)
                {
                    //只有一项的组提升
                    if (tmpNode.Parent.ChildCount == 1)
                    {
                        isChange = true;
                        AddReport(string.Format("组{0}中只有作业{1}，由{0}组托管依赖关系", tmpNode.Parent.Data.Name, tmpNode.Data.Name));
                        tmpNode = tmpNode.Parent;
                        continue;
                    }

                    //串行组最后一项提升
                    if (tmpNode.Parent.Data.TypeName == "serial" &&
                        nodes.Exists(c => c == tmpNode.Parent.TailChild))
                    {
                        isChange = true;
                        AddReport(string.Format("串行组{0}中最后节点是{1}，由{0}组托管依赖关系", tmpNode.Parent.Data.Name, tmpNode.Data.Name));
                        tmpNode = tmpNode.Parent;
                        continue;
                    }

                    //并行组中的所有项提升
                    if (tmpNode.Parent.Data.TypeName == "parallel")
                    {
                        List<CTreeListNode<CData_Job>> Children = tmpNode.Parent.Children;
                        bool isAllMatch = true;
                        foreach (var child in Children)
                        {
                            if (nodes.FindIndex(c => c == child) == -1)
                            {
                                isAllMatch = false;
                                break;
                            }
                        }

                        if (isAllMatch)
                        {
                            isChange = true;

                            AddReport(string.Format("并行组{0}中所有节点都存在依赖关系，{1}由{0}组托管依赖关系"
                                , tmpNode.Parent.Data.Name, tmpNode.Data.Name));
                            tmpNode = tmpNode.Parent;
                            continue;
                        }
                    }

                    // None of the rules applies, so the walk stops at this level.
                    break;
                }

                resultNodes.Add(tmpNode);
            }

            // Several nodes can lift to the same group, so duplicates are removed; a parallel
            // group P whose children X and Y are both given yields P twice and keeps it once.
            resultNodes = resultNodes.Distinct().ToList();

            // A lifted group can allow further lifting, for example when all members of its own
            // parent are now present, so another pass runs until one lifts nothing; nodes only
            // move up, so the passes end.
            if (isChange) return simplifyGroup(resultNodes);
            else return resultNodes;
        }

        /// <summary>
        /// 从恒定锚点向下回溯其血缘关系（递归）
        /// 将叶子作业节点转化为作业+作业1+作业2+...的形式 
        /// </summary>
        /// <param name="mynode"></param>
        /// <returns></returns>
        private String getJobLeanByNode(CTreeListNode<CData_Job> mynode)
        {
            if (mynode == null) return String.Empty;

            // Builds a comma-prefixed name list: a job node yields ",Name", a group with no
            // children yields nothing, a serial group contributes only its TailChild, and any
            // other group joins the results of all its children. A parallel group of J1 and J2
            // gives ",J1,J2"; a serial group J1 then J2 gives ",J2".
            if (mynode.Data.NodeAttr == EJobNodeAttr.jnaJobNode) return String.Format(",{0}", mynode.Data.Name);
            if (mynode.ChildCount == 0) return string.Empty;

            if (mynode.Data.TypeName == "serial") return getJobLeanByNode(mynode.TailChild);

            String lean = string.Empty;
            foreach (var node in mynode.Children)
            {
                if (node.Data.NodeAttr == EJobNodeAttr.jnaJobNode)
                {
                    lean += String.Format(",{0}", node.Data.Name);
                }
                else
                {
                    lean += String.Format("{0}", getJobLeanByNode(node));
                }
            }

            return lean;
        }

        /// <summary>
        /// 判断传入的node是否是上级组的全部子级
        /// </summary>
        /// <param name="mynode"></param>
        /// <returns></returns>
        private CTreeListNode<CData_Job> all_in_group(CTreeListNode<CData_Job> mynode)
        {
            // Returns the parent group that can stand in for mynode, or null; the parent must
            // exist, have data and be a group node.
            if ((mynode.Parent == null) || (mynode.Parent.Data == null) || mynode.Parent.Data.NodeAttr!= EJobNodeAttr.jnaGroupNode) return null;

            if (mynode.Parent.Data.TypeName == "parallel")
            {
                List<CTreeListNode<CData_Job>> tmpNodeChildren = new List<CTreeListNode<CData_Job>>();
                // For a parallel parent, counts how many of its children appear in SimplifyNodes,
                // and returns the parent only when that count equals its ChildCount.
                foreach (var node in SimplifyNodes)
                {
                    CTreeListNode<CData_Job> node2 = mynode.Parent.Children.Find(c => c == node);
                    if(node2!=null) tmpNodeChildren.Add(node2);
                }

                if (mynode.Parent.ChildCount == tmpNodeChildren.Count)
                {
                    return mynode.Parent;
                }
            }
            else if (mynode.Parent.Data.TypeName == "serial" && 
                mynode.Parent.TailChild == mynode)
            {
                // A serial parent qualifies only when mynode is its TailChild.
                return mynode.Parent;
            }

            return null;
        }

        /// <summary>
        /// 简化作业列表，只显示这些作业的业务组
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private List<CTreeListNode<CData_Job>> simplifyGroup(List<CTreeListNode<CData_Job>> nodes, out bool all_in_flag)
        {
            // Single-pass variant: replaces each node by the group all_in_group returns, adding
            // each group once and setting all_in_flag when at least one group was added; nodes
            // without such a group are kept.
            all_in_flag = false;

            List<CTreeListNode<CData_Job>> resultNodes = new List<CTreeListNode<CData_Job>>();

            foreach (var node in nodes)
            {
                CTreeListNode<CData_Job> groupNode = all_in_group(node);
                if (groupNode == null)
                {
                    resultNodes.Add(node);
                    continue;
                }

                if (resultNodes.FindIndex(c => c == groupNode) == -1)
                {
                    resultNodes.Add(groupNode);
                    all_in_flag = true;
                }
            }

            return resultNodes;
        }

        /// <summary>
        /// 从多个锚点节点中挑选恰当的作为加入点
        /// 选择标准：1、下级血缘数量；2、最右边；3，最靠近中间这个锚点的优先
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private List<CTreeListNode<CData_Job>> selectByDescendant(List<CTreeListNode<CData_Job>> nodes)
        {
            List<CTreeListNode<CData_Job>> resultNodes = new List<CTreeListNode<CData_Job>>();

            int maxDescendant = 0;

            foreach (var node in nodes)
            {
                // Counts the node's descendants that belong to the caller's original LeanJobNodes,
                // not to the simplified list.
                int count = node.Descendant.FindAll(c => LeanJobNodes.Exists(f => f == c)).Count;

                // A serial group counts as at most one, so a serial group with three lean
                // descendants loses to a parallel group with two.
                if (node.Data.TypeName == "serial" && count > 1) count = 1;

                // Keeps every node tied at the highest count, and a higher count discards earlier
                // picks; if all counts are zero, every node is returned.
                if (count > maxDescendant)
                {
                    resultNodes.Clear();
                    resultNodes.Add(node);
                    maxDescendant = count;
                    continue;
                }

                if (count == maxDescendant)
                {
                    resultNodes.Add(node);
                }
            }

            return resultNodes;
        }

        /// <summary>
        /// 从多个锚点节点中挑选恰当的作为加入点
        /// 选择标准：1,最右边；2、最靠近中间这个锚点的优先
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private List<CTreeListNode<CData_Job>> selectByOffsetX(List<CTreeListNode<CData_Job>> nodes)
        {
            List<CTreeListNode<CData_Job>> resultNodes = new List<CTreeListNode<CData_Job>>();

            // Sorted by x descending, the first node sets the maximum and later nodes pass only
            // when equal to it, so the result is the nodes sharing the largest x when that x is at
            // least zero; x values 5, 3, 5 give the two nodes at 5.
            var orderedNodes = nodes.OrderByDescending(c => c.Data.Offset.x);

            int maxOffsetX = 0;

            foreach (var node in orderedNodes)
            {
                if (node.Data.Offset.x >= maxOffsetX)
                {
                    maxOffsetX = node.Data.Offset.x;
                    resultNodes.Add(node);
                }
            }
            return resultNodes;
        }

        /// <summary>
        /// 从多个锚点节点中挑选恰当的作为加入点
        /// 选择标准：最靠近中间这个锚点
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private CTreeListNode<CData_Job> selectByOffsetY(List<CTreeListNode<CData_Job>> nodes)
        {
            var orderedNodes = nodes.OrderBy(c => c.Data.Offset.y);

            // Picks the ceil(n/2)-th node by ascending y. Three nodes give index 1, the middle
            // one; four give index 1, the second smallest y; one gives index 0.
            int midIndex = (int)Math.Ceiling(nodes.Count / 2.0);
            if (midIndex - 1 < 0) midIndex = 1;

            return orderedNodes.ElementAt(midIndex - 1);
        }

        /// <summary>
        /// 获取插入的关键父节点
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private CTreeListNode<CData_Job> selectPointNode(List<CTreeListNode<CData_Job>> jobNodes)
        {
            // Narrows the candidates in three stages and returns as soon as one remains: most lean
            // descendants, then largest x offset, then the middle by y.
            if (jobNodes.Count == 1) return jobNodes[0];

            jobNodes = selectByDescendant(jobNodes);
            if (jobNodes.Count == 1) return jobNodes[0];

            jobNodes = selectByOffsetX(jobNodes);
            if (jobNodes.Count == 1) return jobNodes[0];

            return selectByOffsetY(jobNodes);
        }

        /// <summary>
        /// 创建新作业节点
        /// </summary>
        /// <param name="pointNode"></param>
        /// <param name="way"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        CTreeListNode<CData_Job> createJobNode(CTreeListNode<CData_Job> pointNode, EJobInsertWay way, string typeName)
        {
            CTreeListNode<CData_Job> newNode;
            // For a serial point node, Top redirects the drop to the group's first child. Any
            // other way calls Add on pointNode.Data.Parent with Bottom and returns its result
            // without using the drop engine.
            if (pointNode.Data.TypeName == "serial")
            {
                if (way == EJobInsertWay.Top)
                {
                    pointNode = pointNode.FirstChild;
                }
                else
                {
                    newNode = pointNode.Data.Parent.Add(pointNode, EJobInsertWay.Bottom, typeName);
                    return newNode;
                }
            }

            // Other cases reuse the drag-and-drop path: a drop event carrying typeName in a WPF
            // DataObject is positioned at pointNode's job and handled by a DragJob built on that
            // job's parent.
            JobDropEventArgs args = new JobDropEventArgs(way, new DataObject(typeName));
            args.PosJob = pointNode.Data;
            DragJob dragEngine = new DragJob(pointNode.Data.Parent);
            CData_Job newJob = dragEngine.Drop(args);
            // A null from Drop means no job was created, and null is passed back.
            if (newJob == null) return null;

            // The tree node is looked up through the new job's parent, so callers get a node and
            // not just the job data.
            newNode = newJob.Parent.FindNodeByJob(newJob);
            return newNode;
        }

        /// <summary>
        /// 处理新建作业对本预案内lean属性的添加
        /// </summary>
        /// <param name="typeName"></param>
        /// <returns></returns>
        private CTreeListNode<CData_Job> handleModulScope(string typeName)
        {
            // Sets currentPreset, which handleTccScope and handleOtherScope read afterwards; if no
            // preset is selected, the result is null.
            currentPreset = SmartPresets.FirstOrDefault(c => c.IsSelected);
            if (currentPreset == null) return null;

            // JobNodes is never empty here, because presets are only created when a node is added,
            // so selectPointNode always has a candidate.
            List<CTreeListNode<CData_Job>> jobNodes = currentPreset.JobNodes;

            //选择本模块范围内作业依赖链的恒定锚点节点
            CTreeListNode<CData_Job> pointNode = selectPointNode(jobNodes);

            //向模块内锚点处添加新建作业
            CTreeListNode<CData_Job> newnode = createJobNode(pointNode, EJobInsertWay.Bottom, typeName);
            if (newnode == null) return null;

            //处理lean属性
            string jobLean = newnode.Data.Lean == null ? string.Empty : newnode.Data.Lean;
            foreach (var node in jobNodes)
            {
                // Skips the point node and everything under it; every other node of the preset
                // contributes its lean names.
                if (node != pointNode && !pointNode.Descendant.Exists(c => c == node))
                {
                    jobLean += getJobLeanByNode(node);
                }
            }

            // getJobLeanByNode prefixes every name with a comma, so a leading comma appears only
            // when Lean started empty. For example, "" + ",A" + ",B" becomes "A,B", while an
            // existing "X" gives "X,A,B".
            if (jobLean.StartsWith(",")) jobLean = jobLean.Substring(1);

            newnode.Data.Lean = jobLean;

            return newnode;
        }

        /// <summary>
        /// 处理同Tcc域内依赖
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private CTreeListNode<CData_Job> handleTccScope(CTreeListNode<CData_Job> node)
        {
            //处理同一Tcc域中各预案之间的lean依赖
            string lean_addto = node.Data.Lean == null ? string.Empty : node.Data.Lean;

            // Collects the other presets whose Modul.Parent.Parent matches the current preset's
            // and appends their lean names to the new job's Lean.
            var presetsSameTcc = SmartPresets.FindAll(c => c.Modul.Parent.Parent == currentPreset.Modul.Parent.Parent);
            if (presetsSameTcc != null && presetsSameTcc.Count > 0)
            {
                foreach (var preset in presetsSameTcc)
                {
                    if (preset != currentPreset)
                    {
                        foreach (var jobNode in preset.JobNodes)
                        {
                            lean_addto += getJobLeanByNode(jobNode);
                        }
                    }
                }
            }

            // Same leading-comma trim as in handleModulScope, needed when Lean was still empty
            // before this step.
            if (lean_addto.StartsWith(",")) lean_addto = lean_addto.Substring(1);

            node.Data.Lean = lean_addto;

            return node;
        }

        /// <summary>
        /// 处理其它Tcc域关联
        /// </summary>
        /// <param name="newnode"></param>
        /// <returns></returns>
        private CTreeListNode<CData_Job> handleOtherScope(CTreeListNode<CData_Job> newnode)
        {
            // Presets under a different Modul.Parent.Parent get event job links instead of Lean
            // entries.
            var presetsUnsame = SmartPresets.FindAll(c => c.Modul.Parent.Parent != currentPreset.Modul.Parent.Parent);
            if (presetsUnsame != null && presetsUnsame.Count > 0)
            {
                foreach (var preset in presetsUnsame)
                {
                    if (preset != currentPreset)
                    {
                        foreach (var item in preset.JobNodes)
                        {
                            // Each job node of such a preset gets its own sendevent job, placed
                            // with Bottom at that node, and a matching recvevent job, placed with
                            // Top at the new job, so n job nodes produce n pairs.
                            CTreeListNode<CData_Job> node = createJobNode(item, EJobInsertWay.Bottom, "sendevent");

                            CTreeListNode<CData_Job> newJob = createJobNode(newnode, EJobInsertWay.Top, "recvevent");

                            if (node != null && newJob != null)
                            {
                                // Both jobs get the same self-valued parameter naming the event:
                                // source LoadA and new job Calc give SE_LoadA_TO_Calc. If either
                                // creation fails, neither parameter is set.
                                string eventName = string.Format("SE_{0}_TO_{1}", item.Data.Name, newnode.Data.Name);

                                node.Data.Para = new CAttrValue<string>() { value = eventName, vflag = EValueFlag.vfSelf };
                                newJob.Data.Para = new CAttrValue<string>() { value = eventName, vflag = EValueFlag.vfSelf };
                            }
                        }
                    }
                }
            }
            return newnode;
        }

    }
    #endregion 智能新建
}
