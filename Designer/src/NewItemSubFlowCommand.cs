/*
 * Works out which app the resource-tree selection belongs to, then opens the new-item form in
 * sub-flow mode, owned by the main form. A selected app, flow container, TCC, flow, module, module
 * container or parameter container each resolves to its app. Any other selection leaves MApp
 * unset.
 */
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// 新建内部容器命令
    /// </summary>
    public class NewItemSubFlowCommand : DesignerCommand
    {
        #region 构造方法

        public NewItemSubFlowCommand()
        {
            this.WaitText = "正在创建新项...";
        }
        #endregion 构造方法

        #region 执行

        protected override void RunWithReport()
        {
            NewItemForm itemForm = new NewItemForm(NewItemForm.ItemType.NewSubFlow);
            itemForm.Owner = Global.MainForm;

            var activeData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;

            if (activeData is CData_App)
            {
                itemForm.MApp = activeData as CData_App;
            }

            else if (activeData is CDataContainer_Flow)
            {
                // A flow container's direct parent is the app.
                CDataContainer_Flow mCDataContainer_Flow = activeData as CDataContainer_Flow;
                itemForm.MApp = mCDataContainer_Flow.Parent;
            }
            else if (activeData is CData_TCC)
            {
                CData_TCC mCData_TCC = activeData as CData_TCC;
                itemForm.MApp = mCData_TCC.App;
            }
            else if (activeData is CData_Flow)
            {
                CData_Flow mCData_Flow = activeData as CData_Flow;
                // A flow reaches its app in two Parent steps and a module in four, matching the
                // chain app, flow container, flow, module container, module.
                itemForm.MApp = mCData_Flow.Parent.Parent;
            }
            else if (activeData is CData_Modul)
            {
                CData_Modul mCData_Modul = activeData as CData_Modul;
                itemForm.MApp = mCData_Modul.Parent.Parent.Parent.Parent;
            }
            else if (activeData is CDataContainer_Modul)
            {
                CDataContainer_Modul mCDataContainer_Modul = activeData as CDataContainer_Modul;
                // A module container needs three steps: flow, flow container, app.
                itemForm.MApp = mCDataContainer_Modul.Parent.Parent.Parent;
            }
            else if (activeData is CDataContainer_Para)
            {
                CDataContainer_Para mCDataContainer_Para = activeData as CDataContainer_Para;
                // A parameter container does not walk up its parents; its app is looked up by
                // AppName.
                itemForm.MApp = Global.ZalteVex.GetDataObject_App(mCDataContainer_Para.AppName);
            }
            itemForm.ShowDialog();
        }

        #endregion 执行
    }
}
