/*
 * Opens the new-module dialog owned by the main window, prefilling its app and flow from the
 * resource-tree selection.
 */
using System.Windows.Controls;
using System.Windows;
using ZalteVex;
using FensaNia;
using Designer.UI;

namespace Designer
{
    /// <summary>
    /// 新建容器命令
    /// </summary>
    public class NewItemModulCommand : DesignerCommand
    {
        public override void Run()
        {
            NewItemForm FormNew = new NewItemForm(NewItemForm.ItemType.NewModul);
            FormNew.Owner = Global.MainForm;
            //初始化父对象，以便选择移动位置
            var selectObj = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            // App and flow are reached through Parent chains: a flow's app is Parent.Parent, a
            // module's flow is Parent.Parent and its app four levels up, and a module container's
            // flow is its Parent. A parameter container is resolved by its app and flow names
            // instead. Any other selection leaves both unset.
            if (selectObj is CData_App)
            {
                FormNew.MApp = selectObj as CData_App;
            }
            else if (selectObj is CData_Flow)
            {
                CData_Flow flowobj = selectObj as CData_Flow;
                FormNew.MApp = flowobj.Parent.Parent;
                FormNew.MFlow = flowobj;
            }
            else if (selectObj is CData_Modul)
            {
                CData_Modul modulobj = selectObj as CData_Modul;
                FormNew.MApp = modulobj.Parent.Parent.Parent.Parent;
                FormNew.MFlow = modulobj.Parent.Parent;
            }
            else if (selectObj is CDataContainer_Modul)
            {
                CDataContainer_Modul dcModul = selectObj as CDataContainer_Modul;
                FormNew.MApp = dcModul.Parent.Parent.Parent;
                FormNew.MFlow = dcModul.Parent;
            }
            else if (selectObj is CDataContainer_Para)
            {
                CDataContainer_Para dcPara = selectObj as CDataContainer_Para;
                FormNew.MApp = Global.ZalteVex.GetDataObject_App(dcPara.AppName);
                FormNew.MFlow = Global.ZalteVex.GetDataObject_Flow(dcPara.AppName, dcPara.FlowName);
            }
            FormNew.ShowDialog();
        }
    }
}
