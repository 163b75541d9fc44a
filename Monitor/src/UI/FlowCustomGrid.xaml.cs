/*
 * Lists the checked jobs of a tree in a DataGrid and turns delete requests into events. Refresh
 * rebuilds the rows from the tree's items, and each DataClassFlowCustomGrid row holds the job it
 * was built from. Deleting through the context menu or the Delete key removes no row here. It only
 * fills SelectedJobs and raises ItemsDeleted, leaving the listener to act on those jobs.
 * Double-clicking a row opens a modal attribute window for that row's job, and selection changes
 * are passed on through SelectionChanged.
 */
namespace Monitor.UI
{
    using ZalteVex;
    using CIRResources;
    using CIRUI;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class FlowCustomGrid
    {

        /// <summary>
        /// 获取单个选择数据项
        /// </summary>
        /// <remarks>
        /// 只有在单个选中时才返回，其他情况返回null
        /// </remarks>
        public DataClassFlowCustomGrid SelectedSingleItem
        {
            get
            {
                // Zero or several selected rows both give null, so callers that need exactly one
                // job can test a single value.
                if (dataGrid.SelectedItems == null || dataGrid.SelectedItems.Count != 1)
                {
                    return null;
                }
                return dataGrid.SelectedItem as DataClassFlowCustomGrid;
            }
        }

        /// <summary>
        /// 获取已选择数据项列表
        /// </summary>
        public List<CData_Job> SelectedJobs
        {
            // Null until the first delete. Each delete replaces it with a new list rather than
            // adding to the old one.
            get { return mSelectedJobs; }
        }

        /// <summary>
        /// 选择发生变化
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// 项被删除
        /// </summary>
        public event EventHandler ItemsDeleted;

        /// <summary>
        /// Reused across refreshes: Refresh clears it and fills it again instead of creating a new
        /// collection.
        /// </summary>
        private ObservableCollection<DataClassFlowCustomGrid> list = new ObservableCollection<DataClassFlowCustomGrid>();
        /// <summary>
        /// One menu instance is shared by every row and attached as each row loads.
        /// </summary>
        private CIRUI.CommandContextMenu mCIRContextMenuRow;
        private List<CData_Job> mSelectedJobs;



        /// <summary>
        /// 构造函数
        /// </summary>
        public FlowCustomGrid()
        {
            InitializeComponent();

            LoadContextMenu();
            dataGrid.SelectionChanged += dataGrid_SelectionChanged;
            dataGrid.LoadingRow += dataGrid_LoadingRow;
            this.KeyUp += FlowCustomGrid_KeyUp;
        }

        #region 右键菜单 ******************************
        private void OnDeleteAll()
        {
            mSelectedJobs = new List<CData_Job>();
            // Takes every row in the list, whatever the selection.
            foreach (var item in list)
            {
                mSelectedJobs.Add(item.Job);
            }
            if (ItemsDeleted != null)
            {   //触发删除事件
                ItemsDeleted(this, EventArgs.Empty);
            }
        }

        private void OnDeleteSelected()
        {
            mSelectedJobs = new List<CData_Job>();
            // Items that are not DataClassFlowCustomGrid are skipped. With nothing selected, the
            // event is still raised with an empty list.
            foreach (var item in dataGrid.SelectedItems)
            {
                DataClassFlowCustomGrid data = item as DataClassFlowCustomGrid;
                if (data != null)
                {
                    mSelectedJobs.Add(data.Job);
                }
            }

            if (ItemsDeleted != null)
            {   //触发删除事件
                ItemsDeleted(this, EventArgs.Empty);
            }
        }

        private void LoadContextMenu()
        {
            mCIRContextMenuRow = new CommandContextMenu();

            CommandMenuItem item = new CommandMenuItem("删除所选项                 Del", null, ECommonICON.BMDelelteItem);
            mCIRContextMenuRow.Items.Add(item);
            item.Click += itemDeleteSelected_Click;

            mCIRContextMenuRow.Items.Add(new CIRMenuSplider());

            CommandMenuItem item1 = new CommandMenuItem("删除全部", null, ECommonICON.MsgMsgClear);
            mCIRContextMenuRow.Items.Add(item1);
            item1.Click += itemDeleteAll_Click;
        }

        private void FlowCustomGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyUp is a routed event that bubbles, so Delete pressed anywhere inside this control
            // acts on the grid's selected rows.
            if (e.Key == Key.Delete)
            {
                OnDeleteSelected();
            }
        }

