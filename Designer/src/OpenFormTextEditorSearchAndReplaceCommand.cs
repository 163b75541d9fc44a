/*
 * Shows the find-and-replace content as a floating window in search mode. When the selected
 * document is a module designer with XML text selected, that text is copied into the search box.
 */
using ICSharpCode.TextEditor;

namespace Designer
{
    /// <summary>
    /// 打开XML编辑器查找替换命令
    /// </summary>
    public class OpenFormTextEditorSearchAndReplaceCommand : DesignerCommand
    {
        public override void Run()
        {
            DockableContentFindAndReplace docableContent = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace;
            docableContent.IsSearch = true;
            docableContent.ShowAsFloatingWindow(Global.MainForm.dockManager, true);

            
            // The panel is shown before the search text is filled in. An empty selection leaves
            // the box's existing text unchanged.
            DocumentContentModulDesigner modulDesignerContent = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
            if (modulDesignerContent != null)
            {
                string selectText = modulDesignerContent.ModulDesigner.XMLEditor.MEditor.ActiveTextAreaControl.SelectionManager.SelectedText;
                if (!string.IsNullOrEmpty(selectText))
                {
                    docableContent.FindAndReplace.txtSearchContent.Text = selectText;
                }
            }
            
        }
    }
}
