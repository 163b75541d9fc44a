/*
 * Builds, in code, one row of a time-window tree, with a header and a timeline side by side in a
 * 3:5 split of the row. The header indents by depth and shows an expand icon and the item name.
 * The timeline can show an expected bar and an actual bar, each placed in proportion to its time
 * inside the window. Clicking the row paints it as selected and raises Selected, while clicking
 * the icon toggles the open state and raises Expanded or Collpased. The row does not show or hide
 * child rows itself; that is left to listeners.
 */
using System;
using System.Windows.Controls;
using ZalteVex;
using CIRResources;
using CIRResources.SImageManager;
using System.Windows;
using System.Windows.Input;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TimeWindow
{
    public class TimeWindowFlowItem : Grid
    {
        /// <summary>
        /// 是展开还是收缩
        /// </summary>
        private Boolean mIsOpened;

        /// <summary>
        /// 是展开还是收缩
        /// </summary>
        private Boolean IsOpened
        {
            // Write-only; returns early when the value is unchanged, so Expanded and Collpased
            // fire only on a real change. The icon shows "collapse" while open.
            set
            {
                if (mIsOpened == value) return;
                mIsOpened = value;
                if (mIsOpened)
                {
                    icon.Source = ImageManager.CommonICON(ECommonICON.BMResourceCollapse).Source;
                    if (Expanded != null) Expanded(this, new EventArgs());
                }
                else
                {
                    icon.Source = ImageManager.CommonICON(ECommonICON.BMResourceExpand).Source;
                    if (Collpased != null) Collpased(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public Boolean IsSelected
        {
            // Stores nothing; it only repaints header and content, and false restores the
            // constructor's background. Clearing other rows is up to the caller.
            set
            {
                if (value == false)
                {
                    header.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FFF8F8");
                    content.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FFF8F8");
                }
                else
                {
                    header.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#D6DBE9");
                    content.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#D6DBE9");
                }
            }
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public event EventHandler Selected;

        /// <summary>
        /// 展开事件
        /// </summary>
        public event EventHandler Expanded;

        /// <summary>
        /// 收起事件
        /// </summary>
        public event EventHandler Collpased;


        /// <summary>
        /// Set once in the constructor and exposed read-only through MData.
        /// </summary>
        private ZalteVexTimeWindowTreeItem mData;

        public ZalteVexTimeWindowTreeItem MData
        {
            get { return mData; }
        }

        /// <summary>
        /// These fields are initialised before the constructor body runs, so createHeader and the
        /// bar methods can add into them.
        /// </summary>
        StackPanel header = new StackPanel() { Orientation = Orientation.Horizontal };
        Grid content = new Grid();
        Image icon = new Image()
        {
            Height = 16,
            Width = 16,
            VerticalAlignment = System.Windows.VerticalAlignment.Center,
            Cursor = Cursors.Hand,
            Margin = new Thickness(12, 0, 0, 0)
        };

        /// <summary>
        /// 构造并初始化
        /// </summary>
        public TimeWindowFlowItem(ZalteVexTimeWindowTreeItem _data, ZalteVexTimeWindow timeWindow)
        {
            mData = _data;
            this.Height = 24;
            this.Margin = new Thickness(2);
            ///建列
            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });
            // Star widths 3 and 5 give the header 3/8 and the content 5/8 of the row width.
            this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5, GridUnitType.Star) });
            this.Children.Add(header);
            this.Children.Add(content);
            // Content goes to column 1; the header keeps the default column 0.
            content.SetValue(Grid.ColumnProperty, 1);
            createHeader();

            // The tooltip and both bars are only added when the time window is set to draw.
            if (timeWindow.IsDrawWindow)
            {
                if (!string.IsNullOrEmpty(MData.UI_ToolTipDesc))
                {
                    content.ToolTip = MData.UI_ToolTipDesc;
                }
                contentExpectBar(timeWindow.Win_begin, timeWindow.Win_end);
                contentRealBar(timeWindow.Win_begin, timeWindow.Win_end);
            }

            // Mouse events from the icon bubble up to this handler too, and the icon handler does
            // not mark them handled, so clicking the icon also selects the row.
            this.MouseDown += new MouseButtonEventHandler(TimeWindowFlowItem_MouseDown);

            ///设置背景
            header.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FFF8F8");
            content.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FFF8F8");

            // A context menu is attached only when a flow with this item's flow name is found.
            CData_Flow flow = Global.ZalteVex.GetDataObject_Flow(_data.Data.Flowname);
            if (flow != null)
            {
                this.ContextMenu = new TccCommandContextMenu(flow);
            }
        }

        /// <summary>
        /// 鼠标单击后被选中
        /// </summary>
        private void TimeWindowFlowItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            IsSelected = true;
            if (Selected != null) Selected(this, new EventArgs());
        }

        /// <summary>
        /// 画窗口期栏
        /// </summary>
        private void contentExpectBar(DateTime win_begin, DateTime win_end)
        {
            // Draws three star columns (before, bar, after) so the middle column spans the
            // expected run inside the window.
            if (!MData.Data.IsDrawExpectBar) return;
            Grid expectBar = new Grid() { Margin = new Thickness(0, 2, 0, 2) };
            content.Children.Add(expectBar);
            ///通过开始区间算出占的秒数
            double prebegin = (MData.Data.Ygbegintime.Value - win_begin).TotalSeconds;
            // Subtracting Ygcusttime in seconds leaves the middle column equal to Ygcusttime.
            // Example: window 08:00–10:00 is 7200 s, begin 08:30 gives 1800, Ygcusttime 1800 gives
            // 5400−1800 = 3600 after, so the ratio is 1800:1800:3600 and the bar runs from 25% to
            // 50%.
            double precust = (win_end - MData.Data.Ygbegintime.Value).TotalSeconds - MData.Data.Ygcusttime;
            double realbegin = (win_end - win_begin).TotalSeconds - prebegin - precust;
            ///建列
            expectBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(prebegin, GridUnitType.Star) });
            expectBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(realbegin, GridUnitType.Star) });
            expectBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(precust, GridUnitType.Star) });
            Border mid = new Border()
            {
                Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#D4ECB8"),
                BorderThickness = new Thickness(0, 0, 0, 0)
            };
            expectBar.Children.Add(mid);
            mid.SetValue(Grid.ColumnProperty, 1);
        }

        /// <summary>
        /// 画实际栏
        /// </summary>
        private void contentRealBar(DateTime win_begin, DateTime win_end)
        {
            // Same three-column layout, but the middle column spans Begintime to Endtime.
            if (!MData.Data.IsDrawRealBar) return;
            Grid exceptBar = new Grid() { Margin = new Thickness(0, 2, 0, 2) };
            content.Children.Add(exceptBar);
            ///通过开始区间算出占的秒数
            double prebegin = (MData.Data.Begintime.Value - win_begin).TotalSeconds;
            // Example: window 08:00–10:00, begin 09:00, end 09:30 gives 3600:1800:1800, so the bar
            // runs from 50% to 75%.
            double precust = (win_end - MData.Data.Endtime.Value).TotalSeconds;
            double realbegin = (win_end - win_begin).TotalSeconds - prebegin - precust;
            ///建列
            exceptBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(prebegin, GridUnitType.Star) });
            exceptBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(realbegin, GridUnitType.Star) });
            exceptBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(precust, GridUnitType.Star) });
            // Added after the expected bar in the same cell, so it is drawn on top; the 0.6
            // opacity lets the expected bar show through where they overlap.
            Border mid = new Border()
            {
                Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#63CF94"),
                Opacity = 0.6,
                BorderThickness = new Thickness(0, 0, 0, 0)
            };
            exceptBar.Children.Add(mid);
            mid.SetValue(Grid.ColumnProperty, 1);
        }

        /// <summary>
        /// 创建头部
        /// </summary>
        private void createHeader()
        {
            // An empty Border indents the header by 24 px per depth level.
            Border border = new Border() { Margin = new Thickness(24 * MData.Depth, 0, 0, 0) };
            header.Children.Add(border);
            // Only items with children get a clickable expand icon. Leaves get a placeholder icon
            // of the same size, which keeps the labels aligned; with hit testing off it ignores
            // clicks, and the row still takes them.
            if (MData.Children.Count > 0)
            {
                icon.Source = ImageManager.CommonICON(ECommonICON.BMResourceExpand).Source;
                header.Children.Add(icon);
                icon.MouseLeftButtonDown += new MouseButtonEventHandler(Icon_MouseLeftButtonDown);
            }
            else
            {
                icon.Source = ImageManager.CommonICON(ECommonICON.NULLICON).Source;
                header.Children.Add(icon);
                icon.IsHitTestVisible = false;
            }
            ///画标签
            TextBlock tb = new TextBlock()
            {
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                TextTrimming = TextTrimming.WordEllipsis,
                Margin = new Thickness(4, 0, 0, 0)
            };
            header.Children.Add(tb);
            // The label is trimmed with an ellipsis, so the full name is repeated as a tooltip.
            tb.Text = mData.UI_Name;
            tb.ToolTip = mData.UI_Name;
        }

        /// <summary>
        /// 当图片带点击展开时
        /// </summary>
        private void Icon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles through IsOpened, which swaps the icon and raises the matching event.
            if (mIsOpened == false) { IsOpened = true; return; }
            IsOpened = false;
        }
    }
}
