/*
 * Lets the user pick which job points belong to a time-window business and rename its description.
 * The view model takes a ZalteVexTimeWindow, exposes its roots, and on each SelectedBuss
 * assignment asks adapter 1630 for that business's points. The points are split into ListLeft and
 * ListRight, and ListRight is the list that gets saved. All server calls go through the shared
 * static CommInfo send/receive buffers: clear, fill, Run, then read the matching receive buffer.
 * Save failures come back as CIRException, and the code-behind handlers show them in a message
 * box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;

namespace Monitor.UI.DialogWindow.TimeWindowSet
{
    /// <summary>
    /// TimeWindowSet.xaml 的交互逻辑
    /// </summary>
    public partial class TimeWindowSet : UserControl
    {
        /// <summary>
        /// This constructor creates no view model, so model stays null and DataContext is not set
        /// here. It only selects the first business when the combo box already has items.
        /// </summary>
        public TimeWindowSet()
        {
            this.InitializeComponent();

            if (cboBuss.Items.Count > 0)
            {
                cboBuss.SelectedIndex = 0;
            }
        }

        private TimeWindowSetViewModel model = null;
        /// <summary>
        /// Wraps timeWindow in a view model and makes it the DataContext. Building the view model
        /// immediately loads the grids for data.SelectedBuss.
        /// </summary>
        public TimeWindowSet(ZalteVex.ZalteVexTimeWindow timeWindow)
        {
            this.InitializeComponent();

            model = new TimeWindowSetViewModel(timeWindow);
            this.DataContext = model;
        }

        private void ButtonNewName_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                model.SaveNewBussName();
            }
            catch (Exception ex)
            {
                CIRMessageBox.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Moves the point selected in the left grid to the right. Does nothing when no point is
        /// selected.
        /// </summary>
        private void btnAddPoint_Click(object sender, EventArgs e)
        {
            ZalteVexTimeWindowBussPoint point = LeftDG.SelectedItem as ZalteVexTimeWindowBussPoint;
            if (point != null)
            {
                model.AddBussPoint(point);
            }
        }

        /// <summary>
        /// Moves the point selected in the right grid back to the left. Does nothing when no point
        /// is selected.
        /// </summary>
        private void btnRemovePoint_Click(object sender, EventArgs e)
        {
            ZalteVexTimeWindowBussPoint point = RightDG.SelectedItem as ZalteVexTimeWindowBussPoint;
            if (point != null)
            {
                model.RemoveBussPoint(point);
            }
        }

        private void btnSavePoint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                model.SaveBussPoint();
            }
            catch (Exception ex)
            {
                CIRMessageBox.ShowError(ex.Message);
            }
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Window.GetWindow(this).Close();
        }
    }

    /// <summary>
    /// Holds the business list and the two point lists that the grids bind to. ObservableCollection
    /// is used so that moves between the lists show up in the grids at once.
    /// </summary>
    public class TimeWindowSetViewModel : INotifyPropertyChanged
    {
        public List<ZalteVexTimeWindowTreeItem> BussList { get; private set; }

        private ZalteVexTimeWindowTreeItem mSelectedBuss = null;
        public ZalteVexTimeWindowTreeItem SelectedBuss
        {
            get
            {
                return mSelectedBuss;
            }
            // Every assignment reloads both lists from the server for the new business. This
            // includes the first assignment in the constructor.
            set
            {
                mSelectedBuss = value;
                NotifyPropertyChanged("SelectedBuss");

                BindGrid(mSelectedBuss.Bussname);
            }
        }

        private string mNewBussDesc = string.Empty;
        /// <summary>
        /// Write-only, so a binding can fill it. It is read only by SaveNewBussName.
        /// </summary>
        public string NewBussDesc
        {
            set
            {
                mNewBussDesc = value;
            }
        }

        public ObservableCollection<ZalteVexTimeWindowBussPoint> ListLeft { get; private set; }
        public ObservableCollection<ZalteVexTimeWindowBussPoint> ListRight { get; private set; }

        public TimeWindowSetViewModel(ZalteVex.ZalteVexTimeWindow data)
        {
            // The lists must exist before SelectedBuss is set below, because its setter calls
            // BindGrid, which clears them.
            ListLeft = new ObservableCollection<ZalteVexTimeWindowBussPoint>();
            ListRight = new ObservableCollection<ZalteVexTimeWindowBussPoint>();

            BussList = data.Roots;
            SelectedBuss = data.SelectedBuss;
        }

        /// <summary>
        /// Reloads ListLeft and ListRight for bussname. For example, if the reply holds A (Isdef
        /// True), B (Isdef False) and C (type CUS), then ListLeft is [A], ListRight is [B], and C
        /// is dropped. If the reply is not a success, both lists stay empty and the server message
        /// is shown.
        /// </summary>
        private void BindGrid(string bussname)
        {
            ListLeft.Clear();
            ListRight.Clear();

            // The send buffer is shared and static, so it is cleared first. Otherwise fields left
            // over from an earlier request would be sent again.
            CommInfo.mSendInfo1630.clear();
            CommInfo.mSendInfo1630.bussname = bussname;
            CIRAdapters.MAdapter1630.Run();

            if (CommInfo.mRecvInfo1630.XYM == ERetCode.success)
            {
                List<ZalteVexTimeWindowBussPoint> list = CommInfo.mRecvInfo1630.List;

                if (list != null && list.Count > 0)
                {
                    foreach (ZalteVexTimeWindowBussPoint item in list)
                    {
                        if (item.PointType == EBussPointType.CUS) //时间窗口的作业只能是任务
                        {
                            continue;
                        }

                        if (item.Isdef == ECtlBool.True)
                        {
                            ListLeft.Add(item);
                        }
                        else
                        {
                            ListRight.Add(item);
                        }
                    }
                }
            }
            else
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1630.retmsg);
            }
        }

        /// <summary>
        /// 保存业务名
        /// </summary>
        public void SaveNewBussName()
        {
            CommInfo.mSendInfo3011.clear();
            CommInfo.mSendInfo3011.bussname = mSelectedBuss.Bussname;
            CommInfo.mSendInfo3011.newbussdesc = mNewBussDesc;

            CIRAdapters.MAdapter3011.Run();

            if (CommInfo.mRecvInfo3011.XYM == ERetCode.success)
            {
                CIRMessageBox.ShowInfo("设置成功！");
            }
            else
            {
                throw new CIRException(CommInfo.mRecvInfo3011.retmsg);
            }
        }

        /// <summary>
        /// 保存业务下对应的作业节点列表
        /// </summary>
        public void SaveBussPoint()
        {
            if (ListRight.Count == 0)
            {
                throw new CIRException("没有选定任何作业");
            }

            // Copied into a plain List because that is the type the send buffer's List takes.
            List<ZalteVexTimeWindowBussPoint> list = new List<ZalteVexTimeWindowBussPoint>();
            foreach (ZalteVexTimeWindowBussPoint item in ListRight)
            {
                list.Add(item);
            }

            CommInfo.mSendInfo3010.clear();
            CommInfo.mSendInfo3010.bussname = mSelectedBuss.Bussname;
            CommInfo.mSendInfo3010.List = list;

            CIRAdapters.MAdapter3010.Run();

            if (CommInfo.mRecvInfo3010.XYM == ERetCode.success)
            {
                CIRMessageBox.ShowInfo("设置成功！");
            }
            else
            {
                throw new CIRException(CommInfo.mRecvInfo3010.retmsg);
            }
        }

        /// <summary>
        /// 将左侧DataGrid的作业加入右侧的DataGrid中
        /// </summary>
        /// <param name="point"></param>
        public void AddBussPoint(ZalteVexTimeWindowBussPoint point)
        {
            ListLeft.Remove(point);
            ListRight.Add(point);
        }

        /// <summary>
        /// 将右侧DataGrid的作业移除，加入左侧的DataGrid中
        /// </summary>
        /// <param name="point"></param>
        public void RemoveBussPoint(ZalteVexTimeWindowBussPoint point)
        {
            ListRight.Remove(point);
            ListLeft.Add(point);
        }

        /// <summary>
        /// Raises PropertyChanged only when there is at least one subscriber.
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
