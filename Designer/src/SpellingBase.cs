/*
 * Shows a job's composite attributes in the property grid. Each attribute is a CAttrValue pair of
 * a flag and a value, and the expandable converter lists Flag and Value as child rows, while
 * ToString gives the collapsed text. Each subclass binds to one job property. Its SetValue first
 * stores the job and then loads that property, and its Flag and Value setters change the pair and
 * then assign the whole pair back to the same property. SetValue must be called before any other
 * member, because until then the pair is not loaded. The two base classes differ only in the value
 * type: string or int.
 */
using System.ComponentModel;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 作业的一项拼装属性（标志 + 值）在属性表中展开显示；改动由子类写回作业
    /// </summary>
    public class SpellingStringBase
    {
        /// <summary>
        /// This field is set by SetValue, and subclasses use it to read and write the job's
        /// attribute.
        /// </summary>
        public CData_Job mJob;
        /// <summary>
        /// This field holds the attribute loaded by the subclass's SetValue, and Flag, Value and
        /// ToString all read from it.
        /// </summary>
        protected CAttrValue<string> mAttrValue;

        [Description("属性标志")]
        public virtual EValueFlag Flag
        {
            get { return mAttrValue.vflag; }
            set { mAttrValue.vflag = value; }
        }

        [Description("属性值")]
        public virtual string Value
        {
            get { return mAttrValue.value; }
            set { mAttrValue.value = value; }
        }

        /// <summary>
        /// 绑定作业；子类随后从作业读入本项属性
        /// </summary>
        public virtual void SetValue(CData_Job job)
        {
            // The base only stores the job. Overrides call it first, because they then read their
            // attribute through mJob.
            mJob = job;
        }

        public override string ToString()
        {
            // Only the value is shown when the row is collapsed, and the flag is left out.
            return mAttrValue.value;
        }
    }

    /// <summary>
    /// 整数的拼装属性
    /// </summary>
    public class SpellingIntBase
    {
        public CData_Job mJob;
        protected CAttrValue<int> mAttrValue;

        [Description("属性标志")]
        public virtual EValueFlag Flag
        {
            get { return mAttrValue.vflag; }
            set { mAttrValue.vflag = value; }
        }

        [Description("属性值")]
        public virtual int Value
        {
            get { return mAttrValue.value; }
            set { mAttrValue.value = value; }
        }

        public virtual void SetValue(CData_Job job)
        {
            mJob = job;
        }

        public override string ToString()
        {
            // An integer value is shown as its decimal text.
            return mAttrValue.value.ToString();
        }
    }

    /// <summary>
    /// 拼装属性在属性表中可展开（标志、值），收起时显示其值
    /// </summary>
    public class JobSpellingConverter : ExpandableObjectConverter
    {
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingAgentID : SpellingStringBase
    {
        /// <summary>
        /// Every subclass follows this pattern: change the field through the base, then write the
        /// whole attribute back to the job property it was loaded from.
        /// </summary>
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.AgentID = mAttrValue; } }
        [Description("执行代理")]
        public override string Value { get { return base.Value; } set { base.Value = value; mJob.AgentID = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.AgentID; }
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingPara : SpellingStringBase
    {
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.Para = mAttrValue; } }
        [Description("作业执行参数")]
        public override string Value { get { return base.Value; } set { base.Value = value; mJob.Para = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.Para; }
    }

    /// <summary>
    /// 文件传输（取）作业的参数，用文件传输编辑器编辑
    /// </summary>
    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingGetPara : SpellingPara
    {
        /// <summary>
        /// Only Value is overridden, to attach the file transfer editor. The write-back to Para
        /// still happens through SpellingPara's setter, reached via base.Value.
        /// </summary>
        [Description("文件传输定义--取")]
        [Editor(typeof(PropertyGridItemFTGet), typeof(System.Drawing.Design.UITypeEditor))]
        public override string Value { get { return base.Value; } set { base.Value = value; } }
    }

    /// <summary>
    /// 文件传输（送）作业的参数，用文件传输编辑器编辑
    /// </summary>
    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingPutPara : SpellingPara
    {
        /// <summary>
        /// The same applies here: the editor changes, and the write-back to Para is inherited.
        /// </summary>
        [Description("文件传输定义--送")]
        [Editor(typeof(PropertyGridItemFTPut), typeof(System.Drawing.Design.UITypeEditor))]
        public override string Value { get { return base.Value; } set { base.Value = value; } }
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingExpPara : SpellingStringBase
    {
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.ExpPara = mAttrValue; } }
        [Description("作业前置参数")]
        public override string Value { get { return base.Value; } set { base.Value = value; mJob.ExpPara = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.ExpPara; }
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingPeriod : SpellingStringBase
    {
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.Period = mAttrValue; } }
        [Description("参考周期")]
        public override string Value { get { return base.Value; } set { base.Value = value; mJob.Period = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.Period; }
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingDateType : SpellingStringBase
    {
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.DateType = mAttrValue; } }
        [Description("时间配置")]
        public override string Value { get { return base.Value; } set { base.Value = value; mJob.DateType = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.DateType; }
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingMaxNum : SpellingIntBase
    {
        /// <summary>
        /// This is the integer form of the pattern, bound to the job's MaxNum.
        /// </summary>
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.MaxNum = mAttrValue; } }
        [Description("尝试执行次数")]
        public override int Value { get { return base.Value; } set { base.Value = value; mJob.MaxNum = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.MaxNum; }
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingIgnoreErr : SpellingStringBase
    {
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.IgnoreErr = mAttrValue; } }
        [Description("错误忽略")]
        public override string Value { get { return base.Value; } set { base.Value = value; mJob.IgnoreErr = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.IgnoreErr; }
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingCondition : SpellingStringBase
    {
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.Condition = mAttrValue; } }
        [Description("执行环境变量")]
        public override string Value { get { return base.Value; } set { base.Value = value; mJob.Condition = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.Condition; }
    }

    [TypeConverter(typeof(JobSpellingConverter))]
    public class SpellingMoniTitle : SpellingStringBase
    {
        /// <summary>
        /// The monitor item attribute is written back to the job's MoniTitle.
        /// </summary>
        public override EValueFlag Flag { get { return base.Flag; } set { base.Flag = value; mJob.MoniTitle = mAttrValue; } }
        [Description("监控项")]
        public override string Value { get { return base.Value; } set { base.Value = value; mJob.MoniTitle = mAttrValue; } }
        public override void SetValue(CData_Job job) { base.SetValue(job); mAttrValue = mJob.MoniTitle; }
    }
}
