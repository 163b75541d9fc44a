/*
 * Opens a dialog for changing a controller's parallelism, hosting the FlowParallel control bound
 * to a view model that holds the given flow. Picking an app in the combo box pushes it into the
 * view model. The submit button validates the input, asks for confirmation, then lets the view
 * model submit with this window as its argument.
 */
using System.Windows;
using System.Windows.Controls;
using CIRUI;
using FensaNia;
using CIRComm;
using ZalteVex;
using CIRResources;
using Monitor.UI.DialogWindow.FlowParallel;
namespace Monitor.UI
{
    public class FlowParallelDialogWindow : CIRWindowBase
    {
        DialogWindow.FlowParallel.FlowParallel ucFlowParallel = new DialogWindow.FlowParallel.FlowParallel();
        FlowParallelDialogWindowViewModel viewModel = new FlowParallelDialogWindowViewModel();
        public FlowParallelDialogWindow(CData_Flow _mCDataFlow) : base(string.Format("修改控制器并行度窗口")) 
        {
            Width = 720;
            Height = 460;
            this.Content = ucFlowParallel;
            viewModel.MyTcc = _mCDataFlow;
            ucFlowParallel.DataContext = viewModel;
            ucFlowParallel.cboApp.SelectionChanged += CboApp_SelectionChanged;
            ucFlowParallel.btnSubmit.Click += BtnSubmit_Click;
            // This replaces the title passed to the base constructor, so this text is what the
            // window shows.
            this.Title = string.Format("控制器并行度修改窗口");
        }

        private void CboApp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CIRComboBox cirComboBox = sender as CIRComboBox;
            if (cirComboBox == null)
                return;
            // If the selected item is not a CData_App, SelectedApp is set to null.
            viewModel.SelectedApp = cirComboBox.SelectedCIRItem as CData_App;

        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // The custom value is checked only when SelectedMode is 0; in any other mode the
            // confirmation is shown even if that box holds invalid input.
            if (!ucFlowParallel.txtCustomValue.IsValidInput && viewModel.SelectedMode == 0)
            {
                CIRMessageBox.ShowAlert(ucFlowParallel.txtCustomValue.ErrorMessage);
            }
            else
            {
                if (CIRMessageBox.ShowConfirm("确定修改吗？") == MessageBoxResult.Yes)
                {
                    viewModel.Submit(this);
                }
            }
        }
    }

    public class FlowParallelDataModel
    {
        public CData_Flow Tcc { get; set; }
        public string CustomValue { get; set; }
    }
}
