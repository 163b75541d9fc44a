/*
 * Builds the right-click menu for the project-variable node, with two entries that expand and
 * collapse all tree nodes, a separator, and an entry bound to CMDShowAppVariable.
 */
namespace Designer
{
    using System;
    using System.Runtime.InteropServices;
    using CIRResources;
    using CIRUI;

    [CLSCompliant(false), ComVisible(false)]
    internal class ContextMenuAppVariable : CIRContextMenu
    {
        public ContextMenuAppVariable()
        {
            // Items appear in the order they are added, so the CIRMenuSplider separates the
            // whole-tree entries from the variable entry.
            CIRMenuItem item = null;
            item = new CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());
            // Shares the private variable icon BMFlowVariable.
            base.Items.Add(new CIRMenuItem("工程变量", Commands.CMDShowAppVariable, ECommonICON.BMFlowVariable));
        }
    }
}
