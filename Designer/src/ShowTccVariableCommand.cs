/*
 * Opens the variable designer for the flow that owns the item selected in the resource tree.
 * Selections that resolve to no flow do nothing.
 */
using Designer.UI;
using ZalteVex;
using FensaNia;

namespace Designer
{
    public class ShowTccVariableCommand : DesignerCommand
    {
        protected override void RunWithReport()
        {
            UserControlResourceTree treeView = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree;
            var tree = treeView.MTreeView;
            object cDataObj = treeView.SelectedItem;
            CData_Flow currentFlow = null;
            // A flow is used directly, and a module tree node gives its Data's Parent.Parent. A
            // parameter container counts only when its parent is a flow; containers with any other
            // parent give null.
            if (cDataObj is CData_Flow)
            {
                currentFlow = cDataObj as CData_Flow;
            }
            else if (cDataObj is CTreeListNode<CData_Modul>)
            {
                currentFlow = (cDataObj as CTreeListNode<CData_Modul>).Data.Parent.Parent;
            }
            else if (cDataObj is CDataContainer_Para)
            {
                if ((cDataObj as CDataContainer_Para).Parent is CData_Flow)
                {
                    currentFlow = (cDataObj as CDataContainer_Para).Parent as CData_Flow;
                }
            }
            if (currentFlow == null)
            {
                return;
            }
            Global.MainForm.MAvalonDockCtl.ShowFlowVarialbeDesigner(currentFlow);

        }
    }
}
