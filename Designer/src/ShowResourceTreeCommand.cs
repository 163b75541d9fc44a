/*
 * Runs by asking the dock control to show the resource tree.
 */
using CIRUI;

namespace Designer
{
    public class ShowResourceTreeCommand : AbstractCommand
    {
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.ShowResourceTree();
        }
    }
}
