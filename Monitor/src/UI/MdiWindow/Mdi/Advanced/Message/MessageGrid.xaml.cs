/*
 * Shows messages in a grid paged by monitorPager1. Setting DataSource refills the backing
 * collection and calls the pager's Refresh, whose DataRefreshing handler reports the total and the
 * current selection and hands back only the current page's slice. Reading DataSource copies the
 * items into a new list, so edits to that list do not reach the grid. The icon button raises
 * IconClick.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FensaNia;
using CIRComm;
using CIRUI;
using System.Collections.ObjectModel;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.Message
{
    /// <summary> 消息列表 </summary>
    public partial class MessageGrid : UserControl
    {
        public event EventHandler IconClick;
        
        public ZalteVex.CDataMessageInfo CurrentItem
        {
            get { return dataGrid.SelectedItem as ZalteVex.CDataMessageInfo; }
        }

        private ObservableCollection<ZalteVex.CDataMessageInfo> mDataSource = new ObservableCollection<ZalteVex.CDataMessageInfo>();
        /// <summary> 导出专用属性 </summary>
        public List<ZalteVex.CDataMessageInfo> DataSource
        {
            get
            {
                List<ZalteVex.CDataMessageInfo> source = new List<ZalteVex.CDataMessageInfo>();
                foreach (var cDataMessageInfo in this.mDataSource)
                {
                    source.Add(cDataMessageInfo);
                }
                return source;
            }

            set
            {
                // Clearing and refilling the same collection before refreshing makes the pager
                // recompute its pages over the new contents; a null value throws at ForEach.
                this.mDataSource.Clear();
                value.ForEach(c => this.mDataSource.Add(c));
                this.monitorPager1.Refresh();
            }
        }

        public MessageGrid()
        {
            InitializeComponent();
            monitorPager1.DataRefreshing += monitorPager1_DataRefreshing;
            dataGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_LoadingRow);
            dataGrid.UnloadingRow += new EventHandler<DataGridRowEventArgs>(dataGrid_UnloadingRow);
            // The licence is checked only once, at construction, so a later expiry does not change
            // these backgrounds.
            if (CIRGlobal.License.IsExpired)
            {
                dataGrid.AlternatingRowBackground = Brushes.Transparent;
                dataGrid.RowBackground = Brushes.Transparent;
                dataGrid.Background = Brushes.Transparent;
            }
        }

        private void monitorPager1_DataRefreshing(object sender, DataRefreshEventArgs e)
        {
            this.monitorPager1.MDataGrid = this.dataGrid;
            e.SelectedIndex = this.dataGrid.SelectedIndex;
            e.RowCount = this.mDataSource.Count();
            // Take then Skip yields one page: with RowsPerPage 20 and CurrentPage 3 it takes the
            // first 60 and skips 40, giving items 41–60, or 41–45 if only 45 exist.
            var source = this.mDataSource.Take(e.RowsPerPage * e.CurrentPage).Skip(e.RowsPerPage * (e.CurrentPage - 1)).ToList();
            int rn = 1;
            // rn restarts at 1 on every refresh, so RN is set per page on the shared item objects
            // themselves.
            source.ForEach(c => c.RN = rn++);
            e.DataSource = source;
        }

        void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {

        }

        void dataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.ContextMenu = null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (IconClick != null)
                IconClick(this, EventArgs.Empty);
        }
    }
}
