/*
 * Splits the XML editor of the active module designer and updates the split button to match.
 */
using System;
using CIRUI;

namespace Designer
{
    public class SplitCodoFormCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MainForm.dockManager.ActiveContent is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner display = Global.MainForm.dockManager.ActiveContent as DocumentContentModulDesigner;
                // Acts only while the designer shows its XML text (IsShowView false). The button
                // then reads the editor's IsSplited after the call instead of assuming the result.
                if (!display.ModulDesigner.IsShowView)
                {
                    display.ModulDesigner.XMLEditor.MEditor.Split();
                    display.ModulDesigner.MSplitButton.MIsSplit = display.ModulDesigner.XMLEditor.MEditor.IsSplited;
                }
                display = null;
            }
        }
    }
}
