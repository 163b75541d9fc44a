/*
 * Wraps a DataGrid and re-raises a double-click on any of its rows as RowDoubleClick, with the
 * grid itself as sender, so listeners read the selection from the grid. The handler is attached as
 * each row loads and removed as it unloads, so a row that is loaded again does not end up with two
 * subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using System.Windows.Input;
using De.TorstenMandelkow.MetroChart;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.ScheduleDistribute
{
    /// <summary>
    /// DataGrid界面控制。
    /// </summary>
    public partial class ScheduleDistribute : UserControl
    {
        /// <summary>
        /// 行双击事件。
        /// </summary>
        public event EventHandler RowDoubleClick;
        /// <summary>
        /// 构造 DataGrid界面控制 对象。
        /// </summary>
        public ScheduleDistribute()
        {
            InitializeComponent();
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseDoubleClick += Row_MouseDoubleClick;
        }

        private void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.MouseDoubleClick -= Row_MouseDoubleClick;
        }

        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (RowDoubleClick != null)
                RowDoubleClick(dataGrid, new EventArgs());
            // Marked handled even when nobody listens, so the double-click stops bubbling past the
            // row.
            e.Handled = true;
        }
    }
}
