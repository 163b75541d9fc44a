/*
 * Calls ExpandAll on the resource tree without first selecting the root item.
 */
namespace Designer
{
    public class ResourceTreeSelectedNodeExpandCommand : DesignerCommand
    {
        #region override
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.ExpandAll();
        }
        #endregion
    }
}
