/*
 * Holds a title and an on/off flag that a bound view can watch: each property setter stores the
 * value and then raises PropertyChanged with that property's name, so the UI refreshes whenever
 * either changes.
 */
using CIRComm;
using System;
using System.ComponentModel;

namespace Manager
{
    /// <summary>
    /// 任务类型启禁用属性数据
    /// </summary>
    public class JobType_EnbAttr:INotifyPropertyChanged
    {
        private bool isEnabled = false;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            // The event is raised on every assignment, even when the new value equals the old one.
            set
            {
                isEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }

        private string title= string.Empty;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                NotifyPropertyChanged("Title");
            }
        }
        /// <summary>
        /// 实例化新属性
        /// </summary>
        /// <param name="_title">标题</param>
        /// <param name="_IsEnabled">是否启用</param>
        public JobType_EnbAttr(string _title, bool _IsEnabled)
        {
            // Inside the constructor no handler can be attached yet, so going through the setter
            // here notifies nobody.
            Title = _title;
            // The flag is written to the field directly, so no event is raised for the initial
            // value.
            isEnabled = _IsEnabled;
        }

        /// <summary>
        /// 用来通知属性值发生了改变
        /// </summary>
        /// <param name="property">属性名</param>
        private void NotifyPropertyChanged(String property)
        {
            // With no subscribers the event is null and the call is skipped.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// 用来实现属性改变通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
