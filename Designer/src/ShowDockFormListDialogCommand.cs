/*
 * Shows the dock-form list dialog modally when the command runs.
 */
using Designer.UI;
using ZalteVex;
using FensaNia;

namespace Designer
{
    public class ShowDockFormListDialogCommand : DesignerCommand
    {
        protected override void RunWithReport()
        {
            DockFormsListDialogWindow dialog = new DockFormsListDialogWindow();
            dialog.ShowDialog();
        }
    }
}
