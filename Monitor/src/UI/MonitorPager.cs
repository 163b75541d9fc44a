/*
 * A paging bar whose buttons and text boxes change the page state and then call Refresh. Refresh
 * raises DataRefreshing with the page, page size, row count, data source and selected index. The
 * handler fills in the args. OnDataRefreshing copies the results back into the fields and labels,
 * derives the page count, binds the data to the DataGrid and enables or disables navigation.
 * MDataGrid must be assigned before refreshing or setting SelectedIndex, as both write to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FensaNia;
using CIRResources;
using CIRUI;

namespace Monitor.UI
{
    /// <summary>
    /// 分页用户控件Monitor.UI.MonitorPager
    /// 处理分页数据时，调用数据分页刷新事件的事件处理程序（以下将此方法称作数据分页刷新方法），
    /// 该方法指处理数据页的方法。数据分页刷新方法传入一个包含分页信息的DataRefreshEventArgs对象，
    /// 该对象包括当前页、每页记录数、总记录数、数据源、DataGrid选择索引等。
    /// 当前的数据大小较大时，需要开启数据库分页来提高性能，总记录数请在数据库分页处理过程中取得而不是执行一次数据查询取得。
    /// 这样的处理有利于提高程序性能。
    /// </summary>
    public class MonitorPager : UserControl
    {
        #region 属性与构造

        #region 属性与事件

        /// <summary>
        /// 当前选定的记录行索引
        /// </summary>
        int selectedIndex;
        /// <summary>
        /// 每页记录数
        /// </summary>
        int rowsPerPage;
        /// <summary>
        /// 内跳转的起始页
        /// </summary>
        int defaultBeginPage;
        /// <summary>
        /// 当前数据页号
        /// </summary>
        int currentPage;
        /// <summary>
        /// 总数据页数
        /// </summary>
        int pageCount;
        /// <summary>
        /// 总记录数
        /// </summary>
        int rowCount;
        /// <summary>
        /// 最大的每页记录数
        /// </summary>
        const int maxRowsPerPage = 99999;
        /// <summary>
        /// 每页记录数输入文本框
        /// </summary>
        private MonitorTextBox textBoxRowsPerPage;
        /// <summary>
        /// 刷新按钮
        /// </summary>
        private UserContrlPageButton buttonRefresh;
        /// <summary>
        /// 总记录数文本框
        /// </summary>
        private MonitorTextBlock textBlockRowCount;
        /// <summary>
        /// 首页按钮
        /// </summary>
        private UserContrlPageButton buttonFirst;
        /// <summary>
        /// 上一页按钮
        /// </summary>
        private UserContrlPageButton buttonPrevious;
        /// <summary>
        /// 当前页编辑框
        /// </summary>
        private MonitorTextBox textBoxCurrentPage;
        /// <summary>
        /// 总页数文本框
        /// </summary>
        private MonitorTextBlock textBlockPageCount;
        /// <summary>
        /// 下一页按钮
        /// </summary>
        private UserContrlPageButton buttonNext;
        /// <summary>
        /// 尾页按钮
        /// </summary>
        private UserContrlPageButton buttonLast;
        /// <summary>
        /// 读取数据的DataGrid
        /// </summary>
        private DataGrid mDataGrid;

        public int RowsPerPage
        {
            get { return rowsPerPage; }
            set
            {
                // Writing the text box runs textBoxRowsPerPage_TextChanged whenever the text
                // differs, which reparses the value and also resets CurrentPage to 1.
                rowsPerPage = value;
                textBoxRowsPerPage.Text = rowsPerPage.ToString();
            }
        }

        /// <summary>
        /// 设置内跳转的起始页（默认为1）
        /// </summary>
        public int DefaultBeginPage { set { defaultBeginPage = value; } }

        /// <summary>
        /// 当前数据页号
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                // A page above a known page count shows an alert and falls back to
                // defaultBeginPage. When pageCount is 0, any value passes this check, and values
                // below 1 are not checked here.
                if (pageCount != 0 && value > pageCount)
                {
                    //提示
                    CIRMessageBox.ShowAlert("设置当前数据页时发生了错误。指定的数据页不存在。");
                    //改变值
                    CurrentPage = defaultBeginPage;
                    //退出
                    return;
                }
                currentPage = value;
                // Writing the text box re-enters this setter through
                // textBoxCurrentPage_TextChanged. With pageCount 0, setting 5 writes "5", the
                // handler clamps it to 0, raises it to 1 and sets page 1, so currentPage ends as
                // 1.
                textBoxCurrentPage.Text = currentPage.ToString();
            }
        }
        /// <summary>
        /// 总数据页数
        /// </summary>
        public int PageCount
        {
            get { return pageCount; }
            set
            {
                pageCount = value;
                textBlockPageCount.Text = pageCount.ToString();
            }
        }
        /// <summary>
        /// 总记录数
        /// </summary>
        public int RowCount
        {
            get { return rowCount; }
            set
            {
                rowCount = value;
                textBlockRowCount.Text = rowCount.ToString();
            }
        }

        /// <summary>
        /// 当前选定的记录行索引(用于数据查询记录变化跳转)
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                mDataGrid.SelectedIndex = selectedIndex;
            }
        }

        /// <summary>
        /// 数据表
        /// </summary>
        public DataGrid MDataGrid
        {
            get { return mDataGrid; }
            set { mDataGrid = value; }
        }
        /// <summary>
        /// 数据分页刷新事件
        /// </summary>
        public event DataRefreshEventHandler DataRefreshing;

        /// <summary>
        /// 数据分页刷新事件
        /// </summary>
        /// <param name="e">数据分页刷新事件参数</param>
        private void OnDataRefreshing(DataRefreshEventArgs e)
        {
            // With no handler attached, nothing happens, not even clearing the grid.
            if (DataRefreshing != null)
            {
                // The handler fills in the args, and the DataSource, RowCount, RowsPerPage,
                // CurrentPage and SelectedIndex read below come from it.
                DataRefreshing(this, e);
                //数据表
                mDataGrid.DataContext = null;
                // A null DataSource leaves the grid cleared and the labels unchanged; only the
                // selected index is applied.
                if (e.DataSource != null && e.RowCount > 0)
                {
                    // The page size is set before the page because a changed page-size text resets
                    // the page to 1; setting CurrentPage afterwards restores the page from the
                    // args.
                    RowsPerPage = e.RowsPerPage;
                    RowCount = e.RowCount;
                    // Page count rounds up: 250 rows at 100 per page gives 3 pages. It is set
                    // before the page, which is checked against it.
                    PageCount = Convert.ToInt32(Math.Ceiling(RowCount / (decimal)RowsPerPage));
                    CurrentPage = e.CurrentPage;
                    mDataGrid.DataContext = (e.DataSource as IEnumerable);
                    // On page 1, first and previous are off; on the last page, next and last are
                    // off; a single page turns all four off.
                    buttonPrevious.IsEnabled = !(currentPage == 1);
                    buttonFirst.IsEnabled = buttonPrevious.IsEnabled;
                    buttonNext.IsEnabled = !(currentPage == pageCount);
                    buttonLast.IsEnabled = buttonNext.IsEnabled;
                }
                else if (e.DataSource != null && e.RowCount == 0)
                {
                    // With no rows the page count works out to 0 (0 rows at 100 per page), so the
                    // bar shows page 1 of 0 with all navigation disabled. A page size of 0 in the
                    // args makes the decimal division throw.
                    CurrentPage = 1;
                    RowsPerPage = e.RowsPerPage;
                    RowCount = e.RowCount;
                    PageCount = Convert.ToInt32(Math.Ceiling(RowCount / (decimal)RowsPerPage));
                    mDataGrid.DataContext = (e.DataSource as IEnumerable);
                    buttonPrevious.IsEnabled = false;
                    buttonFirst.IsEnabled = buttonPrevious.IsEnabled;
                    buttonNext.IsEnabled = false;
                    buttonLast.IsEnabled = buttonNext.IsEnabled;
                }
                // Applied whenever a handler exists, including when DataSource was null.
                mDataGrid.SelectedIndex = e.SelectedIndex;
            }
        }

        #endregion
        #endregion

        #region 处理控件事件

        /// <summary>
        /// 尾页按钮被单击
        /// </summary>
        private void buttonLastClick(object sender, EventArgs e)
        {
            // Does nothing on the last page or when the page count is 0.
            if (currentPage < pageCount)
            {
                CurrentPage = pageCount;
                Refresh();
            }
        }

        /// <summary>
        /// 下一页按钮被单击
        /// </summary>
        private void buttonNextClick(object sender, EventArgs e)
        {
            // With pageCount 0, next is still allowed, but the increment passes through the
            // current-page text handler, which clamps it back to 1 before Refresh runs.
            if (currentPage < pageCount||pageCount==0)
            {
                CurrentPage++;
                Refresh();
            }
        }

        /// <summary>
        /// 上一页按钮被单击
        /// </summary>
        private void buttonPreviousClick(object sender, EventArgs e)
        {
            if (currentPage > 1)
            {
                CurrentPage--;
                Refresh();
            }
        }

        /// <summary>
        /// 首页按钮被单击
        /// </summary>
        /// <param name="sender">源对象</param>
        /// <param name="e">事件参数</param>
        private void buttonFirstClick(object sender, EventArgs e)
        {
            if (currentPage > 1)
            {
                CurrentPage = 1;
                Refresh();
            }
        }

        /// <summary>
        /// 刷新按钮被单击
        /// </summary>
        private void buttonRefreshClick(object sender, EventArgs e)
        {
            Refresh();
        }



        /// <summary>
        /// textBoxRowsPerPage中的文本被改变
        /// </summary>
        private void textBoxRowsPerPage_TextChanged(object sender, TextChangedEventArgs e)
        {
            MonitorTextBox textBox = sender as MonitorTextBox;
            if (textBox == null) return;
            // Text that is not a number, or is zero or below, keeps the previous page size; values
            // above 99999 are capped, e.g. "250000" becomes 99999.
            int newValue = ToInt(textBox.Text, rowsPerPage);
            if (newValue > maxRowsPerPage) newValue = maxRowsPerPage;
            RowsPerPage = newValue;
            // Every page-size change, including one made through RowsPerPage, resets to page 1
            // without refreshing.
            CurrentPage = 1;
        }

        /// <summary>
        /// 当前页文本框中的文本被改变
        /// </summary>
        private void textBoxCurrentPage_TextChanged(object sender, TextChangedEventArgs e)
        {
            MonitorTextBox textBox = sender as MonitorTextBox;
            if (textBox == null) return;

            // Unparsable text falls back to the page count. The result is capped at pageCount and
            // raised from 0 to 1, e.g. "abc" with 7 pages goes to page 7, and any input gives page
            // 1 when there are 0 pages. No refresh happens here.
            int newValue = ToInt(textBox.Text, pageCount);
            if (newValue > pageCount)
            {
                newValue = pageCount;
            }
            if (newValue == 0)
            {
                newValue++;
            }
            CurrentPage = newValue;
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitializeComponent()
        {
            //数据源
            mDataSource = new List<object>();
            //面板
            StackPanel mPanel = new StackPanel();
            mPanel.Margin = new Thickness(0, 3, 10, 0);

            //每页记录数提示等信息
            MonitorTextBlock textBlockPrompt1 = new MonitorTextBlock() { Text = "每页记录数:", VerticalAlignment = VerticalAlignment.Center };
            textBoxRowsPerPage = new MonitorTextBox() { Height = 18, Width = 38, VerticalContentAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 0, 0) };
            buttonRefresh = new UserContrlPageButton(ECommonICON.BMPagerRefresh) { ToolTip = "刷新", Margin = new Thickness(4, 0, 0, 0) };
            MonitorTextBlock textBlockPrompt2 = new MonitorTextBlock() { Text = "总记录数:", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 0, 0) }; textBlockRowCount = new MonitorTextBlock() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 0, 0) };

            //“首页”按钮
            buttonFirst = new UserContrlPageButton(ECommonICON.BMPagerFirstPage) { ToolTip = "首页", Margin = new Thickness(8, 0, 0, 0) };
            //“上一页”按钮
            buttonPrevious = new UserContrlPageButton(ECommonICON.BMPagerPrevPage) { ToolTip = "上一页" };
            //使用户可以跳转到指定的数据页

            MonitorTextBlock textBlock = new MonitorTextBlock() { Text = "第", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) };
            textBoxCurrentPage = new MonitorTextBox() { Height = 18, Width = 26, VerticalContentAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 0, 0) };
            MonitorTextBlock textBlock2 = new MonitorTextBlock() { Text = "页", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 0, 0) };
            MonitorTextBlock textBlock3 = new MonitorTextBlock() { Text = " 共", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 0, 0) };

            //显示总数据页数
            textBlockPageCount = new MonitorTextBlock() { VerticalAlignment = VerticalAlignment.Center };
            MonitorTextBlock textBlock4 = new MonitorTextBlock() { Text = "页", VerticalAlignment = VerticalAlignment.Center };

            //“下一页”按钮
            buttonNext = new UserContrlPageButton(ECommonICON.BMPagerNextPage) { ToolTip = "下一页", Margin = new Thickness(8, 0, 0, 0) };
            //“尾页”按钮
            buttonLast = new UserContrlPageButton(ECommonICON.BMPagerLastPage) { ToolTip = "转到尾页" };

            //设置提示信息面板(水平方向，靠右)
            mPanel.Orientation = Orientation.Horizontal;
            mPanel.HorizontalAlignment = HorizontalAlignment.Right;
            mPanel.FlowDirection = FlowDirection.LeftToRight;
            //添加控件到该面板
            mPanel.Children.Add(textBlockPrompt1);
            mPanel.Children.Add(textBoxRowsPerPage);
            mPanel.Children.Add(buttonRefresh);
            mPanel.Children.Add(textBlockPrompt2);
            mPanel.Children.Add(textBlockRowCount);
            mPanel.Children.Add(buttonFirst);
            mPanel.Children.Add(buttonPrevious);
            mPanel.Children.Add(textBlock);
            mPanel.Children.Add(textBoxCurrentPage);
            mPanel.Children.Add(textBlock4);
            mPanel.Children.Add(textBlock3);
            mPanel.Children.Add(textBlockPageCount);
            mPanel.Children.Add(textBlock2);
            mPanel.Children.Add(buttonNext);
            mPanel.Children.Add(buttonLast);
            //设置内容面板
            this.Content = mPanel;

            //按钮事件处理程序
            buttonRefresh.Click += new EventHandler(buttonRefreshClick);
            buttonFirst.Click += new EventHandler(buttonFirstClick);
            buttonPrevious.Click += new EventHandler(buttonPreviousClick);
            buttonNext.Click += new EventHandler(buttonNextClick);
            buttonLast.Click += new EventHandler(buttonLastClick);
            textBoxCurrentPage.TextChanged += new TextChangedEventHandler(textBoxCurrentPage_TextChanged);
            textBoxRowsPerPage.TextChanged += new TextChangedEventHandler(textBoxRowsPerPage_TextChanged);
        }

        #endregion 处理控件事件

        #region 工具方法

        /// <summary>
        /// 字符串转换成数字整型
        /// </summary>
        /// <param name="s">字符串</param>
        /// <param name="defaultValue">转换失败的默认值</param>
        private int ToInt(string s, int defaultValue)
        {
            try
            {
                // Convert.ToInt32 throws for empty, non-numeric or out-of-range text; both a throw
                // and a result of 0 or less return defaultValue.
                int result = Convert.ToInt32(s);
                if (result <= 0) result = defaultValue;
                return result;
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 刷新当前页
        /// </summary>
        public void Refresh()
        {
            Refresh(currentPage, rowsPerPage);
        }

        public void Refresh(int currentPage)
        {
            Refresh(currentPage, rowsPerPage);
        }

        public void Refresh(int currentPage, int rowsPerPage)
        {
            // Writes the fields directly, skipping the setters' text boxes and checks; the labels
            // catch up only when OnDataRefreshing applies the handler's results.
            this.currentPage = currentPage;
            this.rowsPerPage = rowsPerPage;
            // The args carry the current rowCount and the shared mDataSource; the handler's
            // answers are read back from this same args object.
            OnDataRefreshing(new DataRefreshEventArgs(this.currentPage, this.rowsPerPage, ref rowCount, mDataSource, selectedIndex));
        }

        #endregion 工具方法
        /// <summary>
        /// 数据源
        /// </summary>
        object mDataSource;

        public MonitorPager()
        {
            // The controls must exist before any setter below writes to their text.
            InitializeComponent();
            // Set after InitializeComponent so this field holds the default of 100 that the
            // page-size fallback below uses.
            rowsPerPage = 100;
            defaultBeginPage = 1;

            //初始化为第一页，总页数以及每页记录数为0
            if (textBoxCurrentPage.Text != string.Empty)
            {
                CurrentPage = ToInt(textBoxCurrentPage.Text, 1);
            }
            else
            {
                // A new text box is empty, so this branch sets page 1, and pageCount is still 0 so
                // the setter accepts it.
                CurrentPage = defaultBeginPage;
            }

            // The labels start empty, so these give page count 0, row count 0 and 100 rows per
            // page; writing "100" also resets the page to 1.
            PageCount = ToInt(textBlockPageCount.Text, 0);
            RowCount = ToInt(textBlockRowCount.Text, 0);
            RowsPerPage = ToInt(textBoxRowsPerPage.Text, rowsPerPage);
        }
    }
}
