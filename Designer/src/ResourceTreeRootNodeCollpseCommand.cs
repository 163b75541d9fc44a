/*
 * Selects the resource tree's root item first, then collapses all nodes, so the root is left as
 * the selected item.
 */
namespace Designer
{
    public class ResourceTreeRootNodeCollpseCommand : DesignerCommand
    {
        #region override
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.RootTreeViewItem.IsSelected = true;
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.CollapseAll();
        }
        #endregion
    }
}
