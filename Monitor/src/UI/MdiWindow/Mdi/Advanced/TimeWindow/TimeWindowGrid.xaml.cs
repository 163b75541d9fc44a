/*
 * Wraps a DataGrid and re-raises a double-click on any row as RowDoubleClick, passing the grid as
 * sender so listeners can read its selected item.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TimeWindow
{
    /// <summary>
    /// DataGrid界面控制。
    /// </summary>
    public partial class TimeWindowGrid : UserControl
    {
        /// <summary>
        /// 行双击事件。
        /// </summary>
        public event EventHandler RowDoubleClick;
        /// <summary>
        /// 构造 DataGrid界面控制 对象。
        /// </summary>
        public TimeWindowGrid()
        {
            InitializeComponent();
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Rows get the handler as they load and lose it as they unload, so a row loaded again
            // never holds two subscriptions.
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
            // Handled is set whether or not anyone listens, so the double-click does not travel
            // further up the tree.
            e.Handled = true;
        }

    }
}
