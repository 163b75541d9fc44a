/*
 * A context menu for the resource tree. Two items run commands that expand or collapse the
 * selected node, and two items select the tree's root and expand or collapse its whole subtree.
 * Each time the menu opens, the selected-node items are enabled only if a node is selected and has
 * child items.
 */
using CIRUI;
using CIRResources;
using System.Windows;

namespace Monitor
{
    public class ResourceTreeContextMenuTreeView : CommandContextMenu
    {
        #region - 字段定义 -
        /// <summary>
        /// 展开选中节点菜单
        /// </summary>
        CommandMenuItem itemSelectedNodeExpand;
        /// <summary>
        /// 收缩选中节点菜单
        /// </summary>
        CommandMenuItem itemSelectedNodeCollapse;
        #endregion

        #region - 构造函数 -
        public ResourceTreeContextMenuTreeView()
        {
            // itemRoot is reused for both whole-tree items, and each instance is added to Items
            // before the variable is reassigned.
            CommandMenuItem itemRoot = null;
            //展开选中节点
            itemSelectedNodeExpand = new CommandMenuItem("展开选中节点", Commands.CMDResourceTreeExpandAll, ECommonICON.BMResourceExpand);
            this.Items.Add(itemSelectedNodeExpand);
            //收缩选中节点
            itemSelectedNodeCollapse = new CommandMenuItem("收缩选中节点", Commands.CMDResourceTreeCollapseAll, ECommonICON.BMResourceCollapse);
            this.Items.Add(itemSelectedNodeCollapse);
            this.Items.Add(new CIRMenuSplider());
            //展开所有节点
            itemRoot = new CommandMenuItem("展开所有节点");
            itemRoot.Click +=new RoutedEventHandler(itemExpandRoot_Click); 
            this.Items.Add(itemRoot);
            //收缩所有节点
            itemRoot = new CommandMenuItem("收缩所有节点");
            itemRoot.Click +=new RoutedEventHandler(itemCollapseRoot_Click); 
            this.Items.Add(itemRoot);
            this.Opened +=new RoutedEventHandler(ContextMenuTreeView_Opened);
        }
        #endregion
        #region - 展开和收缩所有节点 -
        private void itemExpandRoot_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the root first makes the subtree call that follows act on the whole tree,
            // and the root stays selected afterwards.
            Global.MainForm.MResourceTree.MTreeView.RootNode.IsSelected = true;
            Global.MainForm.MResourceTree.MTreeView.ExpandSelectedItemSubtree();
        }

        private void itemCollapseRoot_Click(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MResourceTree.MTreeView.RootNode.IsSelected = true;
            Global.MainForm.MResourceTree.MTreeView.CollapseSelectedItemSubtree();
        }
        #endregion
        #region - 内部事件 -
        /// <summary>
        /// 在菜单打开之前检查是否是对象菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenuTreeView_Opened(object sender, RoutedEventArgs e)
        {
            //添加展开和收缩菜单的判断
            this.itemSelectedNodeExpand.IsEnabled = false;
            // Both items start disabled, so they stay off when no node is selected.
            this.itemSelectedNodeCollapse.IsEnabled = false;
            CIRTreeViewItem item = Global.MainForm.MResourceTree.MTreeView.SelectedCIRItem;
            if (item != null)
            {
                // A leaf node, which has zero child items, leaves both items disabled.
                this.itemSelectedNodeExpand.IsEnabled = item.Items.Count > 0;
                this.itemSelectedNodeCollapse.IsEnabled = item.Items.Count > 0;
            }
        } 
        #endregion
    }
}
