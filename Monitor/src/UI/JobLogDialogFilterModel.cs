/*
 * Tracks the selected job log within a bindable list and exposes whether previous and next
 * navigation is possible. Each selection, direct or by end time, recomputes both flags from its
 * list position and raises change events.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Monitor.UI
{
    public class JobLogDialogFilterModel : INotifyPropertyChanged
    {
        CDataJobLog selectedItem;

        /// <summary>
        /// Needs Logs to hold the entries already; with three logs, index 2 gives IsPrevEnable true
        /// and IsNextEnable false, while an unlisted item gets index -1 and disables previous.
        /// </summary>
        public CDataJobLog SelectedItem
        {
            get
            { return selectedItem; }
            set
            {
                selectedItem = value;

                IsPrevEnable = Logs.IndexOf(SelectedItem) > 0;

                IsNextEnable = Logs.IndexOf(SelectedItem) < Logs.Count - 1;

                // Clearing to null still updates both flags but raises no SelectedItem
                // notification.
                if (selectedItem != null)
                {
                    NotifyPropertyChanged("SelectedItem");
                }                
            }
        }
        /// <summary>
        /// Selects the first log whose EndTime exactly equals the given time; with no match the
        /// selection stays as it was.
        /// </summary>
        public void SetCurrentItem(DateTime timepoint)
        {
            foreach (var item in Logs)
            {
                if (item.EndTime == timepoint) { SelectedItem = item; return; }
            }
        }
        public ObservableCollection<CDataJobLog> Logs { get; set; }

        bool mIsPrevEnable;
        public bool IsPrevEnable
        {
            get { return mIsPrevEnable; }
            set { 
                mIsPrevEnable = value;
                NotifyPropertyChanged("IsPrevEnable");
            }
        }


        bool mIsNextEnable;
        public bool IsNextEnable
        {
            get { return mIsNextEnable; }
            set{
                mIsNextEnable = value;
                NotifyPropertyChanged("IsNextEnable");
            }
        }

        public JobLogDialogFilterModel()
        {
            Logs = new ObservableCollection<CDataJobLog>();
            IsPrevEnable = false;
            IsNextEnable = false;
        }
				
        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;     
    }
}
