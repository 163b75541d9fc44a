/*
 * Toggles the module toolbar. The View menu item's check is flipped first, and the toolbar button
 * and the main form's IsShowToolBar then copy that new state, so all three stay in step.
 */
using CIRUI;

namespace Designer
{
    public class ShowMainToolBarCommand : AbstractCommand
    {
        public override void Run()
        {
            //ShowToolBar
            Global.MainForm.MAllMenu.MViewMenu.MModulToolBarMenuItem.IsChecked = !Global.MainForm.MAllMenu.MViewMenu.MModulToolBarMenuItem.IsChecked;
            Global.MainForm.MDesignerToolBarContainer.MCIRMainToolBar2.MBtnToolBar.IsSelect = Global.MainForm.MAllMenu.MViewMenu.MModulToolBarMenuItem.IsChecked;
            Global.MainForm.IsShowToolBar = Global.MainForm.MAllMenu.MViewMenu.MModulToolBarMenuItem.IsChecked;
        }
    }
}
