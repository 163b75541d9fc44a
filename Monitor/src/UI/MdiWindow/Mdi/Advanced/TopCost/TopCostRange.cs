/*
 * Shows a cost ranking as four-column grid rows, one per job, with the same layout as the
 * exception ranking. Setting DataSource rebuilds every row, scaling each job's CurrTC against the
 * last ValueRange entry into a bar width from 0 to 1. Clicking a row makes it the only selected
 * one and raises SelectChange.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TopCost
{
    /// <summary>
    /// 耗时排行：每个作业一行（序号、名称、耗时比例条、耗时），单击选中
    /// </summary>
    public class TopCostRange : UserControl
    {
        private readonly Grid mGrid = new Grid();
        private readonly List<TopCostRangeItem> mItems = new List<TopCostRangeItem>();

        public event EventHandler SelectChange;

        public TopCostRangeItem SelectedItem { get; private set; }

        public TopCostRange()
        {
            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40) });
            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            mGrid.ColumnDefinitions.Add(new ColumnDefinition());
            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(60) });
            Content = new ScrollViewer() { Content = mGrid, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        /// <summary>
        /// 耗时按 ValueRange 的最大刻度折算为比例
        /// </summary>
        public CDataTopCostContainer DataSource
        {
            set
            {
                // The reset clears the old selection without raising SelectChange.
                mGrid.Children.Clear();
                mGrid.RowDefinitions.Clear();
                mItems.Clear();
                SelectedItem = null;
                // ValueRange must not be empty. With a maximum of 120, a CurrTC of 30 gives a
                // width of 0.25, and anything above 120 is capped at 1.
                double max = value.ValueRange[value.ValueRange.Length - 1];
                foreach (CDataTopCost data in value.List)
                {
                    mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(40) });
                    // The row index is the item count before adding, so rows follow List order
                    // from 0.
                    TopCostRangeItem item = new TopCostRangeItem(mGrid, mItems.Count, data);
                    item.SetWidth(Math.Min(1, data.CurrTC / max));
                    item.Click += Item_Click;
                    mItems.Add(item);
                }
            }
        }

        private void Item_Click(object sender, EventArgs e)
        {
            // Raised on every click, including on the row already selected.
            SelectedItem = sender as TopCostRangeItem;
            mItems.ForEach(c => c.IsSelected = c == SelectedItem);
            if (SelectChange != null)
                SelectChange(this, EventArgs.Empty);
        }
    }
}
