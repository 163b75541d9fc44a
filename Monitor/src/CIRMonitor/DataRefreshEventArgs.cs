/*
 * Carries the data of a refresh event to DataRefreshEventHandler subscribers. The first
 * constructor sets only RunType. The second fills the paging properties. The second takes rowCount
 * by ref but only reads it into RowCount, so results come back through the properties rather than
 * through that parameter.
 */
using System;
using Monitor.UI;

namespace Monitor.UI
{
    /// <summary>
    /// 数据刷新事件触发器
    /// </summary>
    public class DataRefreshEventArgs : EventArgs
    {
        /// <summary>
        /// Public field set only by the first constructor; it stays null when the paging
        /// constructor is used.
        /// </summary>
        public string RunType; //监控运行段类型

        /// <summary>
        /// 数据刷新事件触发器
        /// </summary>
        /// <param name="executeType"></param>
        public DataRefreshEventArgs(string executeType)
        {
            RunType = executeType;           
        }

        /// <summary>
        /// 分页刷新：页号、每页行数、总行数、当前页数据、选中行（处理方设置 RowCount 与 DataSource）
        /// </summary>
        public DataRefreshEventArgs(int currentPage, int rowsPerPage, ref int rowCount, object dataSource, int selectedIndex)
        {
            CurrentPage = currentPage;
            RowsPerPage = rowsPerPage;
            RowCount = rowCount;
            DataSource = dataSource;
            SelectedIndex = selectedIndex;
        }

        public int CurrentPage { get; set; }
        public int RowsPerPage { get; set; }
        public int RowCount { get; set; }
        public object DataSource { get; set; }
        public int SelectedIndex { get; set; }
    }
}

/// <summary>
/// 数据刷新事件
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
public delegate void DataRefreshEventHandler(object sender, DataRefreshEventArgs e);
