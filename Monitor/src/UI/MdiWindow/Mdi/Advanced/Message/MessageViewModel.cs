/*
 * Fetches the message list through adapter 1331 and splits it by Msgtype into four public
 * observable collections. It marks messages read on the server through adapter 3001. Each server
 * call fills the shared CommInfo send record, calls Run, then checks the matching receive record,
 * so these steps must stay in that order. LoadData must succeed before Count or SelectedByNo is
 * used, since mList stays null until then. Read flags change locally only after the server reports
 * success.
 */
using FensaNia;
using System.Collections.Generic;
using System.ComponentModel;
using ZalteVex;
using CIRComm;
using CIRUI;
using System.Windows;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.Message
{
    public class MessageViewModel : INotifyPropertyChanged
    {
        public int Count
        {
            get
            {
                return this.mList.Count;
            }
        }

        List<ZalteVex.CDataMessageInfo> mList;

        ZalteVex.CDataMessageInfo selectedItem;
        public ZalteVex.CDataMessageInfo SelectedItem
        {
            get { return selectedItem; }
            private set
            {
                // Reference comparison: reselecting the same object raises no PropertyChanged.
                if (value == selectedItem) return;
                selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }


        public void SelectedByNo(string msgno)
        {
            // Find returns the first message with that number; when none matches, the selection
            // stays unchanged.
            var msg = mList.Find(c => c.Msgno == msgno);
            if (msg != null)
            {
                // Selection is set before reading, so the item stays selected even if marking it
                // read fails.
                this.SelectedItem = msg;
                this.ReadMessage(msg);
            }
        }


        public void LoadData()
        {
            CommInfo.mSendInfo1331.uniqueid = CIRGlobal.UniqueID;
            CIRAdapters.MAdapter1331.Run();
            // On failure the earlier lists, mList and selection are kept, and the popup and
            // Global.Message.Count are left alone.
            if (CommInfo.mRecvInfo1331.XYM == ERetCode.success)
            {
                // The lists are cleared rather than replaced, so bindings keep pointing at the
                // same collection instances.
                ExcpList.Clear();
                WarnningList.Clear();
                AlertList.Clear();
                RemindList.Clear();
                this.SelectedItem = null;
                // mList refers to the received list itself rather than a copy.
                mList = CommInfo.mRecvInfo1331.List;
            }
            else
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1331.retmsg);
                return;
            }
            foreach (CDataMessageInfo msg in mList)
            {
                switch (msg.Msgtype)
                {
                    case EMsgType.Excp:
                        ExcpList.Add(msg);
                        break;
                    case EMsgType.Warnning:
                        WarnningList.Add(msg);
                        break;
                    case EMsgType.Alert:
                        AlertList.Add(msg);
                        break;
                    case EMsgType.Remind:
                        RemindList.Add(msg);
                        break;
                    // Messages of other types stay in mList and in Count but appear in none of the
                    // four lists.
                    default:
                        break;
                }
            }
            if (!CIRGlobal.License.IsExpired)
            {
                Global.MainForm.MCIRMessagePopup.IsShow = false;
            }
            // The count is reset on every successful load; the popup is hidden only while the
            // licence is not expired.
            Global.Message.Count = 0;
        }

        private void ReadMessage(ZalteVex.CDataMessageInfo mess)
        {
            // Already-read messages skip the server call entirely.
            if (mess.Isreaded) return;

            Dictionary<string, int> readList = new Dictionary<string, int>();
            readList.Add(mess.Msgno, 1);
            // The send record is shared, so it is cleared before being refilled.
            CommInfo.mSendInfo3001.clear();
            CommInfo.mSendInfo3001.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo3001.ReadList = readList;
            CIRAdapters.MAdapter3001.Run();
            if (CommInfo.mRecvInfo3001.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo3001.retmsg);
                return;
            }
            mess.Isreaded = true;
            mess.Isnotread = false;
        }


        private void ReadMessageList(System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo> list)
        {
            Dictionary<string, int> readList = new Dictionary<string, int>();
            foreach (CDataMessageInfo msg in list)
            {
                // Add throws on a repeated or null Msgno; an empty list still sends a request with
                // an empty dictionary.
                readList.Add(msg.Msgno, 1);
            }
            CommInfo.mSendInfo3001.clear();
            CommInfo.mSendInfo3001.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo3001.ReadList = readList;
            CIRAdapters.MAdapter3001.Run();
            if (CommInfo.mRecvInfo3001.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo3001.retmsg);
                return;
            }
            // The batch is all or nothing: on failure no message in the list is marked.
            foreach (var m in list)
            {
                m.Isreaded = true;
                m.Isnotread = false;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo> ExcpList { get; private set; }
        public System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo> AlertList { get; private set; }
        public System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo> RemindList { get; private set; }
        public System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo> WarnningList { get; private set; }

        public MessageViewModel()
        {
            ExcpList = new System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo>();
            AlertList = new System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo>();
            RemindList = new System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo>();
            WarnningList = new System.Collections.ObjectModel.ObservableCollection<ZalteVex.CDataMessageInfo>();
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }


        /// <summary>
        /// Each Reading method sends one request covering every message in its category, whether
        /// already read or not.
        /// </summary>
        internal void ReadingExcp()
        {
            if (ExcpList != null)
            {
                ReadMessageList(ExcpList);
            }
        }

        internal void ReadingAlert()
        {
            if (AlertList != null)
            {
                ReadMessageList(AlertList);
            }
        }

        internal void ReadingWarnning()
        {
            if (WarnningList != null)
            {
                ReadMessageList(WarnningList);
            }
        }

        internal void ReadingRemind()
        {
            if (RemindList != null)
            {
                ReadMessageList(RemindList);
            }
        }
    }
}
