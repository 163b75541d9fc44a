/*
 * Shows the About window modally, owned by the main window and centered on it; RunWithReport
 * returns only after the dialog closes.
 */
using Monitor.UI;
using CIRUI;
using ZalteVex;
using CIRComm;
using FensaNia;
using System.Windows;

namespace Monitor.Control
{
    public class ShowSysAboutCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
            About about = new About();
            about.Owner = Global.MainForm;
            about.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            about.ShowDialog();                  
        }
    }
}
