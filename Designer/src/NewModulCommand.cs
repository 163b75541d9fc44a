/*
 * Creating a module is handed to the shared new-item-module command; this class only decides when
 * that is allowed.
 */
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Designer
{
    /// <summary>
    /// 新建模块命令
    /// </summary>
    public class NewModulCommand : DesignerCommand
    {
        #region 构造方法

        public NewModulCommand()
        {
            this.WaitText = "正在创建新项...";
        }

        #endregion 构造方法

        public override bool CanExecute
        {
            get
            {
                // The selection is reduced to a module container: a selected flow's own container,
                // a selected module's parent, or a selected container itself. The command is
                // enabled only when that container exists and its parent flow is checked out; any
                // other selection disables it.
                var activeData = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData;
                CDataContainer_Modul mCDataContainer_Modul = null;
                if (activeData is CData_Flow)
                {
                    mCDataContainer_Modul = (activeData as CData_Flow).DataContainer_Modul;
                }
                else if (activeData is CData_Modul)
                {
                    mCDataContainer_Modul = (activeData as CData_Modul).Parent;
                }
                else if (activeData is CDataContainer_Modul)
                {
                    mCDataContainer_Modul = activeData as CDataContainer_Modul;
                }

                if (mCDataContainer_Modul == null || !mCDataContainer_Modul.Parent.IsCheckOut)
                {
                    return false;
                }

                return true;
            }
        }

        #region 执行

        protected override void RunWithReport()
        {
            Commands.CMDNewItemModul.Run();
        }

        #endregion 执行
    }
}
