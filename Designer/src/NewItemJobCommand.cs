/*
 * Opens the smart job dialog modally with a null argument; the command does nothing more.
 */
using Designer.UI;

namespace Designer
{
    /// <summary>
    /// 新建作业命令
    /// </summary>
    public class NewItemJobCommand : DesignerCommand
    {
        public override void Run()
        {
            SmartJobDialogWindow dlg = new SmartJobDialogWindow(null);
            dlg.ShowDialog();
        }
    }
}
