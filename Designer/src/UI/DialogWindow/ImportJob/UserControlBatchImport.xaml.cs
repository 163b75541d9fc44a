/*
 * Hosts a batch import of jobs from CSV files. The user picks one or more job-info files and,
 * optionally, relation files; their lines are concatenated into buffers. An import button hands
 * those buffers to a BatchImport view model that runs through the dispatcher. While it runs,
 * IsReadonly disables the buttons, and each PropertyChanged copies the view model's Reports into
 * the log box. Afterwards the results can be exported as .exm files, and header-only CSV templates
 * can be saved. Reset disposes the view model, and closing the window during a busy import asks
 * whether to cancel it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;

using System.Windows.Threading;
using ZalteVex;
using FensaNia;
using CIRComm;
using System.Diagnostics;
namespace Designer.UI.DialogWindow.ImportJob
{
    /// <summary>
    /// UserControlBatchImport.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlBatchImport : UserControl
    {
        private DispatcherOperation dispatcher;
        private Window window;
        private BatchImport viewModel;

        /// <summary>
        /// Stays null until the first info-file pick, and both import buttons treat null as nothing
        /// chosen. A cancelled pick still replaces it with an empty list, which passes that check.
        /// </summary>
        private List<string> buffInfo;
        /// <summary>
        /// Starts as an empty list, so an import without relation files passes an empty array.
        /// </summary>
        private List<string> buffRela = new List<string>();
        /// <summary>
        /// Paths shown in the text box, each followed by a comma, for example "a.csv,b.csv,".
        /// </summary>
        private string file_info = string.Empty;
        private string file_rela = string.Empty;
        /// <summary>
        /// Write-only switch: true disables the six action buttons during an import, and false
        /// re-enables them.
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
                this.btnExport.IsEnabled = !value;

            }
        }

        public UserControlBatchImport()
        {
            this.InitializeComponent();

            this.Loaded += new System.Windows.RoutedEventHandler(this.UserControlBatchImport_Loaded);
        }

        private void UserControlBatchImport_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
           // The hosting window is only reachable once the control is loaded, so the Closing
           // handler is attached here rather than in the constructor.
           window = Window.GetWindow(this);
           window.Closing += new System.ComponentModel.CancelEventHandler(window_Closing);
        }
        /// <summary>
        /// If an import is busy and the user confirms, the view model is asked to cancel and the
        /// window closes. If the user answers No, this close is held back (e.Cancel = true).
        /// </summary>
        void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (viewModel != null && viewModel.IsBusy)
            {
                if (CIRMessageBox.ShowConfirm("正在导入，确定要关闭窗口吗？") == MessageBoxResult.Yes)
                {
                    viewModel.cancel();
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
            try
            {
                // Buffer and path text are reset before the dialog opens, so a new pick replaces
                // the earlier selection instead of adding to it. A cancelled dialog leaves both
                // empty.
                buffInfo = new List<string>();
                this.file_info = string.Empty;
                string[] files = this.GetFiles();
                if(files!=null&&files.Length>0)
                {
                    foreach (string file in files)
                    {
                        // Every line of every selected file is appended in selection order,
                        // including each file's first line, and nothing is de-duplicated here.
                        buffInfo.AddRange(  File.ReadAllLines(file));
                        this.file_info += file + ",";
                    }
                }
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
            try
            {
                buffRela = new List<string>();
                this.file_rela = string.Empty;
                string[] files = this.GetFiles();
                if (files != null && files.Length > 0)
                {
                    foreach (string file in files)
                    {
                        buffRela.AddRange(File.ReadAllLines(file));
                        this.file_rela += file + ",";
                    }
                }
                this.txtJobRelaFile.Text = this.file_rela;
            }
            catch (Exception ex)
            {
                CIRMessageBox.ShowError(ex.Message);
            }
        }

        private void BatchImportViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Invoke runs the update on the log box's dispatcher thread and waits for it,
            // whichever thread raises the event. Reports is read inside the delegate, so the text
            // reflects the report when the update runs.
            this.txtLog.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                this.txtLog.Text = viewModel.Reports.ToString();
            }));
            
        }

        //高效导入
        private void BtnImport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (buffInfo == null)
            {
                FensaNia.CIRMessageBox.ShowAlert("请选择作业信息文件");
                return;
            }
            
            // BeginInvoke queues the work at Background priority and returns at once. IsReadonly =
            // true below therefore runs first, disabling the buttons before run starts, and the
            // delegate re-enables them after run returns. The view model is built from the buffers
            // as they stand when the delegate executes.
            this.dispatcher = this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // The lines are passed unchanged, duplicates included, unlike the regular import,
                // which applies Distinct.
                this.viewModel = new BatchImport(buffInfo.ToArray(), buffRela.ToArray());
               this.viewModel.PropertyChanged += BatchImportViewModel_PropertyChanged;
               this.viewModel.run();
                this.IsReadonly = false;
            }));
            this.IsReadonly = true;
        }

        //常规导入
        private void BtnImport1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (buffInfo==null)
            {
                FensaNia.CIRMessageBox.ShowAlert("请选择作业信息文件");
                return;
            }
            //若没有选择依赖文件，则表示没有作业依赖
            this.dispatcher = this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Distinct drops repeated lines and keeps first occurrences in order. For example,
                // two files each starting with header H give H,a,H,b, which becomes H,a,b.
                this.viewModel = new BatchImport(buffInfo.Distinct().ToArray(), buffRela.Distinct().ToArray());
               this.viewModel.PropertyChanged += BatchImportViewModel_PropertyChanged;
               this.viewModel.run();
                this.IsReadonly = false;
            }));
            this.IsReadonly = true;
        }

        //exm
        private void BtnExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Writes one .exm file per dictionary key into a folder the user picks; before an
            // import, or after a reset, there is nothing to write.
            if (this.viewModel == null) return;
            downFiles(this.viewModel.GetXmlList());
        }

        /// <summary>
        /// Clears the text boxes and disposes the view model, which also makes export do nothing.
        /// The line buffers and path strings are kept, so another import can run with the previous
        /// selection.
        /// </summary>
        private void BtnReset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.txtJobInfoFile.Text = string.Empty;
            this.txtJobRelaFile.Text = string.Empty;
            this.txtReport.Text = string.Empty;
            this.txtLog.Text = string.Empty;
            if (viewModel != null)
            {
                viewModel.Dispose();
                viewModel = null;
            }
        }

        /// <summary>
        /// Opens a multi-select dialog in the user's documents folder. It returns every chosen
        /// path, or null when the dialog is cancelled.
        /// </summary>
        private string[] GetFiles()
        {
            string[] filenames = null;
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            ofd.Multiselect = true;
            ofd.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filenames = ofd.FileNames;
            }
            return filenames;
        }

        private void BtnInfoDemo_Click(object sender, EventArgs e)
        {
            // The template holds only the column header line for job-info files.
            string data = "module,name,typename,progname,para,exppara,jobdesc,autorun,prevshell,nextshell,agentid,hostuser,datetype,period,timingplan,lean,ostr,errdelay,ignoreerr,maxnum,cyclecount,cycleinterval,cyclebreak,issplit,splitcount,priority,timeout,virresource,condition,successv,warnningv,errorv,failedv,monititle";
            string file = "taskctl_import_jobinfo_template.csv";

            downFile(data, file);

        }

        private void BtnRelaDemo_Click(object sender, EventArgs e)
        {
            string data = "module,jobname,prevmodule,prevjob";
            string file = "taskctl_import_jobrela_template.csv";

            downFile(data, file);

        }

        /// <summary>
        /// Asks for a folder and writes each dictionary entry there as &lt;key&gt;.exm, overwriting
        /// a file of the same name. A folder dialog closed without a choice leaves the path empty,
        /// which fails the Directory.Exists check.
        /// </summary>
        private void downFiles(Dictionary<string, string> xmlDict)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

            dialog.ShowDialog();
            string path = dialog.SelectedPath;
            if (!Directory.Exists(path))
            {
                CIRMessageBox.ShowAlert("请选择正确的文件路径！");
                return;
            }
            foreach (var item in xmlDict.Keys) //如果批量，可更改数据结构等方式进行导出操作
            {
                string file = string.Format("{0}\\{1}.exm", path, item);

                string data = string.Empty;
                if (xmlDict.TryGetValue(item, out data))
                {
                    using (StreamWriter sw = new StreamWriter(file))
                    {
                        sw.WriteLine(data);
                        sw.Flush();
                    }
                    // The open-location prompt follows every written file, so exporting three keys
                    // asks three times.
                    if (CIRMessageBox.ShowConfirm("导出完成!是否打开文件位置?") == MessageBoxResult.Yes && Directory.Exists(path))
                    {
                        System.Diagnostics.Process.Start("explorer.exe", path);
                    }
                }
            }
        }

        /// <summary>
        /// Saves text through a save dialog whose filter comes from the suggested file name's
        /// extension. Only csv and exm are accepted, and empty or whitespace-only data stops before
        /// any dialog opens.
        /// </summary>
        private void downFile(string data, string file)
        {

            if (string.IsNullOrWhiteSpace(data))
            {
                CIRMessageBox.ShowAlert("没有数据，导出操作已取消");
                return;
            }

            System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();

            // The extension is everything after the last dot, so a template name ending in ".csv"
            // gives "csv". A name without a dot yields the whole name and falls into the
            // unsupported branch.
            string exSuffix = file.Substring(file.LastIndexOf(".") + 1);

            if (exSuffix == "csv")
            {
                saveDialog.Filter = "CSV表格文件（*.csv）|*.csv";
            }
            else if (exSuffix == "exm")
            {
                saveDialog.Filter = "taskctl导出文档（*.exm）|*.exm";
            }
            else
            {
                CIRMessageBox.ShowAlert("不支持文件扩展名，导出操作已取消");
                return;
            }

            saveDialog.RestoreDirectory = true;
            saveDialog.FileName = file;
            saveDialog.AddExtension = true;
            saveDialog.DefaultExt = exSuffix;
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (StreamWriter sw = new StreamWriter(saveDialog.FileName))
                {
                    sw.WriteLine(data);
                    sw.Flush();
                }
                if (CIRMessageBox.ShowConfirm("导出完成!是否打开文件位置?") == MessageBoxResult.Yes)
                {
                    // The folder is everything before the last backslash of the chosen path; for
                    // example, C:\out\t.csv gives C:\out.
                    string path = saveDialog.FileName.Substring(0, saveDialog.FileName.LastIndexOf('\\'));
                    if (Directory.Exists(path))
                    {
                        System.Diagnostics.Process.Start("explorer.exe", path);
                    }
                }
            }
        }
       
    }
}
