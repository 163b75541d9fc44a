/*
 * Calls CollapseAll on the resource tree without first selecting the root item.
 */
namespace Designer
{
    public class ResourceTreeSelectedNodeCollpseCommand : DesignerCommand
    {
        #region override
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.CollapseAll();
        }
        #endregion
    }
}
