/*
 * Builds the resource tree's module context menu: expand or collapse the selected node, expand or
 * collapse the whole tree, open a graph monitor, module code or job monitor, and show module
 * attributes. The two whole-tree items act through Click handlers on the main form's tree. Every
 * other item runs a command. On each opening, the selected-node items are enabled only when the
 * tree's selected item has children.
 */
using System.Windows;
using System.Windows.Controls;

using ZalteVex;
using CIRResources;
using CIRUI;

namespace Monitor.UI
{
    public class ResourceTreeCIRContextMenuModul : CommandContextMenu
    {
        /// <summary>
        /// Kept as fields so the Opened handler can switch their enabled state.
        /// </summary>
        private CommandMenuItem itemSelectedNodeExpand;
        private CommandMenuItem itemSelectedNodeCollapse;

        //init
        private void InitContext()
        {
            CommandMenuItem item = null;

            itemSelectedNodeExpand = new CommandMenuItem("展开选中节点", Commands.CMDResourceTreeExpandAll, ECommonICON.BMResourceExpand);
            this.Items.Add(itemSelectedNodeExpand);
            itemSelectedNodeCollapse = new CommandMenuItem("收缩选中节点", Commands.CMDResourceTreeCollapseAll, ECommonICON.BMResourceCollapse);
            this.Items.Add(itemSelectedNodeCollapse);
            this.Items.Add(new CIRMenuSplider());
            // Has no command; its action comes entirely from the Click handler attached next.
            item = new CommandMenuItem("展开所有节点",null,ECommonICON.BMHistory);
            item.Click += itemExpandRoot_Click;
            this.Items.Add(item);
            item = new CommandMenuItem("收缩所有节点", null, ECommonICON.BMHistory);
            item.Click += itemCollapseRoot_Click;
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            CommandMenuItem itemModulMoni = new CommandMenuItem("视图监控", Commands.CMDNewGraphMoni,ECommonICON.BMRelationMonitor);
            this.Items.Add(itemModulMoni);
            CommandMenuItem itemModulCode = new CommandMenuItem("模块代码", Commands.CMDShowModulCode, ECommonICON.BMHistory);
            this.Items.Add(itemModulCode);
            this.Items.Add(new CIRMenuSplider());
            CommandMenuItem itemJobMoni = new CommandMenuItem("作业监控", Commands.CMDNewJobMoni, ECommonICON.BMHistory);
            this.Items.Add(itemJobMoni);
            this.Items.Add(new CIRMenuSplider());
            CommandMenuItem itemModulAttr = new CommandMenuItem("模块属性", Commands.CMDShowModulAttribute, ECommonICON.BMHistory);
            this.Items.Add(itemModulAttr);
            // Registered after the fields are assigned, since the handler reads both of them.
            this.Opened += new RoutedEventHandler(ContextMenuTreeView_Opened);
        }
        
        //构造
        public ResourceTreeCIRContextMenuModul()
        {
            InitContext();
        }

        //展开根节点
        void itemExpandRoot_Click(object sender, RoutedEventArgs e)
        {
            // The root is selected first because the expand call works on the selected item, which
            // leaves the selection on the root afterwards.
            Global.MainForm.MResourceTree.MTreeView.RootNode.IsSelected = true;
            Global.MainForm.MResourceTree.MTreeView.ExpandSelectedItemSubtree();
        }

        //收缩根节点
        void itemCollapseRoot_Click(object sender, RoutedEventArgs e)
        {
            // Same order as the expand handler: selecting the root makes the collapse act on the
            // whole tree.
            Global.MainForm.MResourceTree.MTreeView.RootNode.IsSelected = true;
            Global.MainForm.MResourceTree.MTreeView.CollapseSelectedItemSubtree();
        }

        private void ContextMenuTreeView_Opened(object sender, RoutedEventArgs e)
        {
            // Both items are disabled first, so they stay disabled when nothing is selected.
            itemSelectedNodeExpand.IsEnabled = false;
            itemSelectedNodeCollapse.IsEnabled = false;
            CIRTreeViewItem item = Global.MainForm.MResourceTree.MTreeView.SelectedCIRItem;
            if (item != null)
            {
                // A selected leaf with zero children leaves both disabled; a node with any
                // children enables both.
                itemSelectedNodeExpand.IsEnabled = item.Items.Count > 0;
                itemSelectedNodeCollapse.IsEnabled = item.Items.Count > 0;
            }
        }
    }
}
