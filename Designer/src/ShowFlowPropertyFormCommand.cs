/*
 * Shows in the property pane the flow that owns the module in the selected designer document. When
 * no module designer is selected, nothing happens.
 */
using Designer.UI;
using ZalteVex;

namespace Designer
{
    public class ShowFlowPropertyFormCommand : DesignerCommand
    {
        private CData_Modul GetSelectedModule()
        {
            return null;
        }

        public override void Run()
        {
            DocumentContentModulDesigner module = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
            if (module != null)
            {
                Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject = module.MDataModul.Parent.Parent;
                Global.MainForm.MAvalonDockCtl.MDockableContentProperty.Show();
            }
        }
    }
}