        private void itemDeleteAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OnDeleteAll();
        }

        private void itemDeleteSelected_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OnDeleteSelected();
        }


        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row containers can be loaded again when the grid reuses them, so the menu is
            // assigned on every load.
            e.Row.ContextMenu = mCIRContextMenuRow;
            // Removing before adding keeps exactly one double-click handler on a row, even when
            // the same row object is loaded again.
            e.Row.MouseDoubleClick -= new System.Windows.Input.MouseButtonEventHandler(Row_MouseDoubleClick);
            e.Row.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(Row_MouseDoubleClick);

        }

        private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Uses the double-clicked row's own item, so it does not depend on the selection.
            DataGridRow row = sender as DataGridRow;
            // When the sender is not a row, it falls back to the single selected item, which is
            // null for zero or several selected rows.
            DataClassFlowCustomGrid data = row != null ? row.Item as DataClassFlowCustomGrid : SelectedSingleItem;
            if (data == null)
            {
                return;
            }
            JobAttributeDialogWindow jobattrwindow = new JobAttributeDialogWindow(data.Job);
            jobattrwindow.ShowDialog();
        }
        #endregion

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
            {
                // Re-raised with this control as sender, which the preview's handler checks for.
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh(CIRTreeView tree)
        {
            // The source is detached while the collection is cleared and refilled, and attached
            // again at the end.
            dataGrid.ItemsSource = null;
            list.Clear();

            int i = 0;
            CData_Job job = null;
            foreach (CIRTreeViewItem item in tree.TreeItemList)
            {
                // A row is added only when the item is not unchecked and its Tag is a CData_Job
                // that is not a CData_Modul.
                if (item.IsChecked != false && !(item.Tag is CData_Modul) && item.Tag is CData_Job)
                {
                    job = item.Tag as CData_Job;
                    // Jobs typed serial or parallel are skipped and take no number.
                    if (job.TypeName == "serial" || job.TypeName == "parallel")
                    {
                        continue;
                    }
                    // Numbers count only the rows added. With checked jobs A, a serial job and B,
                    // A gets 1 and B gets 2.
                    i++;
                    list.Add(new DataClassFlowCustomGrid()
                    {
                        No = i,
                        ModulName = job.ModulName,
                        ObjectName = job.Name,
                        ObjectType = job.TypeName,
                        Desc = job.Desc,
                        Job = job,
                    });
                }
            }

            dataGrid.ItemsSource = list;
        }
    }

    /// <summary>
    /// 定制窗口 预览界面 列表显示 数据存储类
    /// </summary>
    public class DataClassFlowCustomGrid
    {
        private int no;
        /// <summary>
        /// 编号
        /// </summary>
        public int No
        {
            get { return no; }
            set { no = value; }
        }

        private string modulName;
        /// <summary>
        /// 模块名
        /// </summary>
        public string ModulName
        {
            get { return modulName; }
            set { modulName = value; }
        }

        private string objectName;
        /// <summary>
        /// 对象名
        /// </summary>
        public string ObjectName
        {
            get { return objectName; }
            set { objectName = value; }
        }

        private string objectType;
        /// <summary>
        /// 对象类型
        /// </summary>
        public string ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string desc;

        public string Desc
        {
            get { return desc; }
            set { desc = value; }
        }

        /// <summary>
        /// The preview matches this against tree item tags by reference, so it must be the same
        /// object that sits in the tree item's Tag.
        /// </summary>
        private CData_Job job;
        /// <summary>
        /// 作业数据对象
        /// </summary>
        public CData_Job Job
        {
            get { return job; }
            set { job = value; }
        }
    }
}
