/*
 * Searches resources by free text and keeps the results for a bound grid. Search writes the text
 * into the shared CommInfo buffer for request 1190 and runs the adapter. On success it rebuilds
 * List, numbers the rows from 1, and stores in each item's Tag the matching App, Flow or Job
 * object from Global.ZalteVex. ResourceSearchGrid reads those Tag values to build context menus
 * and handle double-clicks. ResourceSearch itself only loads its layout.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using System.Collections.Generic;
using ZalteVex;
using FensaNia;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.ResourceSearch
{
    /// <summary>
    /// ResourceSearch.xaml 的交互逻辑
    /// </summary>
    public partial class ResourceSearch : UserControl
    {
        public ResourceSearch()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// ResourceSearchViewModel 的摘要说明
    /// </summary>
    public class ResourceSearchViewModel : INotifyPropertyChanged
    {
        private string mSearchInfo = string.Empty;
        public string SearchInfo
        {
            get
            {
                return mSearchInfo;
            }
            set
            {
                mSearchInfo = value;
                NotifyPropertyChanged("SearchInfo");
            }
        }

        /// <summary>
        /// List is cleared only on success, so a failed search keeps the previous results on screen
        /// and shows the server message instead.
        /// </summary>
        public void Search()
        {
            CommInfo.mSendInfo1190.seachinfo = mSearchInfo;
            CIRAdapters.MAdapter1190.Run();

            if (CommInfo.mRecvInfo1190.XYM == ERetCode.success)
            {
                List.Clear();

                // Row numbers restart at 1 on each search. The first result gets RN 1, the second
                // RN 2, and so on.
                int Rn = 1;
                foreach (CDataCtlResource item in CommInfo.mRecvInfo1190.List)
                {
                    item.RN = Rn++;
                    List.Add(item);

                    // Only App, Tcc and Job items get a Tag. App uses Index1, Tcc uses Index1 and
                    // Index2, and Job uses Index2 and Index3. Items of other types keep whatever
                    // Tag they already had.
                    switch (item.Type)
                    {
                        case FensaNia.CIRObjectType.Other:
                        case FensaNia.CIRObjectType.CtlNode:
                            break;
                        case FensaNia.CIRObjectType.App:
                            item.Tag = Global.ZalteVex.GetDataObject_App(item.Index1);
                            break;
                        case FensaNia.CIRObjectType.Tcc:
                            item.Tag = Global.ZalteVex.GetDataObject_Flow(item.Index1, item.Index2);
                            break;
                        case FensaNia.CIRObjectType.Modul:
                            break;
                        case FensaNia.CIRObjectType.Job:
                            item.Tag = Global.ZalteVex.GetDataObject_Job(item.Index2, item.Index3);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1190.retmsg);
            }
        }

        /// <summary>
        /// Created in the constructor and kept as the same instance. Search refills it in place, so
        /// a grid bound to it keeps its binding.
        /// </summary>
        public ObservableCollection<CDataCtlResource> List { get; set; }

        private object mSelectedItem;
        public object SelectedItem
        {
            get
            {
                return mSelectedItem;
            }
            set
            {
                mSelectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public ResourceSearchViewModel()
        {
            List = new ObservableCollection<CDataCtlResource>();
        }

        #region 运行绑定

        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
