/*
 * Command that opens the app attribute dialog for an app passed as the parameter or, failing that,
 * for the currently selected app.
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
    /// 工程属性
    /// </summary>
    public class ShowAppAttribute : CommandBase
    {
        public override void RunWithReport(object param)
        {
            CData_App app = param as CData_App ?? SelectedApp;
            // If neither source gives an app, an alert is shown and no dialog opens.
            if (app == null)
            {
                CIRMessageBox.ShowAlert("找不到工程，可能已删除！");
                return;
            }

            AppAttributeDialogWindow win = new AppAttributeDialogWindow(app);
            win.ShowDialog();
        }

        public override bool CanExecute(object parameter)
        {
            return parameter is CData_App || SelectedApp != null;
        }
    }
}
