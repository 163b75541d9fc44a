/*
 * Code-behind for a grid that previews flows, either the checked flow nodes of a CIRTreeView or a
 * given list. Both Refresh overloads detach ItemsSource, rebuild one shared ObservableCollection
 * with 1-based row numbers, set a count in the title and reattach it. Clear copies the listed
 * flows into SelectedFlows and raises ItemsDeleted so handlers can read them, then empties the
 * grid. The header check box and the row check boxes in column 0 are kept in step by walking the
 * rows' generated cells.
 */
using ZalteVex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Manager
{
    /// <summary>
    /// PreviewGrid.xaml 的交互逻辑
    /// </summary>
    public partial class PreviewGrid : UserControl
    {
        CIRUI.CIRContextMenu mCIRContextMenuRow;
        public PreviewGrid()
        {
            InitializeComponent();
            // Attached after InitializeComponent, because dataGrid exists only once the XAML is
            // loaded.
            dataGrid.SelectionChanged += dataGrid_SelectionChanged;
            dataGrid.LoadingRow += dataGrid_LoadingRow;
        }

        #region 参数
        public event EventHandler SelectionChanged;
        /// <summary>
        /// 此控件中条目选中时的工程对象
        /// <para>如果有两个或两个以上的容器对象被选中,则此工程对象无效</para>
        /// </summary>
        public DataClassPreviewGrid SelectedSingleItem
        {
            get
            {
                // Null both when nothing is selected and when two or more rows are selected.
                if (dataGrid.SelectedItems == null || dataGrid.SelectedItems.Count != 1) return null;
                return dataGrid.SelectedItem as DataClassPreviewGrid;
            }
        }

        /// <summary>
        /// Replaced by the tree Refresh and by Clear; the list Refresh leaves it unchanged.
        /// </summary>
        List<CData_Flow> mSelectedFlows;
        public List<CData_Flow> SelectedFlows
        {
            get { return mSelectedFlows; }
            set { mSelectedFlows = value; }
        }

        public List<DataClassPreviewGrid> CheckedItems
        {
            get
            {
                // Uses each row object's IsSelected flag rather than the grid's selection, and is
                // null when no ObservableCollection is bound.
                if (dataGrid.ItemsSource == null) return null;
                var source = dataGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<DataClassPreviewGrid>;
                if (source == null) return null;
                return source.ToList().FindAll(c => c.IsSelected);
            }
        }

        public event EventHandler ItemsDeleted;
        /// <summary>
        /// One collection is reused across refreshes; ItemsSource is set to null before each change
        /// and reattached afterwards.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<DataClassPreviewGrid> list = new System.Collections.ObjectModel.ObservableCollection<DataClassPreviewGrid>();


        bool mIsShowCheckBox = true;
        public bool IsShowCheckBox
        {
            get { return mIsShowCheckBox; }
            // Column 0 holds the check boxes, and column 1 is shown in its place when they are
            // hidden.
            set
            {
                mIsShowCheckBox = value;
                if (mIsShowCheckBox)
                {
                    //显示
                    dataGrid.Columns[0].Visibility = System.Windows.Visibility.Visible;
                    dataGrid.Columns[1].Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    //隐藏
                    dataGrid.Columns[0].Visibility = System.Windows.Visibility.Hidden;
                    dataGrid.Columns[1].Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        #endregion


        /// <summary>
        /// 根据当前CIRTreeView中选中的节点刷新表格中的容器数据
        /// </summary>
        /// <param name="tree">CIRTreeView</param>
        public void Refresh(CIRUI.CIRTreeView tree)
        {
            dataGrid.ItemsSource = null;
            list.Clear();
            mSelectedFlows = new List<CData_Flow>();
            int i = 0;
            // Takes only items whose IsChecked is exactly true and whose Tag is a CData_Flow. For
            // example, a checked server node, a checked app node and two checked flows give rows 1
            // and 2, and a title count of 2.
            foreach (var item in tree.TreeItemList)
            {
                if (item.IsChecked == true)
                {
                    var _fowObj = item.Tag as ZalteVex.CData_Flow;
                    if (_fowObj != null)
                    {
                        i++;
                        list.Add(new DataClassPreviewGrid() { No = i, Flow = _fowObj });
                        mSelectedFlows.Add(_fowObj);
                    }
                }
            }
            textTitle.Text = string.Format("容器信息预览:共选中 {0} 个容器", i);
            dataGrid.ItemsSource = list;
        }

        public void Refresh(List<CData_Flow> flowList)
        {
            dataGrid.ItemsSource = null;
            list.Clear();
            int i = 0;
            foreach (var item in flowList)
            {
                // Nulls are skipped without using a number: [A, null, B] gives rows 1 and 2, and a
                // count of 2.
                if (item == null) continue;
                i++;
                list.Add(new DataClassPreviewGrid() { No = i, Flow = item });
            }
            textTitle.Text = string.Format("容器信息预览:共有 {0} 个容器", i);
            dataGrid.ItemsSource = list;
        }

        /// <summary>
        /// 删除表格数据
        /// </summary>
        public void Clear()
        {
            // SelectedFlows is filled with the flows about to be removed, and the event is raised
            // before list.Clear, so handlers can still read them.
            mSelectedFlows = new List<CData_Flow>();
            foreach (var item in list)
            {
                mSelectedFlows.Add(item.Flow);
            }
            if (ItemsDeleted != null) ItemsDeleted.Invoke(this, EventArgs.Empty);
            textTitle.Text = string.Empty;
            dataGrid.ItemsSource = null;
            list.Clear();
        }

        void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Every row gets the same menu instance as it is generated.
            e.Row.ContextMenu = mCIRContextMenuRow;
        }

        void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-raised with this control as the sender; readers use SelectedSingleItem.
            if (SelectionChanged != null) SelectionChanged.Invoke(this, EventArgs.Empty);
        }

        #region Check CheckBox
        /// <summary>
        /// Only rows whose cells have been generated are reached; GetCellContent returns null for
        /// the others. Setting a box also runs that box's own Checked or Unchecked handler.
        /// </summary>
        void CheckHeaderCheckBox(bool isChecked)
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                FrameworkElement objElement = dataGrid.Columns[0].GetCellContent(dataGrid.Items[i]);
                if (objElement == null) continue;
                CheckBox chk = (dataGrid.Columns[0] as DataGridTemplateColumn).CellTemplate.FindName("chk", objElement) as CheckBox;
                if (chk != null) chk.IsChecked = isChecked;
            }
        }
        void CheckCellCheckBox()
        {
            int allCheckedNum = 0;//选中的容器个数
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                FrameworkElement objElement = dataGrid.Columns[0].GetCellContent(dataGrid.Items[i]);
                if (objElement == null) continue;
                CheckBox chk = (dataGrid.Columns[0] as DataGridTemplateColumn).CellTemplate.FindName("chk", objElement) as CheckBox;
                if (chk != null && chk.IsChecked == true) allCheckedNum++;
            }
            // The header becomes three-state: for example, 2 checked out of 5 items gives null
            // (indeterminate). Rows without generated cells count as unchecked.
            if (allCheckedNum == 0) chkAll.IsChecked = false;
            else if (allCheckedNum == dataGrid.Items.Count) chkAll.IsChecked = true;
            else chkAll.IsChecked = null;
        }

        private void chkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // The header box pushes its state down to the rows.
            CheckHeaderCheckBox(false);
        }

        private void chkAll_Checked(object sender, RoutedEventArgs e)
        {
            CheckHeaderCheckBox(true);
        }

        private void chkCell_Unchecked(object sender, RoutedEventArgs e)
        {
            // A row box change recomputes the header state.
            CheckCellCheckBox();
        }

        private void chkCell_Checked(object sender, RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }
        #endregion
    }
}
