/*
 * Loads a list of per-day schedule records for a window of recent days and turns the selected
 * record's twelve two-hour counts into a bar chart. Changing LastDays reloads the list, loading
 * selects the first record, and selecting a record rebuilds the chart. Double-clicking a bar opens
 * job history for that bar's two-hour window. Requests and replies go through the shared CommInfo
 * objects, so the request field must be set before the adapter runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using De.TorstenMandelkow.MetroChart;

namespace Monitor.UI
{
    public class UserControlScheduleDistributeViewModel : INotifyPropertyChanged
    {
        public int LastDays
        {
            get { return mLastDays; }
            set
            {
                // Values below 1 show a message and return without storing the value or reloading.
                if (value < 1)
                {
                    CIRMessageBox.ShowInfo("最近天数不应小于1天");
                    return;
                }
                mLastDays = value;
                NotifyPropertyChanged("LastDays");
                // Every accepted value reloads the list, even when it equals the current one.
                LoadData();
            }
        }
        /// <summary>
        /// The constructor's first load uses this default.
        /// </summary>
        private int mLastDays = 30;

        public ObservableCollection<CDataSchedule> List { get; private set; }
        private CDataSchedule mSelectedItem;
        public CDataSchedule SelectedItem
        {
            get { return mSelectedItem; }
            set
            {
                mSelectedItem = value;
                NotifyPropertyChanged("SelectedItem");
                // A null selection leaves the previous BarData in place.
                BindBarData();
            }
        }

        public UserControlScheduleDistributeViewModel()
        {
            List = new ObservableCollection<CDataSchedule>();
            // The constructor loads synchronously.
            LoadData();
        }

        #region DistributeBarChart

        public Monitor.Model.ColumnBarModel BarData
        {
            get { return mBarData; }
            set { mBarData = value; NotifyPropertyChanged("BarData"); }
        }
        private Monitor.Model.ColumnBarModel mBarData;
        #endregion

        #region DistributeBarChart
        private void BindBarData()
        {
            if (mSelectedItem == null)
                return;

            // Labels use the "HH~HH" form, which GoJobHistory splits on '~' to get the start and
            // end hours.
            List<KeyValuePair<string, int>> barlist = new List<KeyValuePair<string, int>>();
            barlist.Add(new KeyValuePair<string, int>("00~02", mSelectedItem.H_00_02));
            barlist.Add(new KeyValuePair<string, int>("02~04", mSelectedItem.H_02_04));
            barlist.Add(new KeyValuePair<string, int>("04~06", mSelectedItem.H_04_06));
            barlist.Add(new KeyValuePair<string, int>("06~08", mSelectedItem.H_06_08));
            barlist.Add(new KeyValuePair<string, int>("08~10", mSelectedItem.H_08_10));
            barlist.Add(new KeyValuePair<string, int>("10~12", mSelectedItem.H_10_12));
            barlist.Add(new KeyValuePair<string, int>("12~14", mSelectedItem.H_12_14));
            barlist.Add(new KeyValuePair<string, int>("14~16", mSelectedItem.H_14_16));
            barlist.Add(new KeyValuePair<string, int>("16~18", mSelectedItem.H_16_18));
            barlist.Add(new KeyValuePair<string, int>("18~20", mSelectedItem.H_18_20));
            barlist.Add(new KeyValuePair<string, int>("20~22", mSelectedItem.H_20_22));
            barlist.Add(new KeyValuePair<string, int>("22~24", mSelectedItem.H_22_24));

            BarData = new Monitor.Model.ColumnBarModel(barlist);
            // The chart model is replaced on each rebuild, so the command is attached again each
            // time.
            BarData.DoubleClickCommand = new CIRUI.RelayCommand(GoJobHistory);
        }

        private void GoJobHistory(object o)
        {
            Monitor.Model.ChartItem chartitem = o as Monitor.Model.ChartItem;
            if (chartitem == null)
                return;
            // For "08~10", the begin hour is 8 and the end hour is 10, giving 08:00:00 to 09:59:59
            // on the selected date. For "22~24", adding 24 hours and then subtracting one second
            // gives 23:59:59 on the same day.
            string beginhour = chartitem.Category.Split('~')[0];
            string endhour = chartitem.Category.Split('~')[1];
            var para = new UserControlJobHistoryPara();
            // .Date cuts the value to midnight, so the added hours count from the start of that
            // day.
            DateTime datetime = SelectedItem.Date.base_GetSvrDate().Date;
            para.BeginTime = datetime.AddHours(int.Parse(beginhour));
            para.EndTime = datetime.AddHours(int.Parse(endhour)).AddSeconds(-1);
            Commands.CMDShowJobHistory.RunWithReport(para);
        }
        #endregion

        private void LoadData()
        {
            // The list is cleared first, so a failed request leaves it empty.
            List.Clear();
            // The adapter runs after the day count is written to the shared send object, and the
            // reply is then read from the shared receive object.
            CommInfo.mSendInfo1611.lastdays = mLastDays;
            CIRAdapters.MAdapter1611.Run();
            if (CommInfo.mRecvInfo1611.XYM == ERetCode.success)
            {
                foreach (var one in CommInfo.mRecvInfo1611.container.List)
                {
                    List.Add(one);
                }
                if (List.Count > 0)
                {
                    // Selecting the first record rebuilds the chart through the SelectedItem
                    // setter. If no records come back, SelectedItem keeps its old value.
                    SelectedItem = List[0];
                }
            }
            else
            {
                // On failure, the reply's message is shown and the list stays empty.
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1611.retmsg);
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event is raised only when a handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }
}
