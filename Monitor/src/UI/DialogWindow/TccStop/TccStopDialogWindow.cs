/*
 * Builds a dialog that stops a controller. The given CData_Flow goes into a
 * TccStopDialogWindowViewModel, which is the TccStop control's data context and sends the stop
 * requests. Handlers copy the combo box's chosen application into the view model and show the
 * second stop button only when SelectedMode is not 0. Both stop handlers run inside
 * CIRRunner.Delay with 200 as the delay argument. Each asks for confirmation and disables both
 * buttons while it runs, then re-enables them and resets the status text.
 */
using ZalteVex;
using FensaNia;
using CIRUI;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.DialogWindow.TccStop
{
    public class TccStopDialogWindow : CIRWindowBase
    {
        private TccStop ucTccStop = new TccStop();
        private TccStopDialogWindowViewModel viewModel = new TccStopDialogWindowViewModel();

        public TccStopDialogWindow(CData_Flow _mCDataFlow) : base(string.Format("控制器停止窗口"))
        {
            this.Width = 720;
            this.Height = 460;
            this.Content = ucTccStop;

            viewModel.MyTcc = _mCDataFlow;

            ucTccStop.DataContext = viewModel;
            ucTccStop.cboApp.SelectionChanged += new SelectionChangedEventHandler(CboApp_SelectionChanged);
            ucTccStop.btnStop.Click += new RoutedEventHandler(BtnStop_Click);
            ucTccStop.btnStop1.Click += new RoutedEventHandler(BtnStop1_Click);
            ucTccStop.tabControl1.SelectionChanged += new SelectionChangedEventHandler(TabControl1_SelectionChanged);

            this.Title = string.Format("控制器停止窗口");

            //自由集时是不需要指定停止自由作业的
            ucTccStop.btnStop1.Visibility = viewModel.SelectedMode == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        void TabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedMode is read again on every tab change, so the second button is hidden for
            // mode 0 and shown for any other mode.
            ucTccStop.btnStop1.Visibility = viewModel.SelectedMode == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        void CboApp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events from senders that are not a CIRComboBox are ignored; a selection that is not
            // a CData_App sets SelectedApp to null.
            CIRComboBox _cbo = sender as CIRComboBox;
            if (_cbo == null)
                return;

            viewModel.SelectedApp = _cbo.SelectedCIRItem as CData_App;
        }

        void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            CIRRunner.Delay(() =>
            {
                Global.MainForm.MStatusBar.SetWaitText("正在执行停止操作，请稍候...");
                // Both buttons are disabled before the prompt, so neither can start another stop
                // until the steps at the end re-enable them.
                ucTccStop.btnStop.IsEnabled = false;
                ucTccStop.btnStop1.IsEnabled = false;

                if (CIRMessageBox.ShowConfirm("确定停止控制器吗？") == MessageBoxResult.Yes)
                {
                    if (viewModel.SelectedMode == 0)  //自由集控制器
                    {
                        // Mode 0 first tries a stop of type trying; on success the window closes
                        // and the return skips the re-enable steps.
                        bool b = viewModel.StopTcc(CIRComm.ESendInfo3162Type.trying);
                        if (b)
                        {
                            Window.GetWindow(this).Close();
                            return;
                        }

                        // Answering Yes interrupts the running jobs and exits; any other answer
                        // force-stops the selected application.
                        if (CIRMessageBox.ShowConfirm("仍有作业在运行，是否中断作业并停止？") == MessageBoxResult.Yes)
                            b = viewModel.StopTcc(CIRComm.ESendInfo3162Type.force);
                        else
                            b = viewModel.StopTcc(CIRComm.ESendInfo3162Type.justtcc);

                        // Whichever type the second prompt picked, success closes the window;
                        // failure falls through to re-enable the buttons.
                        if (b)
                        {
                            Window.GetWindow(this).Close();
                            return;
                        }
                    }
                    else   //集中式控制器
                    {
                        // Other modes send one force stop and ignore its result, so the dialog
                        // stays open.
                        viewModel.StopTcc(CIRComm.ESendInfo3162Type.force);
                    }
                }

                // This point is reached when the user declines, when both mode 0 attempts fail, or
                // after the stop for any other mode.
                ucTccStop.btnStop.IsEnabled = true;
                ucTccStop.btnStop1.IsEnabled = true;
                Global.MainForm.MStatusBar.SetWaitText("就绪");
            },200);
        }

        void BtnStop1_Click(object sender, RoutedEventArgs e)
        {
            CIRRunner.Delay(() =>
            {
                ucTccStop.btnStop.IsEnabled = false;
                ucTccStop.btnStop1.IsEnabled = false;
                Global.MainForm.MStatusBar.SetWaitText("正在执行停止操作，请稍候...");

                if (CIRMessageBox.ShowConfirm("确定停止控制器吗？") == MessageBoxResult.Yes)
                {
                    // This button always sends the justtcc type and leaves the dialog open
                    // whatever the result.
                    viewModel.StopTcc(CIRComm.ESendInfo3162Type.justtcc);
                }

                Global.MainForm.MStatusBar.SetWaitText("就绪");
                ucTccStop.btnStop.IsEnabled = true;
                ucTccStop.btnStop1.IsEnabled = true;
            },200);
        }
    } //end class
}
