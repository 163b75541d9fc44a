/*
 * Builds a time-window view in code: a status-count chart with a settings button on top, a
 * business and container tree list in the larger middle row, and a history grid below. Refresh
 * loads the whole tree through the 1631 adapter, makes the first root the current business, binds
 * the tree and charts the counts summed over the roots. Selecting a tree row narrows the chart to
 * that row's counts and loads its run history through the 1632 adapter. The loaded tree object is
 * kept in mData and also passed to the settings command, so the command sees the SelectedBuss this
 * view sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using FensaNia;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TimeWindow
{
    /// <summary>
    /// 时间窗口图：业务与容器的时间条（1631），作业状态统计，选中项的历史运行（1632），业务关键作业设置
    /// </summary>
    public class TimeWindow : UserControl
    {
        public readonly TimeWindowFlowList ucflow = new TimeWindowFlowList();
        private readonly TimeWindowGrid mGrid = new TimeWindowGrid();
        private readonly TimeWindowTotal mTotal = new TimeWindowTotal() { Height = 160 };
        /// <summary>
        /// The button shares row 0 with the chart and sits over its top right corner.
        /// </summary>
        private readonly Button btnSet = new Button() { Content = "设置", Width = 60, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top, Command = Commands.CMDOpenTimeWindowSet };
        /// <summary>
        /// Stays null until the first successful Refresh. BindHistory can only run after that,
        /// because tree rows exist only once DataBind has been given mData.
        /// </summary>
        private ZalteVexTimeWindow mData;

        public TimeWindow()
        {
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            // The tree list gets twice the height of the history grid, from 2 star against 1 star.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(2, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(ucflow, 1);
            Grid.SetRow(mGrid, 2);
            grid.Children.Add(mTotal);
            grid.Children.Add(btnSet);
            grid.Children.Add(ucflow);
            grid.Children.Add(mGrid);
            Content = grid;
            ucflow.SelectChanged += (s, e) => BindHistory();
            Refresh();
        }

        public void Refresh()
        {
            CommInfo.mSendInfo1631.clear();
            CommInfo.mSendInfo1631.isTotal = ECtlBool.True;
            CIRAdapters.MAdapter1631.Run();
            // On failure the previous mData, tree and chart stay as they were.
            if (CommInfo.mRecvInfo1631.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1631.retmsg);
                return;
            }
            mData = CommInfo.mRecvInfo1631.dataTimeWindow;
            // The result is null when there are no roots.
            mData.SelectedBuss = mData.Roots.FirstOrDefault();
            btnSet.CommandParameter = mData;
            ucflow.DataBind(mData);
            // Only the root entries are summed, not their children.
            ShowTotal(mData.Roots.Select(c => c.Data));
        }

        /// <summary>
        /// 作业状态统计图：各状态的作业数
        /// </summary>
        private void ShowTotal(IEnumerable<ZalteVexTimeWindowStruct> data)
        {
            // The list is made once so that the seven sums below do not each enumerate the source
            // again.
            List<ZalteVexTimeWindowStruct> list = data.ToList();
            // Seven categories in a fixed order, each summed across the entries; for example, two
            // roots with 3 and 4 errors give an error bar of 7.
            mTotal.DataContext = new Monitor.Model.ColumnBarModel(new List<KeyValuePair<string, int>>()
            {
                new KeyValuePair<string, int>("未运行", list.Sum(c => c.Count_norun)),
                new KeyValuePair<string, int>("运行中", list.Sum(c => c.Count_running)),
                new KeyValuePair<string, int>("出错", list.Sum(c => c.Count_error)),
                new KeyValuePair<string, int>("失败", list.Sum(c => c.Count_failed)),
                new KeyValuePair<string, int>("成功", list.Sum(c => c.Count_success)),
                new KeyValuePair<string, int>("警告", list.Sum(c => c.Count_warning)),
                new KeyValuePair<string, int>("其他", list.Sum(c => c.Count_other)),
            });
        }

        private void BindHistory()
        {
            // The grid is cleared before the null check, so it is also empty when nothing is
            // selected.
            mGrid.dataGrid.ItemsSource = null;
            if (ucflow.CurrentItem == null)
                return;
            // The current business is the first root with the row's Bussname, so selecting a
            // container row picks its business root; it becomes null when no root matches.
            mData.SelectedBuss = mData.Roots.Find(c => c.Bussname == ucflow.CurrentItem.MData.Bussname);
            // The chart now shows only the selected row's own counts until the next Refresh.
            ShowTotal(new[] { ucflow.CurrentItem.MData.Data });
            CommInfo.mSendInfo1632.clear();
            CommInfo.mSendInfo1632.bussname = ucflow.CurrentItem.MData.Bussname;
            CommInfo.mSendInfo1632.flowname = ucflow.CurrentItem.MData.Data.Flowname;
            CIRAdapters.MAdapter1632.Run();
            if (CommInfo.mRecvInfo1632.XYM == ERetCode.success)
                mGrid.dataGrid.ItemsSource = new TimeWindowGridViewModel(CommInfo.mRecvInfo1632.List).List;
            else
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1632.retmsg);
        }
    }

    /// <summary>
    /// 业务/容器树的行列表：展开显示子项，收起隐藏全部下级，单击选中
    /// </summary>
    public class TimeWindowFlowList : UserControl
    {
        /// <summary>
        /// Rows are added depth first, parent before children, in the same order as mItems.
        /// </summary>
        private readonly StackPanel mPanel = new StackPanel();
        private readonly List<TimeWindowFlowItem> mItems = new List<TimeWindowFlowItem>();

        public event EventHandler SelectChanged;

        public TimeWindowFlowItem CurrentItem { get; private set; }

        public TimeWindowFlowList()
        {
            Content = new ScrollViewer() { Content = mPanel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        /// <summary>
        /// Rebuilds every row and clears the current row without raising SelectChanged.
        /// </summary>
        public void DataBind(ZalteVexTimeWindow timeWindow)
        {
            mPanel.Children.Clear();
            mItems.Clear();
            CurrentItem = null;
            timeWindow.Roots.ForEach(c => Add(c, timeWindow));
        }

        private void Add(ZalteVexTimeWindowTreeItem data, ZalteVexTimeWindow timeWindow)
        {
            TimeWindowFlowItem item = new TimeWindowFlowItem(data, timeWindow);
            // Only depth-0 rows start visible, so the tree starts fully collapsed.
            item.Visibility = data.Depth == 0 ? Visibility.Visible : Visibility.Collapsed;
            item.Selected += (s, e) => Select(item);
            // Expanding shows only the direct children; deeper rows stay hidden until their own
            // parent is expanded.
            item.Expanded += (s, e) => SetChildren(data, true);
            // Collapsing hides every descendant, recursively.
            item.Collpased += (s, e) => SetChildren(data, false);
            mItems.Add(item);
            mPanel.Children.Add(item);
            data.Children.ForEach(c => Add(c, timeWindow));
        }

        private void SetChildren(ZalteVexTimeWindowTreeItem data, bool visible)
        {
            foreach (ZalteVexTimeWindowTreeItem child in data.Children)
            {
                // Rows are matched by reference to the child object, so the tree must be the one
                // passed to the last DataBind.
                mItems.Find(c => c.MData == child).Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
                if (!visible)
                    SetChildren(child, false);
            }
        }

        private void Select(TimeWindowFlowItem item)
        {
            CurrentItem = item;
            mItems.ForEach(c => c.IsSelected = c == item);
            // Raised on every selection, including reselecting the current row.
            if (SelectChanged != null)
                SelectChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 按业务名与容器名选中对应行
        /// </summary>
        public void SetItemByData(ZalteVexTimeWindowTreeItem data)
        {
            // Rows are matched by business and container name rather than by reference, so a data
            // object from another load still finds its row. With no match nothing changes and no
            // event is raised, and a matching row inside a collapsed branch is selected without
            // being made visible.
            if (data == null)
                return;
            TimeWindowFlowItem item = mItems.Find(c => c.MData.Bussname == data.Bussname && c.MData.Data.Flowname == data.Data.Flowname);
            if (item != null)
                Select(item);
        }
    }
}
