/*
 * Runs by asking the dock control to show the node box.
 */
using Designer.UI;
using ZalteVex;

namespace Designer
{
    public class ShowNodeBoxCommand : DesignerCommand
    {
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.ShowNodeBox();
        }
    }
}
