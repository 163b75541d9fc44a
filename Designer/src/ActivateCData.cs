/*
 * Resolves the flow that the user is currently working on from whatever has focus in the main
 * window's docking manager. A resource tree selection is mapped upward to its flow, while an
 * active module designer or variable editor document supplies its own flow. The result is null
 * when nothing suitable is focused.
 */
#region

using ZalteVex;

#endregion

namespace Designer
{
    public class ActivateCData
    {
        public static CData_Flow CurrentTcc
        {
            get
            {
                // The resource tree is tested on ActiveContent and the documents on
                // ActiveDocument. If the tree is active but its selection is none of the four
                // handled types, control falls through to the final null.
                if (Global.MainForm.dockManager.ActiveContent is DockableContentResourceTree)
                {
                    object obj = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
                    if (obj is CData_Flow)
                    {
                        return obj as CData_Flow;
                    }
                    if (obj is CDataContainer_Para)
                    {
                        var tmp_CDataContainer_Para = obj as CDataContainer_Para;
                        // A parameter container holds only names, so the flow is looked up by
                        // application and flow name.
                        return Global.ZalteVex.GetDataObject_Flow(tmp_CDataContainer_Para.AppName,
                                                                 tmp_CDataContainer_Para.FlowName);
                    }
                    if (obj is CDataContainer_Modul)
                    {
                        return (obj as CDataContainer_Modul).Parent;
                    }
                    if (obj is CData_Modul)
                    {
                        // A module sits two levels below its flow, so Parent.Parent reaches the
                        // CData_Flow.
                        return (obj as CData_Modul).Parent.Parent;
                    }
                }
                else if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    var designer = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (designer == null)
                    {
                        return null;
                    }
                    if (designer.MDataModul == null)
                    {
                        return null;
                    }
                    // A designer without a module yields null rather than failing on the parent
                    // chain.
                    return designer.MDataModul.Parent.Parent;
                }
                else if (Global.MainForm.dockManager.ActiveDocument is DocumentContentEditVariable)
                {
                    var varDocumentContentEditVariable =
                        Global.MainForm.dockManager.ActiveDocument as DocumentContentEditVariable;
                    if (varDocumentContentEditVariable == null)
                    {
                        return null;
                    }
                    return varDocumentContentEditVariable.MDataFlow;
                }
                return null;
            }
        }
    }
}
