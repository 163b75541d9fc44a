/*
 * Runs by asking the dock control to show the error message form.
 */
using Designer.UI;
using ZalteVex;

namespace Designer
{
    public class ShowErrMsgFormCommand : DesignerCommand
    {
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.ShowErrMsgForm();
        }
    }
}
