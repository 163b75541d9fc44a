/*
 * Switches to or opens a module's XML editor. An active module designer is shown with IsShowView
 * set to false; otherwise the module selected in the resource tree has its XML editor opened, and
 * with no selected module nothing happens.
 */
using Designer.UI;
using ZalteVex;

namespace Designer
{
    public class ShowModulXmlEditorCommand : DesignerCommand
    {
        public ShowModulXmlEditorCommand()
        {
            WaitText = "正在加载...";
        }

        protected override void RunWithReport()
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner view = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                // A designer document without a ModulDesigner is left unchanged.
                if (view.ModulDesigner != null)
                {
                    view.Show();
                    view.ModulDesigner.IsShowView = false;
                }
            }
            else
            {
                UserControlResourceTree treeView = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree;
                var tree = treeView.MTreeView;
                CData_Modul modul = treeView.SelectedModul;
                if (modul != null)
                    Global.MainForm.MAvalonDockCtl.ShowModulDesignerXMLEditor(modul);
            }
        }
    }
}
