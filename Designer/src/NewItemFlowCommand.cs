/*
 * Runs the "new main flow" dialog, prefilled with the app that owns whatever is selected in the
 * resource tree. Each known selection type reaches its app in its own way: directly, through the
 * App property, by a fixed number of Parent links, or by a name lookup. Any other selection leaves
 * MApp unset before the modal dialog opens over the main window.
 */
using CIRUI;
using FensaNia;
using ZalteVex;
using CIRResources;
using System.Windows;

namespace Designer
{
	/// <summary>
	/// 创建新主控流程
	/// </summary>
	public class NewItemFlowCommand : DesignerCommand
	{
		public NewItemFlowCommand()
		{
			WaitText = "正在创建新项..."; //设置进度显示动作描述
		}

		protected override void RunWithReport()
		{
            NewItemForm f = new NewItemForm(NewItemForm.ItemType.NewMainFlow);
            f.Owner = Global.MainForm;
            // The climb depth follows each node's level: a flow takes two Parent links, a module
            // container three and a module four. A parameter container finds its app by AppName
            // instead.
            object selectDataObject = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            if (selectDataObject is CData_App)
            {
                f.MApp = selectDataObject as CData_App;
            }
            else if (selectDataObject is CDataContainer_Flow)
            {
                CDataContainer_Flow data = selectDataObject as CDataContainer_Flow;
                f.MApp = data.Parent;
            }
            else if (selectDataObject is CData_TCC)
            {
                CData_TCC data = selectDataObject as CData_TCC;
                f.MApp = data.App;
            }
            else if (selectDataObject is CData_Flow)
            {
                CData_Flow data = selectDataObject as CData_Flow;
                f.MApp = data.Parent.Parent;
            }
            else if (selectDataObject is CData_Modul)
            {
                CData_Modul data = selectDataObject as CData_Modul;
                f.MApp = data.Parent.Parent.Parent.Parent;
            }
            else if (selectDataObject is CDataContainer_Modul)
            {
                CDataContainer_Modul data = selectDataObject as CDataContainer_Modul;
                f.MApp = data.Parent.Parent.Parent;
            }
            else if (selectDataObject is CDataContainer_Para)
            {
                CDataContainer_Para data = selectDataObject as CDataContainer_Para;
                f.MApp = Global.ZalteVex.GetDataObject_App(data.AppName);
            }
            // Modal, so the command returns only after the dialog closes.
            f.ShowDialog();
		}
	}
}
