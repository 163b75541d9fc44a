/*
 * Builds the right-click menu for the timer node. It holds expand and collapse for the selected
 * node and for all nodes, then compile, check-in and check-out for all timers, and last an entry
 * that adds a new timer. Separators are added between these groups, and the menu shows them in the
 * order the code adds them.
 */
namespace Designer
{
    using System;
    using System.Runtime.InteropServices;
    using CIRResources;
    using CIRUI;

    [CLSCompliant(false), ComVisible(false)]
    internal class ContextMenuTCCTimer : CIRContextMenu
    {
        public ContextMenuTCCTimer()
        {
            CIRMenuItem item = null;
            // The selected-node pair is added first, so it sits at the top of the menu above the
            // whole-tree pair.
            item = new CIRMenuItem("展开选中节点", Commands.CMDResourceTreeSelectedNodeExpand, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩选中节点", Commands.CMDResourceTreeSelectedNodeCollpse, ECommonICON.BMResourceCollapse);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());
            item = new CIRMenuItem("展开所有节点", Commands.CMDResourceTreeRootNodeExpand, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            item = new CIRMenuItem("收缩所有节点", Commands.CMDResourceTreeRootNodeCollpse, ECommonICON.BMResourceExpand);
            base.Items.Add(item);
            base.Items.Add(new CIRMenuSplider());
            // The compile, check-in and check-out entries pass MainWindowCommandBinding.Common as
            // a fourth argument. The tree and new-timer entries use the three-argument constructor
            // instead.
            base.Items.Add(new CIRMenuItem("编译所有定时器", Commands.CMDCompileFlow, ECommonICON.BMCompileFlow, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuSplider());
            base.Items.Add(new CIRMenuItem("签入所有定时器", Commands.CMDFlowCheckIn, ECommonICON.BMFlowCheckIn, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuItem("签出所有定时器", Commands.CMDFlowCheckOut, ECommonICON.BMFlowCheckOut, MainWindowCommandBinding.Common));
            base.Items.Add(new CIRMenuSplider());
            item = new CIRMenuItem("新增定时器", Commands.CMDNewTimer, ECommonICON.BMResourceNodeTimer);
            base.Items.Add(item);
        }
    }
}
