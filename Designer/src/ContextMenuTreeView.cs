/*
 * Builds the general context menu for the resource tree and keeps the two selected-node entries in
 * fields so their enabled state can be recomputed. Each time the menu opens, the Opened handler
 * reads the selected tree item through the global main window path. It enables those two entries
 * only when that item has children, and it never changes the expand-all, collapse-all and
 * properties entries.
 */
using System.Windows;
using CIRResources;

namespace Designer
{
	/// <summary>
	/// 右键菜单类-资源树
	/// </summary>
	class ContextMenuTreeView : CIRUI.CIRContextMenu
	{
        
		#region 构造方法

		/// <summary>
		/// 构造方法
		/// </summary>
		public ContextMenuTreeView()
		{
            CIRUI.CIRMenuItem item = null;

			#region 添加菜单项

			itemSelectedNodeExpand = new CIRUI.CIRMenuItem("展开选中节点", Commands.CMDResourceTreeSelectedNodeExpand
				 , CIRResources.ECommonICON.BMResourceExpand);
			this.Items.Add(itemSelectedNodeExpand);

			itemSelectedNodeCollapse = new CIRUI.CIRMenuItem("收缩选中节点", Commands.CMDResourceTreeSelectedNodeCollpse
				 , CIRResources.ECommonICON.BMResourceCollapse);
			this.Items.Add(itemSelectedNodeCollapse);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			item = new CIRUI.CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand
				 , CIRResources.ECommonICON.NULLICON);
			this.Items.Add(item);

			item = new CIRUI.CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse
				 , CIRResources.ECommonICON.NULLICON);
			this.Items.Add(item);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			item = new CIRUI.CIRMenuItem("当前选项属性", Commands.CMDShowPropertyForm
				 , CIRResources.ECommonICON.BMProperty);
			this.Items.Add(item);

            item=null;
            #endregion
            
			// The handler runs on every opening, so enablement follows the selection at the moment
			// the menu appears.
			this.Opened += new RoutedEventHandler(ContextMenuTreeView_Opened);
		}

		void ContextMenuTreeView_Opened(object sender, RoutedEventArgs e)
		{
			// Both entries are disabled first, so they stay off when nothing is selected. A
			// selected leaf with Items.Count 0 also leaves both disabled, while a node with 3
			// children enables both.
			itemSelectedNodeExpand.IsEnabled = false;
			itemSelectedNodeCollapse.IsEnabled = false;

			CIRUI.CIRTreeViewItem selectItem = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.MTreeView.SelectedCIRItem;

			if (selectItem != null)
			{
				itemSelectedNodeExpand.IsEnabled = selectItem.Items.Count > 0;
				itemSelectedNodeCollapse.IsEnabled = selectItem.Items.Count > 0;
			}

		}

		#endregion
        
		#region 成员变量

		//展开当前节点菜单项
		CIRUI.CIRMenuItem itemSelectedNodeExpand;

		//收缩当前节点菜单项
		CIRUI.CIRMenuItem itemSelectedNodeCollapse;

		#endregion
		
	}
}
