/*
 * Loads an exported flow file, shows its flows in a checkable preview grid, imports the checked
 * flows to the first server-type control node, and then compiles and publishes the flows that were
 * imported. Browse or Reset sets filePath, and LoadDataFromFile splits the text into project info
 * (appsInfo) and one entry per flow (mInputInfoList). The Input and Compile buttons hand that list
 * to a single BackgroundWorker, and mOpState picks the job. DoWork sends each entry through the
 * shared CommInfo request and response objects and writes each outcome back into the same entry
 * objects, which ProgressChanged then copies into the grid rows. After an import that sent project
 * info, the completion handler reloads the control configuration from the server.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Threading;
using System.ComponentModel;
using CIRUI;
using ZalteVex;
using CIRComm;
using CIRResources;
using FensaNia;
using System.Collections.Generic;


namespace Manager
{
    /// <summary>
    /// Panel built entirely in code. The constructor creates every child control and then calls
    /// SetLayout, and SetLayout places those already-created fields.
    /// </summary>
    public class InputUserControl : System.Windows.Controls.UserControl, IDisposable
    {
        /// <summary>
        /// First control node of type cntServer found at construction, or null when the list has
        /// none.
        /// </summary>
        private CData_CtlNode svrNode;
        private BackgroundWorker bgWorker;
        private PreviewGrid mPreviewGrid;
        private CIRLoadingInfo mLoadingInfo;
        private CIRButton mBtnReset, mBtnBrowse, mBtnInput, mBtnCompile;
        private CIRTextBox mCIRTextBoxFile;

        /// <summary>
        /// Target server id for both import and compile requests. It is 0 when svrNode is null, and
        /// mBtnInput_Click refuses to import in that case.
        /// </summary>
        private int selectedSvrID;

        /// <summary>
        /// Path of the file last picked in the dialog. Reset and Browse both reload from it, so a
        /// cancelled dialog reloads the previous file.
        /// </summary>
        private string filePath = string.Empty;

        /// <summary>
        /// Project section of the loaded file. DoWork clears it when the project import fails, and
        /// RunWorkerCompleted treats a non-empty value after an import as the signal to refresh the
        /// control configuration.
        /// </summary>
        private string appsInfo = string.Empty;

        #region property
        /// <summary>
        /// Write-only switch for the busy state. True shows the loading panel and its cancel
        /// button. False collapses the panel and hides the cancel button without freeing its space.
        /// Each time, it also passes the flag to CIRApplication.SetWait for all four action
        /// buttons.
        /// </summary>
        private bool IsInputting
        {
            set
            {
                this.mLoadingInfo.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.mLoadingInfo.BtnCancel.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;

                CIRApplication.SetWait(value, this.mBtnInput);
                CIRApplication.SetWait(value, this.mBtnCompile);
                CIRApplication.SetWait(value, this.mBtnReset);
                CIRApplication.SetWait(value, this.mBtnBrowse);
            }
        }
        #endregion

        #region event
        /// <summary>
        /// The preview and list are cleared before the reload. If the reload then rejects the file,
        /// the grid stays empty instead of showing stale rows.
        /// </summary>
        private void mBtnReset_Click(object sender, RoutedEventArgs e)
        {
            this.mCIRTextBoxFile.Text = this.filePath;
            this.mPreviewGrid.Clear();
            this.mInputInfoList.Clear();
            this.LoadDataFromFile();
        }
        /// <summary>
        /// Checks the target and the list before starting. mOpState is set before RunWorkerAsync
        /// because DoWork reads it on the worker thread to choose between import and compile. The
        /// list itself is the worker argument, so DoWork updates these same entry objects.
        /// </summary>
        private void mBtnInput_Click(object sender, RoutedEventArgs e)
        {
            if (selectedSvrID == 0)
            {
                CIRMessageBox.ShowInfo("没有选择目标服务器，无法导入");
                return;
            }
            if (this.mInputInfoList == null || this.mInputInfoList.Count == 0)
            {
                CIRMessageBox.ShowInfo("没有加载流程文件，无法导入");
                return;
            }
            if (!this.bgWorker.IsBusy)
            {
                this.mOpState = OpState.Input;
                this.bgWorker.RunWorkerAsync(this.mInputInfoList);
            }
            // Runs even when the worker was already busy, so a second click while busy only
            // reapplies the busy state.
            this.IsInputting = true;
        }
        /// <summary>
        /// Compile needs at least one entry whose Isupload flag was set by a successful import. On
        /// a fresh load every entry starts false, so Compile shows the nothing-to-compile message
        /// until an import succeeds.
        /// </summary>
        private void mBtnCompile_Click(object sender, RoutedEventArgs e)
        {
            if (!this.bgWorker.IsBusy)
            {
                var list = this.mInputInfoList.FindAll(c => { return c.Isupload; });
                if (list == null || list.Count == 0)
                {
                    CIRMessageBox.ShowInfo("没有需要编译的容器");
                    return;
                }
                this.mOpState = OpState.Compile;

                this.bgWorker.RunWorkerAsync(this.mInputInfoList);
                this.IsInputting = true;
            }
        }
        /// <summary>
        /// If the dialog is cancelled, filePath keeps its old value, so this reloads the previously
        /// chosen file. With no earlier file, the reload returns at once.
        /// </summary>
        private void mBtnBrowse_Click(object sender, RoutedEventArgs e)
        {
            this.OpenDocument();
            this.LoadDataFromFile();
        }
        #endregion

        /// <summary>
        /// Parses filePath and replaces mInputInfoList and the preview only when parsing yields at
        /// least one flow. When the file is rejected, the earlier list and grid stay in place.
        /// </summary>
        private void LoadDataFromFile()
        {
            if (string.IsNullOrEmpty(this.filePath)) 
                return;
            var content = CIRFileIO.ReadFile(this.filePath);
            var parInfo = string.Empty;
            // When the file contains the section marker, the code uses piece 1 as project info and
            // piece 2 as flow data. Otherwise the whole text is flow data and there is no project
            // info to send.
            if (content.IndexOf("0B57E56505C0") > -1)
            {
                this.appsInfo = PubBase.base_GetValue(content, "0B57E56505C0", 1);
                parInfo = PubBase.base_GetValue(content, "0B57E56505C0", 2);
            }
            else
            {
                this.appsInfo = string.Empty;
                parInfo = content;
            }
            // Walks the project entries split by the same marker that GetFlowInfoList uses between
            // flows, starting at index 1. The loop stops at the first empty piece.
            int indexApp = 1;
            while (true)
            {
                var app = PubBase.base_GetValue(this.appsInfo, "0B57E56505C1", indexApp);
                if (string.IsNullOrEmpty(app))
                {
                    break;
                }
                // The project name is the first '|' field of each entry. One invalid name aborts
                // the whole load before any flow is parsed.
                var appName = PubBase.base_GetValue(app, '|', 1);
                if (!PubBase.base_ValidateUserInput(appName, 15))
                {
                    CIRMessageBox.ShowAlert("导入工程信息失败！原因：工程名" + appName + "不能以数字开头，不含特殊字符。");
                    return;
                }
                indexApp++;
            }
            // An empty result, from no flow pieces or from a first flow that fails to convert, is
            // reported as a file in the wrong format.
            var flowInfoList = this.GetFlowInfoList(parInfo);
            if (flowInfoList == null || flowInfoList.Count == 0)
            {
                CIRMessageBox.ShowAlert("该文件不是标准的taskctl导出文档 (.exm)格式");
                return;
            }

            this.mCIRTextBoxFile.Text = filePath;
            this.mInputInfoList = flowInfoList;

            var flowList = new List<CData_Flow>();
            // The preview grid shows the parsed CData_Flow objects themselves. ProgressChanged
            // later finds rows by comparing against these same flow objects.
            flowInfoList.ForEach(c =>
            {
                flowList.Add(c.MFlow);
            });
            this.mPreviewGrid.Refresh(flowList);
        }

        #region
        /// <summary>
        /// Only raises the cancellation flag. DoWork checks it after finishing an entry, so the
        /// server call in progress still completes before the worker stops.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.mLoadingInfo.Title = "正在退出,请稍候...";
            this.bgWorker.CancelAsync();
        }

        /// <summary>
        /// Runs after success, cancellation or an early return alike. The configuration refresh
        /// below still happens after a cancelled import when project info was sent successfully.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.IsInputting = false;
            // 面板留在屏幕上，显示最后的结果标题（取消按钮已收起）
            this.mLoadingInfo.Visibility = System.Windows.Visibility.Visible;
            if (e.Cancelled) this.mLoadingInfo.Title = "已取消";
            // appsInfo is still non-empty here only if the project-info request succeeded, because
            // DoWork clears it on failure. The 8030 request carries the system type, and its
            // reply's ctlconf replaces the parsed control configuration.
            if (!string.IsNullOrEmpty(this.appsInfo) && this.mOpState == OpState.Input)
            {
                CommInfo.mSendInfo8030.clear();
                CommInfo.mSendInfo8030.systype = Global.MCIRSysType;
                CIRAdapters.MAdapter8030.Run();
                Global.ZalteVex.ParCTLConfig.ConvertFromXML(CommInfo.mRecvInfo8030.ctlconf);
            }
        }

        /// <summary>
        /// Handles three kinds of payload from DoWork. A flow updates the title and its grid row, a
        /// RecvInfo8030 reloads the control configuration, and a string becomes the loading panel
        /// title.
        /// </summary>
        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.mLoadingInfo.MProgressBar.Value = e.ProgressPercentage;
            if (e.UserState is CData_Flow)
            {
                var flow = e.UserState as CData_Flow;
                if (this.mOpState == OpState.Input)
                {
                    this.mLoadingInfo.Title = string.Format("正在导入:{0}", flow.FlowName);
                }
                else if (this.mOpState == OpState.Compile)
                {
                    this.mLoadingInfo.Title = string.Format("正在编译:{0}", flow.FlowName);
                }
                // Finds the grid row by comparing each row's Flow with the reported flow using ==.
                // This works because the grid was filled with the very objects held by
                // mInputInfoList.
                var data = this.mPreviewGrid.dataGrid.Items
                    .Cast<DataClassPreviewGrid>()
                    .FirstOrDefault(c => c.Flow == flow);
                if (data != null)
                {
                    InputUserControl.DataClassInputInfo info = this.mInputInfoList.Find(c => c.MFlow == data.Flow);
                    if (info != null)
                    {
                        // Status comes from the matching list entry's Remsg; the tick stays as the
                        // user left it.
                        data.Status = info.Remsg;
                    }
                }
            }
            else if (e.UserState is RecvInfo8030)
            {
                var info = e.UserState as RecvInfo8030;
                Global.ZalteVex.ParCTLConfig.ConvertFromXML(info.ctlconf);
            }
            else if (e.UserState is string)
            {
                this.mLoadingInfo.Title = e.UserState.ToString();
            }
        }

        /// <summary>
        /// Runs on the worker thread. infoList is the same list object as mInputInfoList, so the
        /// Remsg, Isupload and FlowID values written here are what the UI-thread handlers read. Any
        /// exception in either branch is swallowed, and the worker then completes normally.
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var infoList = e.Argument as List<InputUserControl.DataClassInputInfo>;
            // The checked rows are read once at start, so checking or unchecking rows during the
            // run has no effect on it.
            var previewList = this.mPreviewGrid.CheckedItems;

            #region
            if (this.mOpState == OpState.Input)
            {
                try
                {
                    // Project info goes first. If its request fails, appsInfo is cleared, progress
                    // jumps to 100 with the failure title, and no flow is imported.
                    if (!string.IsNullOrEmpty(this.appsInfo))
                    {
                        CommInfo.mSendInfo2751.clear();
                        CommInfo.mSendInfo2751.appsinfo = this.appsInfo;
                        this.bgWorker.ReportProgress(0, "正在导入工程信息...");
                        CIRAdapters.MAdapter2751.Run(false);
                        if (CommInfo.mRecvInfo2751.XYM == ERetCode.success)
                        {
                            this.bgWorker.ReportProgress(0, "导入工程信息成功！");
                        }
                        else
                        {
                            this.appsInfo = string.Empty;
                            this.bgWorker.ReportProgress(100, "导入工程信息失败！");
                            return;
                        }
                    }

                    // Each entry reports its flow twice: before the request at i*100/Count and
                    // after it at (i+1)*100/Count. With 4 flows, entry i=1 reports 25 and then 50.
                    // With 3 flows, integer division gives 0 and then 33 for the first entry.
                    for (int i = 0; i < infoList.Count; i++)
                    {
                        this.bgWorker.ReportProgress(i * 100 / infoList.Count, infoList[i].MFlow);
                        // Only flows whose row is checked are sent, each in its own 2750 request
                        // carrying the raw FlowInfo text and the server id.
                        if (previewList.FindIndex(c => c.Flow == infoList[i].MFlow) > -1)
                        {
                            CommInfo.mSendInfo2750.clear();
                            CommInfo.mSendInfo2750.svrid = this.selectedSvrID;
                            CommInfo.mSendInfo2750.flowinfo = infoList[i].FlowInfo;
                            CIRAdapters.MAdapter2750.Run(false);
                            if (CommInfo.mRecvInfo2750.XYM == ERetCode.success)
                            {
                                // The server-assigned flow id is stored on the flow object, and
                                // the compile branch later sends that id. Isupload marks the entry
                                // as compilable.
                                infoList[i].MFlow.FlowID =CommInfo.mRecvInfo2750.flowid;
                                infoList[i].Remsg = "导入成功";
                                infoList[i].Isupload = true;
                            }
                            else
                            {
                                // A failed import keeps the server's message but leaves Isupload
                                // as it was before.
                                infoList[i].Remsg = CommInfo.mRecvInfo2750.retmsg;
                            }
                        }
                        else
                        {
                            infoList[i].Remsg = "未选择";
                            infoList[i].Isupload = false;
                        }
                        this.bgWorker.ReportProgress((i + 1) * 100 / infoList.Count, infoList[i].MFlow);

                        // Adds a fixed 300 ms per entry, so 10 flows take at least 3 seconds.
                        // Cancellation is checked only at this point, after the entry's result has
                        // been stored.
                        Thread.Sleep(300);
                        if (this.bgWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }

                    // The longer closing message is chosen when project info was imported in this
                    // run.
                    if(string.IsNullOrEmpty(this.appsInfo))
                        this.bgWorker.ReportProgress(100, "导入完毕！");
                    else
                        this.bgWorker.ReportProgress(100, "导入完毕！建议重启客户端加载最新工程信息。");
                }
                catch
                { }
            }
            #endregion
            #region
            else if (this.mOpState == OpState.Compile)
            {
                try
                {
                    // Goes through the whole list but only acts on entries that the import marked
                    // with Isupload. Skipped entries still report progress, but the cancellation
                    // check sits inside the if, so it is reached only after a compiled entry.
                    for (int i = 0; i < infoList.Count; i++)
                    {
                        this.bgWorker.ReportProgress((i + 1) * 100 / infoList.Count, infoList[i].MFlow);
                        if (infoList[i].Isupload)
                        {
                            CommInfo.mSendInfo2601.clear();
                            CommInfo.mSendInfo2601.svrid = selectedSvrID;
                            // Each request carries a single flow id, so records is always 1 here
                            // and the reply's first compileInfoList element belongs to this flow.
                            System.Collections.Generic.List<int> flowIdList = new System.Collections.Generic.List<int>();
                            flowIdList.Add(infoList[i].MFlow.FlowID);
                            CommInfo.mSendInfo2601.flowIdList = flowIdList;
                            CommInfo.mSendInfo2601.records = flowIdList.Count;

                            CIRAdapters.MAdapter2601.Run(false);

                            // Three outcomes end up in Remsg: the publish-success text or the
                            // compiler's description when the list has a first element, a fixed
                            // message when the list is missing or empty, and the server's retmsg
                            // when the request itself fails.
                            if (CommInfo.mRecvInfo2601.XYM == ERetCode.success)
                            {
                                if (CommInfo.mRecvInfo2601.compileInfoList != null && CommInfo.mRecvInfo2601.compileInfoList.Count > 0)
                                {
                                    if (CommInfo.mRecvInfo2601.compileInfoList[0].isSuccess)
                                    {
                                        infoList[i].Remsg = "发布成功";
                                    }
                                    else
                                    {
                                        infoList[i].Remsg = CommInfo.mRecvInfo2601.compileInfoList[0].compileDescription;
                                    }
                                }
                                else
                                {
                                    infoList[i].Remsg = "未返回正确信息";
                                }
                            }
                            else
                            {
                                infoList[i].Remsg = CommInfo.mRecvInfo2601.retmsg;
                            }

                            // Set after every compile attempt, whether or not it succeeded.
                            infoList[i].Iscompiled = true;
                            this.bgWorker.ReportProgress((i + 1) * 100 / infoList.Count, infoList[i].MFlow);

                            Thread.Sleep(300);
                            if (this.bgWorker.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                    this.bgWorker.ReportProgress(100, "编译操作完毕!");
                }
                catch
                { }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// One row of import state per flow in the file. MFlow is the parsed flow shown in the
        /// grid, and FlowInfo is the raw text piece sent unchanged in the import request. Isupload
        /// and Remsg are filled in by DoWork.
        /// </summary>
        class DataClassInputInfo
        {
            private CData_Flow mFlow = new CData_Flow();

            private string flowInfo = string.Empty;

            private bool isupload = false;

            private bool iscompiled = false;

            private string remsg = string.Empty;
            public CData_Flow MFlow
            {
                get { return this.mFlow; }
                set { this.mFlow = value; }
            }
            public string FlowInfo
            {
                get { return this.flowInfo; }
                set { this.flowInfo = value; }
            }
            public bool Isupload
            {
                get { return this.isupload; }
                set { this.isupload = value; }
            }
            public bool Iscompiled
            {
                get { return this.iscompiled; }
                set { this.iscompiled = value; }
            }
            public string Remsg
            {
                get { return this.remsg; }
                set { this.remsg = value; }
            }
        }


        /// <summary>
        /// Takes pieces split by the flow marker from index 1 upward. Within each piece, the first
        /// sub-piece is converted from XML into a CData_Flow. The loop stops at the first empty
        /// piece or the first failed conversion, so any flows after a bad one are dropped without a
        /// message.
        /// </summary>
        private List<DataClassInputInfo> GetFlowInfoList(string flowsinfo)
        {
            List<DataClassInputInfo> flowInfoList = new List<DataClassInputInfo>();
            int index = 1;
            while (true)
            {
                var flow = PubBase.base_GetValue(flowsinfo, "0B57E56505C1", index);
                if (string.IsNullOrEmpty(flow))
                {
                    break;
                }
                var fileinfo = PubBase.base_GetValue(flow, "0B57E56505C2", 1);
                CData_Flow cflow = Global.ZalteVex.ParFlowFile.ConvertFromXML(fileinfo);
                if (cflow == null)
                {
                    break;
                }
                // FlowInfo stores the whole piece, not only the XML part, so the server receives
                // everything the file holds for that flow.
                flowInfoList.Add(new DataClassInputInfo() { MFlow = cflow, FlowInfo = flow });
                index++;
            }
            return flowInfoList;
        }

        #region UI function
        /// <summary>
        /// Only a confirmed choice changes filePath. Cancelling leaves it untouched for the
        /// caller's reload.
        /// </summary>
        private void OpenDocument()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".exm";
            dlg.Filter = "taskctl导出文档 (.exm)|*.exm";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == false)
            {
                return;
            }

            filePath = dlg.FileName;
        }

        /// <summary>
        /// Builds five rows: a 28-pixel file header, a 44-pixel file picker row, a 28-pixel list
        /// header, the preview grid taking the remaining height, and a 68-pixel bottom bar. Every
        /// field it places must already exist, so it has to run after the controls are created.
        /// </summary>
        private void SetLayout()
        {
            this.Content = new Grid { Margin = new Thickness(40, 20, 40, 0) };
            var grid = (this.Content as Grid);
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(44) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(68) });
            {
                var line = new HorizontalSeparator()
                {
                    Header = "选择导入文件",
                    IsShowLine = true,
                };
                grid.Children.Add(line);
                Grid.SetRow(line, 0);
            }
            {
                System.Windows.Controls.DockPanel panel = new DockPanel();
                grid.Children.Add(panel);
                Grid.SetRow(panel, 1);
                CIRTextBlock textx = new CIRTextBlock() { Text = "文件名称", VerticalAlignment=VerticalAlignment.Center, Margin = new Thickness(10, 0, 10, 0) };
                panel.Children.Add(textx);
                panel.Children.Add(this.mCIRTextBoxFile);
                panel.Children.Add(this.mBtnBrowse);
                panel.Children.Add(this.mBtnReset);
            }
            {
                var line = new HorizontalSeparator()
                {
                    Header = "导入容器列表",
                    IsShowLine = true,
                    VerticalAlignment = VerticalAlignment.Bottom,
                };
                grid.Children.Add(line);
                Grid.SetRow(line, 2);
            }
            {
                grid.Children.Add(this.mPreviewGrid);
                Grid.SetRow(this.mPreviewGrid, 3);
            }
            {
                // Bottom bar with three columns: the loading panel stretches in the first, the
                // Input button has 100 pixels, and the Compile button has 130 pixels.
                var grida = new Grid();
                grid.Children.Add(grida);
                Grid.SetRow(grida, 4);
                grida.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                grida.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });
                grida.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(130) });
                {
                    this.mLoadingInfo.SetValue(Grid.ColumnProperty, 0);
                    grida.Children.Add(this.mLoadingInfo);
                }
                {
                    this.mBtnInput.SetValue(Grid.ColumnProperty, 1);
                    grida.Children.Add(this.mBtnInput);
                }
                {
                    this.mBtnCompile.SetValue(Grid.ColumnProperty, 2);
                    grida.Children.Add(this.mBtnCompile);
                }

            }
        }
        #endregion

        /// <summary>
        /// Entries of the currently loaded file. LoadDataFromFile replaces it, and Reset clears it
        /// in place.
        /// </summary>
        private List<DataClassInputInfo> mInputInfoList;

        /// <summary>
        /// Selects the DoWork branch and the title wording in ProgressChanged. Both click handlers
        /// set it before starting the worker.
        /// </summary>
        private OpState mOpState = OpState.Input;

        #region InputList
        private enum OpState
        {
            Input = 0,
            Compile = 1,
        }
        #endregion

        #region init
        /// <summary>
        /// Order matters: the controls are created before SetLayout places them, the handlers are
        /// wired afterwards, and IsInputting is set to false last so the loading panel starts
        /// collapsed and the buttons start in the non-waiting state.
        /// </summary>
        public InputUserControl()
        {
            this.Background = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString("#F0F0F0"));
            this.bgWorker = new BackgroundWorker();
            // Both flags are needed: ReportProgress throws when progress reporting is off, and
            // CancelAsync throws when cancellation support is off.
            this.bgWorker.WorkerReportsProgress = true;
            this.bgWorker.WorkerSupportsCancellation = true;

            this.mPreviewGrid = new PreviewGrid();
            // Check boxes are shown because DoWork imports only the rows in CheckedItems.
            this.mPreviewGrid.IsShowCheckBox = true;
            this.mPreviewGrid.textTitle.Visibility = Visibility.Collapsed;
            this.mLoadingInfo = new CIRLoadingInfo()
            {
                VerticalAlignment = VerticalAlignment.Bottom,
                Margin = new Thickness(0, 0, 20, 6),
            };
            this.mBtnCompile = new CIRButton()
            {
                Text = "编译并发布",
                MECommonICON = ECommonICON.BMPublishFlow,
                Width = 110,
                Margin = new Thickness(6, 6, 10, 6),
                VerticalAlignment = VerticalAlignment.Bottom,
            };
            this.mBtnInput = new CIRButton()
            {
                Text = "导入",
                MECommonICON = ECommonICON.BMInput,
                Margin = new Thickness(6, 6, 6, 6),
                VerticalAlignment = VerticalAlignment.Bottom,
            };
            this.mBtnReset = new CIRButton()
            {
                Text = "重载",
                MECommonICON = ECommonICON.BMReset,
                Margin = new Thickness(6, 6, 6, 6),
                HorizontalAlignment = HorizontalAlignment.Right,
            };
            this.mBtnBrowse = new CIRButton()
            {
                Text = "浏览",
                MECommonICON = ECommonICON.BMResourceSearch,
                Margin = new Thickness(6, 6, 6, 6),
            };
            this.svrNode = Global.ZalteVex.DataContainer_CtlNode.List.FirstOrDefault(s => s.CtlNodeType == ECtlNodeType.cntServer);
            this.mCIRTextBoxFile = new CIRTextBox
            {
                Margin = new Thickness(6, 0, 0, 0),
                Width = 408,
                IsReadOnly = true
            };
            this.mInputInfoList = new List<DataClassInputInfo>();
            this.SetLayout();
            // The first node of type Server is taken as the target. If there is none, the id stays
            // 0, which the import refuses.
            this.selectedSvrID = this.svrNode == null ? 0 : this.svrNode.CtlID;

            this.mBtnBrowse.Click += new RoutedEventHandler(mBtnBrowse_Click);
            this.mBtnCompile.Click += new RoutedEventHandler(mBtnCompile_Click);
            this.mBtnInput.Click += new RoutedEventHandler(mBtnInput_Click);
            this.mBtnReset.Click += new RoutedEventHandler(mBtnReset_Click);

            this.bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
            this.bgWorker.ProgressChanged += new ProgressChangedEventHandler(bgWorker_ProgressChanged);
            this.bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);

            this.mLoadingInfo.BtnCancel.Click += new RoutedEventHandler(BtnCancel_Click);

            this.IsInputting = false;
        }

        #endregion

        #region IDisposable 成员
        public void Dispose()
        {
           
        }
        #endregion
    }
}
