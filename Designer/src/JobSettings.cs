/*
 * Wraps one job for display in a property grid. Every wrapper holds the job, and its plain setters
 * write only while Editable is true, which is when the owning flow is checked out or no flow is
 * found up the parent chain. Composite attributes are returned as new Spelling objects, bound to
 * the job through SetValue each time their getter runs, and those objects write their own changes
 * back to the job. Drop-down fields store list indexes, which are translated to and from names
 * through converter tables. Many fields have getters only and so are read-only in the grid.
 */
using System.Collections;
using System.ComponentModel;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 属性表中的作业（组）节点：属性读写作业本身；所属流程未签出时改动不写回
    /// </summary>
    public abstract class JobNodeSettings
    {
        protected CData_Job mJob;

        protected JobNodeSettings(CData_Job job)
        {
            mJob = job;
        }

        /// <summary>
        /// 作业所属流程已签出（作业→作业容器→模块→模块容器→流程）
        /// </summary>
        protected bool Editable
        {
            get
            {
                // The flow is four parents above the job. If any link is null, flow becomes null
                // and the job counts as editable.
                CData_Flow flow = mJob.Parent == null || mJob.Parent.Parent == null || mJob.Parent.Parent.Parent == null ? null : mJob.Parent.Parent.Parent.Parent;
                return flow == null || flow.IsCheckOut;
            }
        }

        protected T Spelling<T>(T spelling) where T : SpellingStringBase
        {
            // SetValue must run before the object is handed to the grid, because that is where its
            // attribute is loaded from the job.
            spelling.SetValue(mJob);
            return spelling;
        }

        protected T SpellingInt<T>(T spelling) where T : SpellingIntBase
        {
            // This is the same binding step as Spelling, for attributes that hold integers.
            spelling.SetValue(mJob);
            return spelling;
        }

        [Category("基本属性"), Description("作业描述")]
        public string JobDesc
        {
            get { return mJob.Desc; }
            set { if (Editable) mJob.Desc = value; }
        }
    }

    /// <summary>
    /// 作业（组）节点的属性
    /// </summary>
    public class JobSettings : JobNodeSettings, IJobSettings
    {
        public JobSettings(CData_Job job) : base(job)
        {
        }

        [Category("基本属性"), Description("节点名称")]
        public string Name
        {
            get { return mJob.Name; }
            set { if (Editable) mJob.Name = value; }
        }

        [Category("基本属性"), Description("调度程序名称")]
        public string ProgName
        {
            get { return mJob.ProgName; }
            set { if (Editable) mJob.ProgName = value; }
        }

        [Category("基本属性"), Description("调度程序类型"), TypeConverter(typeof(PropertyGridComboBoxItemJobType))]
        public int TypeName
        {
            // The grid value is the index of the job's type in the job type list, or -1 when the
            // type is not listed, which the converter shows as empty.
            get { return Global.ZalteVex.DataContainer_JobType.List.FindIndex(t => t.TypeName == mJob.TypeName); }
            set
            {
                // The index comes from the drop-down, and an index out of range is ignored.
                // Choosing index 2 stores the name of List[2].
                if (Editable && value >= 0 && value < Global.ZalteVex.DataContainer_JobType.List.Count)
                    mJob.TypeName = Global.ZalteVex.DataContainer_JobType.List[value].TypeName;
            }
        }

        [Category("运行环境"), Description("代理主机信息")]
        public SpellingAgentID AgentID { get { return Spelling(new SpellingAgentID()); } }

        [Category("运行环境"), Description("执行主机用户信息")]
        public SpellingHostUser HostUser { get { return Spelling(new SpellingHostUser()); } }

        [Category("基本属性"), Description("作业执行参数")]
        public SpellingPara Para
        {
            get
            {
                // File transfer jobs get subclasses that open a dedicated editor. All three
                // choices read and write the job's Para.
                if (mJob.TypeName == "ftpget")
                    return Spelling(new SpellingGetPara());
                if (mJob.TypeName == "ftpput")
                    return Spelling(new SpellingPutPara());
                return Spelling(new SpellingPara());
            }
        }

        [Category("基本属性"), Description("作业前置参数")]
        public SpellingExpPara ExpPara { get { return Spelling(new SpellingExpPara()); } }

        /// <summary>
        /// Properties with getters only are shown read-only in the grid.
        /// </summary>
        [Category("依赖关系"), Description("前置条件")]
        public string Lean { get { return mJob.Lean; } }

        [Category("依赖关系"), Description("后置条件")]
        public string Ostr { get { return mJob.Ostr; } }

        [Category("日期计划"), Description("参考周期")]
        public SpellingPeriod Period { get { return Spelling(new SpellingPeriod()); } }

        [Category("日期计划"), Description("时间配置")]
        public SpellingDateType DateType { get { return Spelling(new SpellingDateType()); } }

        /// <summary>
        /// Attributes that hold integers go through SpellingInt so that they bind to
        /// CAttrValue&lt;int&gt;.
        /// </summary>
        [Category("容错策略"), Description("尝试执行次数")]
        public SpellingMaxNum MaxNum { get { return SpellingInt(new SpellingMaxNum()); } }

        [Category("容错策略"), Description("重试间隔")]
        public SpellingErrDelay ErrDelay { get { return SpellingInt(new SpellingErrDelay()); } }

        [Category("运行控制"), Description("优先级")]
        public SpellingPriority Priority { get { return SpellingInt(new SpellingPriority()); } }

        [Category("容错策略"), Description("错误忽略")]
        public SpellingIgnoreErr IgnoreErr { get { return Spelling(new SpellingIgnoreErr()); } }

        [Category("循环"), Description("算法执行次数")]
        public int CycleCount { get { return mJob.CycleCount; } }

        [Category("循环"), Description("算法间隔时间")]
        public int CycleInterval { get { return mJob.CycleInterval; } }

        [Category("循环"), Description("未完中断")]
        public string CycleBreak { get { return mJob.CycleBreak; } }

        [Category("循环"), Description("自动循环")]
        public string AutoRun { get { return mJob.AutoRun; } }

        [Category("运行控制"), Description("是否拆分")]
        public string IsSplit { get { return mJob.IsSplit; } }

        [Category("运行控制"), Description("拆分个数")]
        public string SplitCount { get { return mJob.SplitCount; } }

        [Category("运行控制"), Description("作业超时（分钟）")]
        public int Timeout { get { return mJob.Timeout; } }

        [Category("运行环境"), Description("执行环境变量")]
        public SpellingCondition Condition { get { return Spelling(new SpellingCondition()); } }

        [Category("日期计划"), Description("定时计划")]
        public SpellingTimingPlan TimingPlan { get { return Spelling(new SpellingTimingPlan()); } }

        [Category("运行控制"), Description("专用资源")]
        public SpellingVirResource VirResource { get { return SpellingInt(new SpellingVirResource()); } }

        [Category("基本属性"), Description("监控项")]
        public SpellingMoniTitle MoniTitle { get { return Spelling(new SpellingMoniTitle()); } }
    }

    /// <summary>
    /// Include 节点的属性：被包含的模块名与描述
    /// </summary>
    public class IncludeSettings : JobNodeSettings
    {
        public IncludeSettings(CData_Job job) : base(job)
        {
        }

        /// <summary>
        /// 被包含的模块（include 节点以模块名为节点名），取值为下拉列表中的序号
        /// </summary>
        [Category("基本属性"), Description("被包含的模块"), TypeConverter(typeof(PropertyGridComboBoxItemIncludeName))]
        public int Name
        {
            get
            {
                // Returns the key of the first module whose name equals the job's name, or -1 when
                // none matches.
                foreach (DictionaryEntry e in Moduls())
                    if (mJob.Name.Equals(e.Value))
                        return (int)e.Key;
                return -1;
            }
            set
            {
                Hashtable moduls = Moduls();
                // The value is a drop-down key, and a key that is not in the table leaves the name
                // unchanged.
                if (Editable && moduls.ContainsKey(value))
                    mJob.Name = (string)moduls[value];
            }
        }

        private static Hashtable Moduls()
        {
            // A new converter is filled on every call, so the list reflects the current modules
            // and needs no clearing.
            PropertyGridComboBoxItemIncludeName list = new PropertyGridComboBoxItemIncludeName();
            list.GetConvertHash();
            return list._hash;
        }
    }
}
