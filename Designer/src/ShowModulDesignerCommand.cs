/*
 * Opens or brings forward the designer for the module selected in the resource tree, compiles its
 * code to the tree, and refreshes the relation drawing, tree and total panel. Selections that are
 * not modules are ignored.
 */
using Designer.UI;
using ZalteVex;

namespace Designer
{
    public class ShowModulDesignerCommand : DesignerCommand
    {
        public override void Run()
        {
            object o = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            if (o is CData_Modul)
            {
                CData_Modul m = o as CData_Modul;
                DocumentContentModulDesigner document = Global.MainForm.MAvalonDockCtl.FindDocumentContentModulDesignerByModulObject(m);
                if (document == null)
                {
                    // With no open document, the selected module's XML editor is opened and the
                    // lookup is repeated. If it is still missing, the refresh is skipped.
                    Global.MainForm.MAvalonDockCtl.ShowModulDesignerXMLEditor(m);//打开XML编辑器视图
                    document = Global.MainForm.MAvalonDockCtl.FindDocumentContentModulDesignerByModulObject(m);
                    if (document == null)
                    {
                        return;
                    }
                }
                else
                {
                    // An already open document is shown in the dock manager and activated before
                    // the refresh below.
                    document.Show(Global.MainForm.dockManager);
                    document.Activate();
                }
                Global.ZalteVex.CIRCompile.CompileModulCodeToTree(document.MDataModul);
                document.ModulDesigner.RelationForm.MDrawFlow.Draw();
                document.ModulDesigner.TreeForm.LoadTree();
                document.ModulDesigner.RefreshModulTotalPanle();

            }
        }
    }
}
