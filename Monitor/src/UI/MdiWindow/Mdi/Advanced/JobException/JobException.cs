/*
 * Builds an exception-analysis view in code, with a filter bar on top, a ranking of jobs by error
 * count in the middle and a grid of run records at the bottom. Submitting the filter requests the
 * ranking through the 1621 adapter and hands the reply container to the ranking. Clicking a
 * ranking row raises SelectChange, which requests that job's runs through the 1501 adapter over
 * the same date range. Both requests go through shared CommInfo send and receive objects, so each
 * is cleared, filled, run and then checked for a success code, in that order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using FensaNia;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.JobException
{
    /// <summary>
    /// 异常作业分析：筛选条件、异常次数排行（1621）、选中作业的运行记录（1501）
    /// </summary>
    public class JobException : UserControl
    {
        public readonly JobExceptionFilter filter = new JobExceptionFilter();
        public readonly JobExceptionRange chartRange = new JobExceptionRange();
        private readonly JobExceptionGrid DG = new JobExceptionGrid();

        public JobException()
        {
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            // The filter keeps the default row 0 with automatic height; the ranking and the run
            // grid split the two remaining star rows equally.
            Grid.SetRow(chartRange, 1);
            Grid.SetRow(DG, 2);
            grid.Children.Add(filter);
            grid.Children.Add(chartRange);
            grid.Children.Add(DG);
            Content = grid;
            // Every submit reloads the ranking; the constructor also loads it once with the
            // filter's initial values.
            filter.Submit += (s, e) => DataBind();
            chartRange.SelectChange += (s, e) => BindJobData();
            DataBind();
        }

        public void DataBind()
        {
            // Old run records are dropped first, so rows from a job of the previous ranking never
            // stay on screen, even when the request below fails.
            DG.dataGrid.ItemsSource = null;
            CommInfo.mSendInfo1621.clear();
            CommInfo.mSendInfo1621.begindate = filter.Q_BeginDate;
            CommInfo.mSendInfo1621.enddate = filter.Q_EndDate;
            CommInfo.mSendInfo1621.tccname = filter.Q_TccName;
            CIRAdapters.MAdapter1621.Run();
            // On failure the error text is shown and the ranking keeps its previous rows.
            if (CommInfo.mRecvInfo1621.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1621.retmsg);
                return;
            }
            // Setting DataSource rebuilds every ranking row and clears the ranking's selection.
            chartRange.DataSource = CommInfo.mRecvInfo1621.container;
        }

        private void BindJobData()
        {
            // Without a selected ranking row nothing is requested and the run grid is left
            // unchanged.
            if (chartRange.SelectedItem == null)
                return;
            DG.dataGrid.ItemsSource = null;
            CommInfo.mSendInfo1501.clear();
            CommInfo.mSendInfo1501.begintime = filter.Q_BeginDate;
            CommInfo.mSendInfo1501.endtime = filter.Q_EndDate;
            // Job and container names come from the clicked ranking row, while the dates come from
            // the filter as it is now, which may differ from the dates used to build the ranking.
            CommInfo.mSendInfo1501.jobname = chartRange.SelectedItem.Data.JobName;
            CommInfo.mSendInfo1501.tccname = chartRange.SelectedItem.Data.TccName;
            CommInfo.mSendInfo1501.statelist = string.Empty;
            CIRAdapters.MAdapter1501.Run();
            // On failure the grid stays empty because it was cleared above.
            if (CommInfo.mRecvInfo1501.XYM == ERetCode.success)
                DG.dataGrid.ItemsSource = CommInfo.mRecvInfo1501.container.List;
            else
                CIRMessageBox.ShowError(CommInfo.mRecvInfo1501.retmsg);
        }
    }

    /// <summary>
    /// 异常次数排行：每个作业一行，单击选中
    /// </summary>
    public class JobExceptionRange : UserControl
    {
        private readonly Grid mGrid = new Grid();
        private readonly List<JobExceptionRangeItem> mItems = new List<JobExceptionRangeItem>();

        public event EventHandler SelectChange;

        public JobExceptionRangeItem SelectedItem { get; private set; }

        public JobExceptionRange()
        {
            // Four columns: 40 pixels, automatic, the remaining width, and 60 pixels. Each row
            // item receives this grid and its row index and fills its row.
            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40) });
            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            mGrid.ColumnDefinitions.Add(new ColumnDefinition());
            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(60) });
            Content = new ScrollViewer() { Content = mGrid, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        public CDataTopExceptionContainer DataSource
        {
            set
            {
                // Rows, items and selection are all reset, so the earlier selection is gone and
                // SelectChange is not raised for the reset.
                mGrid.Children.Clear();
                mGrid.RowDefinitions.Clear();
                mItems.Clear();
                SelectedItem = null;
                // The last ValueRange entry is the scale maximum, so ValueRange must not be empty.
                // With a maximum of 50, an ErrCount of 20 gives a width of 0.4, and a count above
                // the maximum is capped at 1.
                double max = value.ValueRange[value.ValueRange.Length - 1];
                foreach (CDataTopException data in value.List)
                {
                    mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(40) });
                    // The row index is the item count before adding, so rows are numbered 0, 1, 2
                    // in List order.
                    JobExceptionRangeItem item = new JobExceptionRangeItem(mGrid, mItems.Count, data);
                    item.SetWidth(Math.Min(1, data.ErrCount / max));
                    item.Click += (s, e) =>
                    {
                        SelectedItem = s as JobExceptionRangeItem;
                        // Exactly the clicked item ends up selected and all others are deselected.
                        mItems.ForEach(c => c.IsSelected = c == SelectedItem);
                        // Raised on every click, including a repeated click on the row that is
                        // already selected.
                        if (SelectChange != null)
                            SelectChange(this, EventArgs.Empty);
                    };
                    mItems.Add(item);
                }
            }
        }
    }
}
