/*
 * For the active module designer document, moves the tree view and the relation graph to their
 * selected item; other active documents are ignored.
 */
using AvalonDock;

namespace Designer
{
    public class RelationAndTreeToSelectedCommand : DesignerCommand
    {
        #region override
        public override void Run()
        {
            ManagedContent window = Global.MainForm.dockManager.ActiveDocument;
            if (window is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner doc = window as DocumentContentModulDesigner;

                doc.ModulDesigner.TreeForm.MTreeView.ToSelectedItem();

                doc.ModulDesigner.RelationForm.ScrollToSelected();
            }
        }
        #endregion
    }
}
