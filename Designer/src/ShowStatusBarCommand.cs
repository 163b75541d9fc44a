/*
 * Toggles the status bar. The View menu item's check is flipped first, and the toolbar's status
 * bar button and the main form's IsShowStatusBar then copy the new state.
 */
using CIRUI;

namespace Designer
{
    public class ShowStatusBarCommand : DesignerCommand
    {
        public override void Run()
        {
            Global.MainForm.MAllMenu.MViewMenu.MModulStatusBarMenuItem.IsChecked =
                !Global.MainForm.MAllMenu.MViewMenu.MModulStatusBarMenuItem.IsChecked;
            Global.MainForm.MDesignerToolBarContainer.MCIRMainToolBar2.MBtnStatusBar.IsSelect =
                Global.MainForm.MAllMenu.MViewMenu.MModulStatusBarMenuItem.IsChecked;
            Global.MainForm.IsShowStatusBar =  Global.MainForm.MAllMenu.MViewMenu.MModulStatusBarMenuItem.IsChecked;
        }
    }
}
