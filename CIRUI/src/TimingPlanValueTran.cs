/*
 * Carries a timing plan text value together with its CData_Job, plus event arguments holding a
 * text value and the element that owns it.
 */
using System;
using ZalteVex;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// 时间计划传递辅助类
    /// </summary>
    public class TimingPlanValueTran
    {
        /// <summary>
        /// Backing field for TimingPlanValue; it is null until first assigned and never null
        /// afterwards.
        /// </summary>
        private string mTimingPlanValue;
        /// <summary>
        /// 每次操作对应的 Job，发生变化的时候，更新区间 TextBlock
        /// </summary>
        public CData_Job Job
        {
            get;
            set;
        }
        /// <summary>
        /// 时间区间点击事件
        /// </summary>
        public event EventHandler TimingPlanChange;
        /// <summary>
        /// 时间区间文本值(其中没有任何文本为"", 而不是null)
        /// </summary>
        public string TimingPlanValue
        {
            get
            {
                return mTimingPlanValue;
            }
            set
            {
                // An assigned null or empty value is stored as "", which the getter then returns
                // in place of null.
                if (string.IsNullOrEmpty(value))
                {
                    mTimingPlanValue = "";
                }
                else
                {
                    mTimingPlanValue = value;
                }
            }
        }
    }

    /// <summary>
    /// 主要用于事件传递用
    /// </summary>
    public class TimingPlanChangeArgs : System.Windows.RoutedEventArgs
    {
        /// <summary>
        /// 文本信息
        /// </summary>
        public string Value
        {
            // Value and Owner are plain auto-properties with no checks, so either may be null.
            get;
            set;
        }
        /// <summary>
        /// Owner
        /// </summary>
        public System.Windows.UIElement Owner
        {
            get;
            set;
        }
    }
}
