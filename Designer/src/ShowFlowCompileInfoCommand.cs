/*
 * Runs by showing the flow compile information pane held by the dock control.
 */
using Designer.UI;

namespace Designer
{
    public class ShowFlowCompileInfoCommand : DesignerCommand
    {
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.MDockableContentFlowCompileInfo.Show();
        }
    }
}
