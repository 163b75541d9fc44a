/*
 * Shows the module of the selected designer document in the property pane. When no module designer
 * is selected, nothing happens.
 */
using Designer.UI;
using ZalteVex;

namespace Designer
{
    public class ShowModulPropertyFormCommand : DesignerCommand
    {
        public override void Run()
        {
            DocumentContentModulDesigner module = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
            if (module != null)
            {
                Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject = module.MDataModul;
                Global.MainForm.MAvalonDockCtl.MDockableContentProperty.Show();
            }
        }
    }
}
