/*
 * Prepares the choices for a parallel insertion around a target job: a title, and lists of
 * candidate begin and end jobs. The constructor reads args.PosJob directly, so it must be set, and
 * seeds both lists with it. getNextNodes then climbs from that job's tree node, adding qualifying
 * later siblings to EndJobs. BeginJobs only ever holds PosJob, and both selections default to it.
 */
using System.Collections.ObjectModel;
using ZalteVex;
using FensaNia;

namespace CIRUI
{
    public class JobParallelSetViewModel
    {
        private CData_Job mPosJob;
        private CTreeListNode<CData_Job> mPosNode;

        public string Title { get; set; }
        public ObservableCollection<CData_Job> BeginJobs { get; set; }
        public ObservableCollection<CData_Job> EndJobs { get; set; }
        public CData_Job SelectedBeginJob { get; set; }
        public CData_Job SelectedEndJob { get; set; }
        public bool ShowErrorInfo { get; set; }

        public JobParallelSetViewModel(JobDropEventArgs args)
        {
            if (args.SourceJob != null)
            {
                Title = string.Format("正在移动作业 {0} ...", args.SourceJob.Name);
            }
            else if(!string.IsNullOrEmpty(args.TypeName))
            {
                Title = string.Format("正在创建 {0} 类型作业...", args.TypeName);
            }
            // Title stays null when the args carry neither a source job nor a type name.
            mPosJob = args.PosJob;
            //添加起始作业
            BeginJobs = new ObservableCollection<CData_Job>();
            EndJobs = new ObservableCollection<CData_Job>();
            ShowErrorInfo = false;
            //将本身作业放入集合
            BeginJobs.Add(mPosJob);
            EndJobs.Add(mPosJob);
            // FindNodeByJob on the job's Parent locates its tree node; a null result makes
            // getNextNodes return at once, leaving only PosJob in both lists.
            var node = mPosJob.Parent.FindNodeByJob(mPosJob);
            //找到后续作业并加入到集合中
            getNextNodes(node);
            SelectedBeginJob = mPosJob;
            SelectedEndJob = mPosJob;
        }

        //递归获取父作业执行顺序之后的节点
        private void getNextNodes(CTreeListNode<CData_Job> c_node)
        {
            // Walks up the tree, collecting later siblings of each serial parent as possible end
            // jobs.
            if (c_node == null || c_node.Data == null)
            {
                return;
            }
            var pnode = c_node.Parent;
            if (pnode == null || pnode.Data == null)
            {
                return;
            }
            switch (pnode.Data.RunAttr)
            {
                // Only a serial parent's later siblings can close the range; other parents add
                // nothing at this level.
                case EJobRunAttr.jraSerial:
                    //同级节点都可以加进来
                    var nnode = c_node.Next;
                    while (nnode != null)
                    {
                        //因为只预览四种基本作业节点类型故过滤掉不是基本类型的节点
                        if (nnode.Data.NodeAttr == EJobNodeAttr.jnaJobNode
                            || nnode.Data.NodeAttr == EJobNodeAttr.jnaGroupNode)
                        {
                            //判断下是否是end作业，如果是的话不添加
                            if (nnode.Data.TypeName != "end")
                            {
                                EndJobs.Add(nnode.Data);
                            }
                        }
                        nnode = nnode.Next;
                    }
                    break;
            }
            //如果父节点在后续作业中，仍需添加后续作业
            if (c_node.Prev == null || pnode.Data.RunAttr == EJobRunAttr.jraParallel)
            {
                // Example: if PosJob is the first child of a serial group, the group's own later
                // siblings are added on the next pass; if PosJob has an earlier sibling under a
                // serial parent, the climb stops here.
                getNextNodes(pnode);
            }
        }
    }
}
