/*
 * Builds the right-click menu for the private-variable node. Its layout matches the
 * project-variable menu, but the last entry has its own label and binds CMDShowTccVariable.
 */
namespace Designer
{
    using System;
    using System.Runtime.InteropServices;
    using CIRResources;
    using CIRUI;

    /// <summary>
    /// 私有变量的鼠标右键菜单
    /// </summary>
    [CLSCompliant(false), ComVisible(false)]
    internal class ContextMenuTccVariable : CIRContextMenu
    {
        public ContextMenuTccVariable()
        {
            // Each entry is added to Items right after it is built, so the menu order follows the
            // code order.
            CIRMenuItem item = null;
            item = new CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());
            base.Items.Add(new CIRMenuItem("私有变量", Commands.CMDShowTccVariable, ECommonICON.BMFlowVariable));
        }
    }
}
