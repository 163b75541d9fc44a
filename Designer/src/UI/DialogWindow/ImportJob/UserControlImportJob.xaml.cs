/*
 * Runs a job import from one job-info CSV and one job-relation CSV into the flow that
 * Global.ZalteVex returns for the name "project1_BatchFlow". Each open button reads the first
 * chosen file through CIRFileIO.ReadShareFile into a line array. Both arrays must be set before
 * either import button builds an ImportJobViewModel and calls run. PropertyChanged from the view
 * model copies its Reports into the report box, and Reset clears the arrays and disposes the view
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using ZalteVex;
using FensaNia;
using System.Windows.Threading;

namespace Designer.UI.DialogWindow.ImportJob
{
    /// <summary>
    /// UserControlImportJob.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlImportJob : UserControl
    {
        private DispatcherOperation dispatcher;
        private Window window;
        /// <summary>
        /// Null until a file is read successfully, and again after Reset. Both import buttons
        /// refuse to start while either array is null.
        /// </summary>
        private string[] buffInfo;
        private string[] buffRela;
        private ImportJobViewModel importJobViewModel;
        private string file_info = string.Empty;
        private string file_rela = string.Empty;
        /// <summary>
        /// True disables the five action buttons, and false enables them.
        /// </summary>
        private bool IsReadonly
        {
            set
            {
                this.btnHugeImport.IsEnabled = !value;
                this.btnImport.IsEnabled = !value;
                this.btnReset.IsEnabled = !value; 
                this.btnInfoFile.IsEnabled = !value;
                this.btnRelaInfo.IsEnabled = !value;
            }
        }

        public UserControlImportJob()
        {
            this.InitializeComponent();

            this.Loaded += new System.Windows.RoutedEventHandler(this.UserControlImportJob_Loaded);
        }
        private void UserControlImportJob_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            window = Window.GetWindow(this);
            window.Closing += new System.ComponentModel.CancelEventHandler(window_Closing);
        }
        /// <summary>
        /// Acts only while the view model reports busy: Yes cancels the import and lets the window
        /// close, and No sets e.Cancel to keep the window open.
        /// </summary>
        void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (importJobViewModel != null && importJobViewModel.IsBusy)
            {
                if (CIRMessageBox.ShowConfirm("正在导入，确定要关闭窗口吗？") == MessageBoxResult.Yes)
                {
                    importJobViewModel.cancel();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }
        //作业信息文件
        private void BtnOpenInfo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the first selected path is kept. If the dialog is cancelled, file_info keeps
            // its previous value, and the read below still runs with it.
            string[] files = this.GetFiles();
            if (files!=null&&files.Length>0)
            {
                file_info = files[0];
            }
            try
            {
                // The array and text box change only when the read succeeds. On an exception they
                // keep their earlier contents and the message is shown.
                buffInfo = CIRFileIO.ReadShareFile(this.file_info);
                this.txtJobInfoFile.Text = this.file_info;
            }
            catch (Exception ex)
            {
                CIRMessageBox.ShowError(ex.Message);
            }
        }
        //作业依赖文件
        private void BtnOpenRela_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string[] files = this.GetFiles();
            if (files != null && files.Length > 0)
            {
                file_rela = files[0];
            }
            try
            {
                buffRela = CIRFileIO.ReadShareFile(this.file_rela);
                this.txtJobRelaFile.Text = this.file_rela;
            }
            catch (Exception ex)
            {
                CIRMessageBox.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Invoke moves the update onto the report box's dispatcher thread and reads Reports at the
        /// moment it runs.
        /// </summary>
        private void ImportJobViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.txtReport.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                this.txtReport.Text = importJobViewModel.Reports.ToString();
            }));
            
        }
       //高效导入
        private void BtnImport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (buffInfo==null)
            {
                FensaNia.CIRMessageBox.ShowAlert("请选择作业信息文件");
                return;
            }
            if (buffRela==null)
            {
                FensaNia.CIRMessageBox.ShowAlert("请选择作业关系文件");
                return;
            }
            // The target flow is looked up by a fixed name before the work is queued, so the
            // delegate uses the flow fetched at click time.
            CData_Flow flow =  Global.ZalteVex.GetDataObject_Flow("project1_BatchFlow");
            // Queued at Background priority, so IsReadonly = true below runs first, and the
            // delegate clears it after run returns.
            this.dispatcher = this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                this.importJobViewModel = new ImportJobViewModel(buffInfo, buffRela, flow);
                this.importJobViewModel.PropertyChanged += this.ImportJobViewModel_PropertyChanged;
                this.importJobViewModel.run();
                this.IsReadonly = false;
            }));
            this.IsReadonly = true;
        }

        /// <summary>
        /// Makes the same checks and uses the same flow as the button above. Here, though, the view
        /// model is built and run directly in the click handler, without queuing and without
        /// toggling IsReadonly.
        /// </summary>
        private void BtnImport1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (buffInfo==null)
            {
                FensaNia.CIRMessageBox.ShowAlert("请选择作业信息文件");
                return;
            }
            if (buffRela==null)
            {
                FensaNia.CIRMessageBox.ShowAlert("请选择作业关系文件");
                return;
            }
            CData_Flow flow =  Global.ZalteVex.GetDataObject_Flow("project1_BatchFlow");
            this.importJobViewModel = new ImportJobViewModel(buffInfo, buffRela, flow);
            this.importJobViewModel.PropertyChanged += this.ImportJobViewModel_PropertyChanged;
            this.importJobViewModel.run();
        }

        private void BtnReset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.buffInfo = null;
            this.buffRela = null;
            this.txtJobInfoFile.Text = string.Empty;
            this.txtJobRelaFile.Text = string.Empty;
            this.txtReport.Text = string.Empty;
            if (importJobViewModel!=null)
            {
                importJobViewModel.Dispose();
                importJobViewModel = null;
            }
        }

        /// <summary>
        /// Single-selection dialog, so FileNames holds one path. Returns null when the dialog is
        /// cancelled.
        /// </summary>
        private string[] GetFiles()
        {
            string[] filenames = null;
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();  
            ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            ofd.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filenames = ofd.FileNames;
            }
            return filenames;
        }

    }
}
