/*
 * Holds the summary figures of a day report: who made it, its name, the report date, the covered
 * time range, and counts of jobs, successful jobs, businesses, failed jobs and manual handlings.
 * Every setter stores its value and then raises PropertyChanged with its own property name through
 * one helper, so bound views update as soon as a figure is assigned. A resource success rate can
 * be formed as Count_success over Count_job. The class stores only the two counts and computes no
 * ratio.
 */
using System;
using System.ComponentModel;

namespace ZalteVex
{
    public class ZalteVexDayReportMain : INotifyPropertyChanged
    {
        public ZalteVexDayReportMain()
        {
        }

        private string user;
        public string User
        {
            get { return user; }
            set
            {
                user = value;
                NotifyPropertyChanged("User");
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                NotifyPropertyChanged("Name");
            }
        }

        private DateTime reportdate;
        public DateTime Reportdate
        {
            get { return reportdate; }
            set
            {
                reportdate = value;
                NotifyPropertyChanged("Reportdate");
            }
        }

        /// <summary>
        /// Range_begin and Range_end are stored as given, and nothing here checks that the begin
        /// comes before the end.
        /// </summary>
        private DateTime range_begin;
        public DateTime Range_begin
        {
            get { return range_begin; }
            set
            {
                range_begin = value;
                NotifyPropertyChanged("Range_begin");
            }
        }

        private DateTime range_end;
        public DateTime Range_end
        {
            get { return range_end; }
            set
            {
                range_end = value;
                NotifyPropertyChanged("Range_end");
            }
        }

        /// <summary>
        /// 资源正常率分母：总job数
        /// </summary>
        private int count_job;
        /// <summary>
        /// Count_job is the denominator of the success rate and is zero until it is set, so a
        /// reader that divides by it must handle zero.
        /// </summary>
        public int Count_job
        {
            get { return count_job; }
            set
            {
                count_job = value;
                NotifyPropertyChanged("Count_job");
            }
        }

        /// <summary>
        /// 资源正常率分子
        /// </summary>
        private int count_success;
        public int Count_success
        {
            get { return count_success; }
            set
            {
                count_success = value;
                NotifyPropertyChanged("Count_success");
            }
        }

        /// <summary>
        /// 业务总数
        /// </summary>
        private int count_buss;
        public int Count_buss
        {
            get { return count_buss; }
            set
            {
                count_buss = value;
                NotifyPropertyChanged("Count_buss");
            }
        }

        /// <summary>
        /// job失败数
        /// </summary>
        private int count_joberr;
        public int Count_joberr
        {
            get { return count_joberr; }
            set
            {
                count_joberr = value;
                NotifyPropertyChanged("Count_joberr");
            }
        }

        /// <summary>
        /// 人工处理总数
        /// </summary>
        private int count_mandeal;
        public int Count_mandeal
        {
            get { return count_mandeal; }
            set
            {
                count_mandeal = value;
                NotifyPropertyChanged("Count_mandeal");
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed in must match the property name exactly, for example "Count_job", or a
        /// view bound to that property will not refresh.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            // No event is raised while no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
        
    }
}
