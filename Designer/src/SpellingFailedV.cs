/*
 * Shows a job's failure-branch value in a property grid through JobSpellingConverter. SetValue
 * loads the job's FailedV into mAttrValue after the base setup. Each change to Flag or Value first
 * goes through the base setter and then copies mAttrValue back to the job's FailedV. The setters
 * use mJob, so SetValue must run before any property edit.
 */
using System.ComponentModel;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 失败分支
    /// </summary>
    [TypeConverter(typeof(JobSpellingConverter))]
	public class SpellingFailedV : SpellingStringBase
    {
        /// <summary>
        /// 拼装标志
        /// </summary>
        [DescriptionAttribute("属性标志")]
        public override EValueFlag Flag
        {
            get
            {
                return base.Flag;
            }
            set
            {
                base.Flag = value;
                // The base setter runs first, so whatever it leaves in mAttrValue is what the job
                // stores.
                mJob.FailedV = mAttrValue;
            }
        }
        /// <summary>
        /// 拼装值
        /// </summary>
        [DescriptionAttribute("属性值")]
        [ReadOnlyAttribute(false)]
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
                mJob.FailedV = mAttrValue;
            }
        }
        /// <summary>
        /// 设置Job(只能读取数据, 不将拼装属性保存)
        /// </summary>
        /// <param name="job"></param>
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);
            // mJob is read only after base.SetValue(job) has run.
            mAttrValue = mJob.FailedV;
        }
		public SpellingFailedV()
        {
        }
    }
}
