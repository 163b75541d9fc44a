/*
 * Command that makes the resource tree show a module, taken from the parameter or from the current
 * selection.
 */
using CIRUI;
using ZalteVex;
using System.Windows;
using FensaNia;
using System.Windows.Forms;
using Monitor.UI;

namespace Monitor
{
    /// <summary>
    /// 资源树加载当前模块命令
    /// </summary>
    public class ModulToResourceTreeCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            CData_Flow currFlow = param as CData_Flow ?? SelectedFlow;
            CData_Modul currModul = param as CData_Modul ?? SelectedModul;
            // A module takes precedence over a flow; a flow on its own leads to its start module.
            if (currModul != null)
            {
                Global.MainForm.MResourceTree.ToCurrentModule(currModul, null);
                return;
            }

            if (currFlow != null)
            {
                Global.MainForm.MResourceTree.ToCurrentModule(currFlow.StartModul, null);
            }
        }

        public override bool CanExecute(object parameter)
        {
            // Enabled when either kind of object is passed in or currently selected.
            return SelectedFlow != null || SelectedModul != null || parameter is CData_Flow || parameter is CData_Modul;
        }
    }
}
