/*
 * Builds the preview pane: a title with the job count, a FlowCustomGrid of checked jobs, and a job
 * info panel below. Setting MTree links the grid to the tree and keeps the two in step both ways.
 * Selecting a tree item selects the row holding the same job, and selecting a single row selects
 * its tree item and fills the info panel. A delete in the grid unchecks the matching tree items
 * instead of removing rows here. JobList reads whatever rows the grid shows when it is asked.
 */
namespace Monitor.UI
{
    using ZalteVex;
    using CIRResources;
    using CIRUI;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 作业选择预览
    /// </summary>
    public class FlowCustomPreviewUserControl : UserControl
    {

        /// <summary>
        /// 设置树对象
        /// </summary>
        public CIRTreeView MTree
        {
            set
            {
                // Each assignment refreshes and recounts the rows. The title shows the count after
                // Refresh, which leaves out serial and parallel jobs.
                mTree = value;
                mTree.SelectedItemChanged += mTree_SelectedItemChanged;
                mFlowCustomGrid.Refresh(mTree);
                mCIRTextBlock.Text = string.Format("作业选择预览:  共{0}个作业", mFlowCustomGrid.dataGrid.Items.Count);
            }
        }

        void mTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Rows are matched to the tree item's Tag by reference. When no row holds that job,
            // Find returns null and the grid selection is cleared.
            mFlowCustomGrid.dataGrid.SelectedItem = mFlowCustomGrid.dataGrid.Items.Cast<DataClassFlowCustomGrid>().ToList().Find(c => c.Job == mTree.SelectedCIRItem.Tag);
        }



        /// <summary>
        /// 最终定制的作业数据
        /// </summary>
        public List<CData_Job> JobList
        {
            get
            {
                List<CData_Job> list = new List<CData_Job>();
                foreach (DataClassFlowCustomGrid item in mFlowCustomGrid.dataGrid.Items)
                {
                    list.Add(item.Job);
                }
                return list;
            }
        }

        private CIRTreeView mTree;
        private FlowCustomGrid mFlowCustomGrid;
        private FlowCustomJobInfo mFlowCustomJobInfo;
        private CIRTextBlock mCIRTextBlock;

        /// <summary>
        /// Grid列表项被删除
        /// </summary>
        private void OnGridItemsDeleted()
        {
            // The grid filled SelectedJobs just before raising ItemsDeleted. Jobs that cannot be
            // found in the tree are skipped.
            foreach (CData_Job item in mFlowCustomGrid.SelectedJobs)
            {
                CIRTreeViewItem child = mTree.FindItemFromRootByTag(item);
                if (child != null)
                {
                    child.IsChecked = false;
                    child.IsSelected = true;
                    mTree.SetCheckItem(child);
                }
            }
            // The info panel is reset afterwards, since a deleted row may have been the one shown.
            this.SetJobInfo();
        }

        /// <summary>
        /// Grid列表项选择变化
        /// </summary>
        /// <remarks>
        /// 设置树的变化
        /// </remarks>
        private void mFlowCustomGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (!(sender is FlowCustomGrid)) return;

            SetJobInfo();
            if (mFlowCustomGrid.SelectedSingleItem != null)
            {
                // A row whose job cannot be found in the tree selects nothing.
                CIRTreeViewItem item = mTree.FindItemFromRootByTag(mFlowCustomGrid.SelectedSingleItem.Job);
                if (item != null)
                    item.IsSelected = true;
            }
        }

        /// <summary>
        /// Grid列表项被删除
        /// </summary>
        private void mFlowCustomGrid_ItemsDeleted(object sender, EventArgs e)
        {
            OnGridItemsDeleted();
        }

        private void SetJobInfo()
        {
            // Clearing first leaves the panel blank when zero or several rows are selected.
            mFlowCustomJobInfo.SetEmptyValue();
            if (mFlowCustomGrid.SelectedSingleItem != null)
            {
                mFlowCustomJobInfo.MJob = mFlowCustomGrid.SelectedSingleItem.Job;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public FlowCustomPreviewUserControl()
        {
            //子控件布局
            Grid mGrid = new Grid();
            this.Content = mGrid;
            // Three rows: a 28-pixel title, the grid filling the remaining height, and a 120-pixel
            // info panel.
            mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28) });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });

            // 标题
            mCIRTextBlock = new CIRTextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) };
            mGrid.Children.Add(mCIRTextBlock);
            Grid.SetRow(mCIRTextBlock, 0);

            // Grid
            mFlowCustomGrid = new FlowCustomGrid();
            mGrid.Children.Add(mFlowCustomGrid);
            Grid.SetRow(mFlowCustomGrid, 1);

            // 作业信息
            CIRGroupBox mCIRGroupBoxJobInfo = new CIRGroupBox
            {
                Header = "作业信息",
                Margin = new Thickness(2),
                Padding = new Thickness(10, 10, 20, 4)
            };
            mGrid.Children.Add(mCIRGroupBoxJobInfo);
            Grid.SetRow(mCIRGroupBoxJobInfo, 2);

            mFlowCustomJobInfo = new FlowCustomJobInfo();
            mCIRGroupBoxJobInfo.Content = mFlowCustomJobInfo;

            // The events are hooked after all child controls exist, because the handlers use both
            // the grid and the info panel.
            mFlowCustomGrid.SelectionChanged += mFlowCustomGrid_SelectionChanged;
            mFlowCustomGrid.ItemsDeleted += mFlowCustomGrid_ItemsDeleted;
        }
    }
}
