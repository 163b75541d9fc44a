/*
 * Opens the new item dialog in timer mode and preselects the project that owns whatever is
 * selected in the resource tree. Selections of other kinds leave the project unset.
 */
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 创建新定时器：打开新建窗口（定时器），工程取资源树中所选节点所属的工程
    /// </summary>
    public class NewItemTimerCommand : DesignerCommand
    {
        public NewItemTimerCommand()
        {
            WaitText = "正在创建新项...";
        }

        protected override void RunWithReport()
        {
            NewItemForm f = new NewItemForm(NewItemForm.ItemType.NewTimer);
            f.Owner = Global.MainForm;
            // Each case below walks the parent chain up to the project. A flow is two levels below
            // it, a module four levels below it, and a module container three levels below it. A
            // parameter container is looked up by its project name instead.
            object data = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
            if (data is CData_App)
                f.MApp = data as CData_App;
            else if (data is CData_TCC)
                f.MApp = (data as CData_TCC).App;
            else if (data is CData_Flow)
                f.MApp = (data as CData_Flow).Parent.Parent;
            else if (data is CData_Modul)
                f.MApp = (data as CData_Modul).Parent.Parent.Parent.Parent;
            else if (data is CDataContainer_Modul)
                f.MApp = (data as CDataContainer_Modul).Parent.Parent.Parent;
            else if (data is CDataContainer_Para)
                f.MApp = Global.ZalteVex.GetDataObject_App((data as CDataContainer_Para).AppName);
            // The dialog is modal and blocks until it closes.
            f.ShowDialog();
        }
    }
}
