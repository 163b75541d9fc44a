/*
 * Builds the context menu for the module root node. It offers expand all and collapse all, expand
 * and collapse of the selected node, and then a new-module entry. Unlike the other entries, that
 * one gets its own NewModulCommand instance instead of a shared command from Commands.
 */
using System.Windows;

namespace Designer
{
	/// <summary>
	/// 资源树右键菜单类-模块根节点对应的菜单
	/// </summary>
	public class ContextMenuModulRoot : CIRUI.CIRContextMenu
	{
        
		#region 构造方法

		/// <summary>
		/// 构造方法
		/// </summary>
		public ContextMenuModulRoot()
		{
            CIRUI.CIRMenuItem item = null;

			item = new CIRUI.CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand
				 , CIRResources.ECommonICON.NULLICON);
			this.Items.Add(item);

			item = new CIRUI.CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse
				 , CIRResources.ECommonICON.NULLICON);
			this.Items.Add(item);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			item = new CIRUI.CIRMenuItem("展开选中节点", Commands.CMDResourceTreeSelectedNodeExpand
				 , CIRResources.ECommonICON.BMResourceExpand);
			this.Items.Add(item);

			item = new CIRUI.CIRMenuItem("收缩选中节点", Commands.CMDResourceTreeSelectedNodeCollpse
				 , CIRResources.ECommonICON.BMResourceCollapse);
			this.Items.Add(item);

			this.Items.Add(new CIRUI.CIRMenuSplider());

			// Each ContextMenuModulRoot creates a fresh NewModulCommand, so this command is not
			// shared between menu instances.
			item = new CIRUI.CIRMenuItem("新建模块", new NewModulCommand(), CIRResources.ECommonICON.BMNewModul, MainWindowCommandBinding.Common);
			this.Items.Add(item);

            item = null;
		}
		
		#endregion
	}
}
