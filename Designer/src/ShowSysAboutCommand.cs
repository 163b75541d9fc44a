/*
 * Opens the About dialog modally, owned by the main window and centered on it; this command
 * derives from AbstractCommand.
 */
using CIRUI;
using FensaNia;

namespace Designer
{
    public class ShowSysAboutCommand : AbstractCommand
    {
        public override void Run()
        {
            About openDlg = new About();
            openDlg.Owner = Global.MainForm;
            openDlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            openDlg.ShowDialog();
        }
    }
}
