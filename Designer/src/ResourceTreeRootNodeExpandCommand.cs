/*
 * Selects the resource tree's root item first, then expands all nodes, so the root is left as the
 * selected item.
 */
namespace Designer
{
    public class ResourceTreeRootNodeExpandCommand : DesignerCommand
    {
        #region override
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.RootTreeViewItem.IsSelected = true;
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.ExpandAll();
        }
        #endregion
    }
}
