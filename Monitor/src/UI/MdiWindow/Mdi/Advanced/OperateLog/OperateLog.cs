/*
 * Builds an operation-log query view in code: a horizontal bar with begin date, end date, user and
 * a query button docked on top, and the result grid filling the rest. Query runs when the control
 * loads and on each button click. It rejects a missing or reversed date range, sends the dates as
 * text and the user box content through the 1511 adapter, and hands the reply container to the
 * grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using FensaNia;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.OperateLog
{
    /// <summary>
    /// 用户操作记录：按日期范围与用户查询（1511），结果分页显示
    /// </summary>
    public class OperateLog : UserControl
    {
        /// <summary>
        /// The default range covers the two days before today plus today, three calendar days in
        /// all.
        /// </summary>
        private readonly DatePicker mBeginDate = new DatePicker() { Width = 120, Margin = new Thickness(4), SelectedDate = DateTime.Now.Date.AddDays(-2) };
        private readonly DatePicker mEndDate = new DatePicker() { Width = 120, Margin = new Thickness(4), SelectedDate = DateTime.Now.Date };
        private readonly TextBox mUser = new TextBox() { Width = 120, Margin = new Thickness(4) };
        private readonly OperateLogGrid mGrid = new OperateLogGrid();

        public OperateLog()
        {
            Button btnQuery = new Button() { Content = "查询", Width = 60, Margin = new Thickness(4) };
            btnQuery.Click += (s, e) => Query();
            StackPanel filter = new StackPanel() { Orientation = Orientation.Horizontal };
            filter.Children.Add(mBeginDate);
            filter.Children.Add(mEndDate);
            filter.Children.Add(new TextBlock() { Text = "用户：", VerticalAlignment = VerticalAlignment.Center });
            filter.Children.Add(mUser);
            filter.Children.Add(btnQuery);
            DockPanel.SetDock(filter, Dock.Top);
            DockPanel panel = new DockPanel();
            panel.Children.Add(filter);
            // As the last child of the DockPanel, the grid fills all the space left below the
            // filter bar.
            panel.Children.Add(mGrid);
            Content = panel;
            // Loaded can fire again when the control is put back into a visual tree, and each time
            // it queries again.
            Loaded += (s, e) => Query();
        }

        private void Query()
        {
            // An equal begin and end date passes and queries a single day; a reversed range only
            // shows a message and sends nothing.
            if (!mBeginDate.SelectedDate.HasValue || !mEndDate.SelectedDate.HasValue || mBeginDate.SelectedDate > mEndDate.SelectedDate)
            {
                CIRMessageBox.ShowInfo("请选择正确的日期范围！");
                return;
            }
            CommInfo.mSendInfo1511.clear();
            // Only the date part is sent, as a four-digit year followed by a two-digit month and
            // day with no separators.
            CommInfo.mSendInfo1511.begindate = mBeginDate.SelectedDate.Value.ToString("yyyyMMdd");
            CommInfo.mSendInfo1511.enddate = mEndDate.SelectedDate.Value.ToString("yyyyMMdd");
            // The user text is sent exactly as typed, including empty or surrounding spaces.
            CommInfo.mSendInfo1511.operuser = mUser.Text;
            CIRAdapters.MAdapter1511.Run();
            // On failure the grid keeps its previous results.
            if (CommInfo.mRecvInfo1511.XYM == ERetCode.success)
                mGrid.DataSource = CommInfo.mRecvInfo1511.container;
            else
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1511.retmsg);
        }
    }
}
