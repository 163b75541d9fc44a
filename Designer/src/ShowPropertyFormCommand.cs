/*
 * Runs by asking the dock control to show the property form.
 */
using Designer.UI;
using ZalteVex;

namespace Designer
{
    public class ShowPropertyFormCommand : DesignerCommand
    {
        private CData_Job FindSelectedJob()
        {
            return null;
        }

        public override void Run()
        {
            FindSelectedJob();
            Global.MainForm.MAvalonDockCtl.ShowPropertyForm();
                
        }
    }
}
