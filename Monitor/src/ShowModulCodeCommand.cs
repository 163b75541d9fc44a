/*
 * Command that opens the control file window for a module passed as the parameter or for the
 * currently selected module. It shows an alert when neither is available.
 */
using ZalteVex;
using CIRUI;
using System.Windows.Controls;
using System.Windows;
using Monitor.UI;
using FensaNia;
namespace Monitor
{
    /// <summary>
    /// 打开文件编辑窗口
    /// </summary>
    public class ShowModulCodeCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
            CData_Modul currModul = param as CData_Modul ?? SelectedModul;
            if (currModul == null)
            {
                CIRMessageBox.ShowAlert( "找不到模块，可能已删除或未编译！");
                return;
            }

            // The dialog is modal, so the status bar keeps the begin text until the dialog is
            // closed.
            ControlFileDialogWindow win = new ControlFileDialogWindow(currModul);
            win.ShowDialog();
        }

        public override bool CanExecute(object parameter)
        {
            return  SelectedModul != null || parameter is CData_Modul;
        }
    }
}
