/*
 * Deletes the selected resource-tree item, but only when that item has focus: a flow if the
 * flow-delete command can run, otherwise a module if the module-delete command can.
 */
using CIRUI;

namespace Designer
{
    /// <summary>
    /// 删除资源
    /// </summary>
    public class DeleteResCommand : AbstractCommand
    {
        public override void Run()
        {
            if (!Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.MTreeView.SelectedCIRItem.IsFocused)
            {
                return;
            }
            if (Commands.CMDDeleteFlow.CanExecute)
            {
                Commands.CMDDeleteFlow.Run();
            }
            else if (Designer.Commands.CMDDeleteModul.CanExecute)
            {
                Designer.Commands.CMDDeleteModul.Run();
            }
        }
    }
}
