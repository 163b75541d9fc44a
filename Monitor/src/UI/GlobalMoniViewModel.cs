/*
 * A view model for a global monitoring screen. Its constructor runs several request adapters in a
 * fixed order and fills its properties from the results. Each JY_ method runs an adapter and then
 * reads the matching CommInfo.mRecvInfo object. That result is used only when its XYM equals
 * ERetCode.success. The four properties with backing fields raise PropertyChanged when set. The
 * auto-properties do not.
 */
using CIRComm;
using ZalteVex;
using FensaNia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Monitor.UI
{
    public class GlobalMoniViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// Holds the locked count from JY_1601. Setting it raises PropertyChanged, so bound views
        /// update.
        /// </summary>
        public int LckJobCount
        {
            get
            {
                return mLckJobCount;
            }
            set
            {
                mLckJobCount = value;
                this.NotifyPropertyChanged("LckJobCount");
            }
        }

        public int DisJobCount
        {
            get
            {
                return mDisJobCount;
            }
            set
            {
                mDisJobCount = value;
                this.NotifyPropertyChanged("DisJobCount");
            }
        }

        public object SelectedCtlNode
        {
            get
            {
                return mSelectedCtlNode;
            }
            set
            {
                mSelectedCtlNode = value;
                this.NotifyPropertyChanged("SelectedCtlNode");
            }
        }


        public object SelectedBuss
        {
            get
            {
                return mSelectedBuss;
            }
            set
            {
                mSelectedBuss = value;
                this.NotifyPropertyChanged("SelectedBuss");
            }
        }

        /// <summary>
        /// Unlike the four properties above, this property and the ones below raise no
        /// PropertyChanged, so later reassignment is not pushed to bindings.
        /// </summary>
        public CDataSchedule Schedule { get; set; }

        public ObservableCollection<ZalteVexTimeWindowTreeItem> BussList { get; set; }

        public List<CDataCtlNodeTop> CtlNodes { get; set; }

        public ObservableCollection<CDataRunningJob> Jobs { get; set; }

        /// <summary>
        /// Returns a two-element array of {disabled, locked}, counting each flag separately. An
        /// entry that is both disabled and locked adds to both counts; for example, entries (D),
        /// (D,L) and (L) give {2, 2}. A non-success code or an empty or null list gives {0, 0}. An
        /// exception leaves whatever was counted before it.
        /// </summary>
        public int[] JY_1601()
        {
            int disJobCount = 0;
            int lckJobCount = 0;

            try
            {
                CIRAdapters.MAdapter1601_Tick.RunTick2();
                if (CommInfo.mRecvInfo1601.XYM == ERetCode.success)
                {
                    List<CDataDisableAndLockJob> List = CommInfo.mRecvInfo1601.container.List;
                    if (List != null && List.Count > 0)
                    {
                        foreach (var l in List)
                        {
                            if (l.IsDisabled)
                                disJobCount++;
                            if (l.IsLocked)
                                lckJobCount++;
                        }
                    }
                }
            }
            catch { }

            return new int[] { disJobCount, lckJobCount };
        }

        /// <summary>
        /// Stores only the first received entry as Schedule, and an empty list leaves Schedule
        /// unchanged. On a non-success code it shows retmsg in an error box. This method catches no
        /// exceptions, so they reach the caller.
        /// </summary>
        private void JY_1611()
        {
            CIRAdapters.MAdapter1611.Run();
            if (CommInfo.mRecvInfo1611.XYM == ERetCode.success)
            {
                if (CommInfo.mRecvInfo1611.container.List.Count > 0)
                    this.Schedule = CommInfo.mRecvInfo1611.container.List[0];
            }
            else
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1611.retmsg);
            }
        }

        /// <summary>
        /// On success CtlNodes is replaced by the received Nodes. Otherwise it keeps its previous
        /// value, which is null when called from the constructor.
        /// </summary>
        private void JY_1109()
        {
            CIRAdapters.MAdapter1109.Run();
            if (CommInfo.mRecvInfo1109.XYM == ERetCode.success)
            {
                this.CtlNodes = CommInfo.mRecvInfo1109.container.Nodes;
            }
        }


        /// <summary>
        /// isrefresh chooses the tick adapter's RunTick2 instead of the plain Run, and both are
        /// read back through mRecvInfo1157. Returns null on a non-success code or any exception, so
        /// callers must check for null.
        /// </summary>
        public List<CDataRunningJob> JY_1157(bool isrefresh)
        {
            try
            {
                if (isrefresh)
                    CIRAdapters.MAdapter1157_Tick.RunTick2();
                else
                    CIRAdapters.MAdapter1157.Run();
                if (CommInfo.mRecvInfo1157.XYM == ERetCode.success)
                    return CommInfo.mRecvInfo1157.List;
            }
            catch { }
            return null;
        }

        public List<ZalteVexTimeWindowTreeItem> JY_1631(bool isrefresh)
        {
            try
            {
                // The send buffer is cleared and isTotal is set before running, so no earlier
                // request fields carry over into this call.
                CommInfo.mSendInfo1631.clear();
                CommInfo.mSendInfo1631.isTotal = ECtlBool.True;
                CIRAdapters.MAdapter1631_Tick.RunTick2();
                if (isrefresh)
                    CIRAdapters.MAdapter1631_Tick.RunTick2();
                else
                    CIRAdapters.MAdapter1631.Run();
                if (CommInfo.mRecvInfo1631.XYM == ERetCode.success)
                    return CommInfo.mRecvInfo1631.dataTimeWindow.Roots;
            }
            catch { }

            return null;
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name, and does nothing when there are no
        /// subscribers.
        /// </summary>
        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        private int mLckJobCount;
        private int mDisJobCount;
        private object mSelectedCtlNode;
        private object mSelectedBuss;


        /// <summary>
        /// All request round trips run synchronously during construction. Jobs and BussList are
        /// created first, so they are never null even when every call fails.
        /// </summary>
        public GlobalMoniViewModel()
        {
            this.Jobs = new ObservableCollection<CDataRunningJob>();
            this.BussList = new ObservableCollection<ZalteVexTimeWindowTreeItem>();


            int[] counts = this.JY_1601();

            // Index 0 is the disabled count and index 1 the locked count, matching the array built
            // in JY_1601.
            this.DisJobCount = counts[0];
            this.LckJobCount = counts[1];

            this.JY_1611();
            this.JY_1109();

            List<CDataRunningJob> jobs = this.JY_1157(false);
            // Items are added into the existing collection rather than replacing it, so bindings
            // to Jobs see them.
            if (jobs != null)
                jobs.ForEach((c) => {
                    this.Jobs.Add(c);
                });


            List<ZalteVexTimeWindowTreeItem> bussList = this.JY_1631(false);
            if (bussList != null)
                bussList.ForEach((c) => {
                    this.BussList.Add(c);
                });
        }


    }
}
