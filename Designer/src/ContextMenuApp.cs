/*
 * Builds the context menu for the application node of the resource tree. It holds fixed groups of
 * entries, each bound to a shared command from Commands, split by CIRMenuSplider separators, plus
 * a submenu for creating new containers. The menu keeps no state after construction, and all
 * behavior comes from the bound commands.
 */
using System.Windows;
using CIRResources;

namespace Designer
{
	/// <summary>
	/// 右键菜单类-应用程序菜单
	/// </summary>
	class ContextMenuApp : CIRUI.CIRContextMenu
	{
		#region 构造方法

		/// <summary>
		/// 构造方法
		/// </summary>
		public ContextMenuApp()
		{
            // One local is reused for every entry. Items.Add keeps each created item, so
            // reassigning the local afterwards does not drop the previous entry.
            CIRUI.CIRMenuItem item = null;

			#region 添加菜单项

			item = new CIRUI.CIRMenuItem("展开选中节点", Commands.CMDResourceTreeSelectedNodeExpand
				 , CIRResources.ECommonICON.BMResourceExpand);
			this.Items.Add(item);

			item = new CIRUI.CIRMenuItem("收缩选中节点", Commands.CMDResourceTreeSelectedNodeCollpse
				 , CIRResources.ECommonICON.BMResourceCollapse);
			this.Items.Add(item);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			item = new CIRUI.CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand, CIRResources.ECommonICON.NULLICON);
			this.Items.Add(item);

			item = new CIRUI.CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse, CIRResources.ECommonICON.NULLICON);
			this.Items.Add(item);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			// The compile and check-in/check-out entries pass MainWindowCommandBinding.Common as
			// an extra argument, which the tree expand and collapse entries do not.
			item = new CIRUI.CIRMenuItem("编译所有容器", Commands.CMDCompileFlow, ECommonICON.BMCompileFlow, MainWindowCommandBinding.Common);
			this.Items.Add(item);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			item = new CIRUI.CIRMenuItem("签入所有容器", Commands.CMDFlowCheckIn, ECommonICON.BMFlowCheckIn, MainWindowCommandBinding.Common);
			this.Items.Add(item);

			item = new CIRUI.CIRMenuItem("签出所有容器", Commands.CMDFlowCheckOut, ECommonICON.BMFlowCheckOut, MainWindowCommandBinding.Common);
			this.Items.Add(item);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			//新建
			CIRUI.CIRMenuItem menuNew = new CIRUI.CIRMenuItem("新增控制容器", null, CIRResources.ECommonICON.BMNewItem);
			// menuNew was created with a null command, so it only groups the three entries added
			// to its own Items below; they appear as a submenu rather than at the top level.
			this.Items.Add(menuNew);

            item = new CIRUI.CIRMenuItem("子流程", Commands.CMDNewItemSubFlow, CIRResources.ECommonICON.BMNewItem);
            menuNew.Items.Add(item);


			item = new CIRUI.CIRMenuItem("主流程", Commands.CMDNewFlow, CIRResources.ECommonICON.NULLICON);
			menuNew.Items.Add(item);

			item = new CIRUI.CIRMenuItem("定时器", Commands.CMDNewTimer, CIRResources.ECommonICON.BMResourceNodeTimer);
			menuNew.Items.Add(item);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			item = new CIRUI.CIRMenuItem("工程属性", Commands.CMDShowPropertyForm, CIRResources.ECommonICON.BMProperty);
			this.Items.Add(item);

			#endregion

		}

		#endregion


	}
}
