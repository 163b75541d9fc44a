/*
 * Saves designer documents through the dock control: SaveAllDocumentCommand saves every open
 * module designer and variable editor, and SaveDocumentCommand saves only the active one. Other
 * document kinds are left untouched by both.
 */
using System;
using ZalteVex;
using System.Windows.Controls;
using System.Windows;
using FensaNia;

namespace Designer
{
    /// <summary>
    /// 保存所有文档
    /// </summary>
    public class SaveAllDocumentCommand : Designer.DesignerCommand
    {
        public SaveAllDocumentCommand()
        {
            this.WaitText = "正在保存全部...";
        }

        protected override void RunWithReport()
        {
            // Each document goes to the save method for its kind; the compile command runs this
            // before compiling.
            foreach (Object o in Global.MainForm.DocumentHost.Items)
            {
                if (o is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner Document = o as DocumentContentModulDesigner;
                    Global.MainForm.MAvalonDockCtl.SaveModulDesignerDocument(Document);
                }
                else if (o is DocumentContentEditVariable)
                {
                    DocumentContentEditVariable Document = o as DocumentContentEditVariable;
                    Global.MainForm.MAvalonDockCtl.SaveVariableDocument(Document);
                }
            }
        }
    }

    public class SaveDocumentCommand : DesignerCommand
    {
        public SaveDocumentCommand()
        {
            this.WaitText = "正在保存文档...";
        }

        protected override void RunWithReport()
        {
            // Uses the dock manager's active document, not the document host's selected item.
            AvalonDock.ManagedContent ActiveDocument = Global.MainForm.dockManager.ActiveDocument;
            if (ActiveDocument is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner Document = ActiveDocument as DocumentContentModulDesigner;
                // A module designer without a module is not saved.
                if (Document != null && Document.MDataModul != null)
                    Global.MainForm.MAvalonDockCtl.SaveModulDesignerDocument(Document);
            }
            else if (ActiveDocument is DocumentContentEditVariable)
            {
                DocumentContentEditVariable Document = ActiveDocument as DocumentContentEditVariable;
                Global.MainForm.MAvalonDockCtl.SaveVariableDocument(Document);
            }
        }

        public override bool CanExecute
        {
            get
            {
                // Enabled only when documents are open and the active one is a module designer or
                // variable editor.
                if (Global.MainForm.DocumentHost.Items.Count == 0)
                    return false;

                AvalonDock.ManagedContent ActiveDocument = Global.MainForm.dockManager.ActiveDocument;
                if (ActiveDocument is DocumentContentModulDesigner || ActiveDocument is DocumentContentEditVariable)
                    return true;
                return false;
            }
        }
    }
}
