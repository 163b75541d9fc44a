/*
 * Runs by asking the dock control to show the search result form.
 */
using Designer.UI;

namespace Designer
{
    public class ShowSearchResultFormCommand : DesignerCommand
    {
        public override void Run()
        {
            Global.MainForm.MAvalonDockCtl.ShowSearchResultForm();
        }
    }
}
