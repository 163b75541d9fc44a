/*
 * Command whose GoToModulLine method finds a module by app, flow and module names, opens its XML
 * editor and selects a given line.
 */
namespace Designer
{
    public class GoToModulLineCommand : DesignerCommand
    {
        protected override void RunWithReport()
        {
            
        }

        /// <summary>
        /// Does nothing if no module matches the names or no designer document comes back;
        /// otherwise it hides the graphic view so the XML editor shows.
        /// </summary>
        public void GoToModulLine(string appname, string flowname, string modulname, int lineno)
        {
            ZalteVex.CData_Modul modul = Global.ZalteVex.GetDataObject_Modul(appname, flowname, modulname);
            if (modul != null)
            {
                DocumentContentModulDesigner de = Global.MainForm.MAvalonDockCtl.ShowModulDesignerXMLEditor(modul);
                if (de != null)
                {
                    de.ModulDesigner.IsShowView = false;
                    de.ModulDesigner.XMLEditor.SelectPointLine(lineno);
                }
            }
        }

    }
}
