/*
 * Lets the user pick flows in a server tree, preview them in a grid and export their configuration
 * to one .exm file on a BackgroundWorker. Checking items in the tree refreshes the grid, and
 * selecting a single grid row or a tree node selects its counterpart in the other. The export
 * button asks for a path and builds a list pairing each selected flow with a status message. That
 * same list goes to the worker, which requests each distinct owning app and then each flow through
 * the shared CommInfo.mSendInfo1201/mRecvInfo1201 objects, writing every reply to the file.
 * Progress reports copy each flow's status into the grid, and completion hides the loading panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.IO;

using CIRUI;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Manager
{
    /// <summary>
    /// 提供可视化显示信息功能的UserControl
    /// </summary>
    public class OutputUserControl : UserControl, IDisposable
    {
        private DevTccTree mOutputTree;
        private PreviewGrid mPreviewGrid;
        private CIRLoadingInfo mLoadingInfo;
        private CIRButton mCIRButtonOutput;
        private CIRButton mCIRButtonReset;
        private UserControlLinkButton btnRefresh;
        private BackgroundWorker bgWorker;

        /// <summary>
        /// Holds one entry per flow being exported; the same instance is passed to the worker, so
        /// the Remsg values it writes are the ones ProgressChanged reads back here.
        /// </summary>
        private List<DataClassOutputInfo> mOutputInfoList;
        /// <summary>
        /// Full path chosen in the save dialog; the worker writes to it, and the completion handler
        /// uses it to delete the file or open its folder.
        /// </summary>
        private string filePath = string.Empty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public OutputUserControl()
        {
            mOutputTree = new DevTccTree();

            mPreviewGrid = new PreviewGrid();
            mPreviewGrid.IsShowCheckBox = false;
            // Fills the grid from the tree before LoadTree runs at the end of the constructor;
            // after that, mTree_CheckChanged keeps the grid in step with the checked nodes.
            mPreviewGrid.Refresh(mOutputTree.MTree);

            mLoadingInfo = new CIRLoadingInfo() { VerticalAlignment = VerticalAlignment.Bottom, Margin = new Thickness(0, 0, 20, 6) };

            bgWorker = new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            mCIRButtonOutput = new CIRButton() { Text = "导出", MECommonICON = CIRResources.ECommonICON.BMOutput,
                                                 Margin = new Thickness(6),VerticalAlignment=VerticalAlignment.Bottom };
            mCIRButtonReset = new CIRButton() { Text = "重置", MECommonICON = CIRResources.ECommonICON.BMReset,
                                                Margin = new Thickness(6, 6, 10, 6), VerticalAlignment = VerticalAlignment.Bottom };


            // Must run before the event wiring below, because btnRefresh is only created inside
            // SetLayout; subscribing to its Click earlier would dereference null.
            this.SetLayout();

            //事件
            this.mCIRButtonOutput.Click += new RoutedEventHandler(mCIRButtonOutput_Click);
            this.mCIRButtonReset.Click += new RoutedEventHandler(mCIRButtonReset_Click);
            this.btnRefresh.Click += new EventHandler(btnRefresh_Click);
            this.mPreviewGrid.SelectionChanged += new EventHandler(mPreviewGrid_SelectionChanged);
            this.mPreviewGrid.ItemsDeleted += new EventHandler(mPreviewGrid_ItemsDeleted);
            this.mOutputTree.MTree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(mTree_SelectedItemChanged);
            this.mOutputTree.MTree.CheckChanged += new EventHandler(mTree_CheckChanged);

            bgWorker.DoWork += bgWorker_DoWork;
            bgWorker.ProgressChanged += bgWorker_ProgressChanged;
            bgWorker.RunWorkerCompleted += bgWorker_RunWorkerCompleted;
            mLoadingInfo.BtnCancel.Click += BtnCancel_Click;

            // Hides the loading panel and clears the wait state on the tree and buttons until an
            // export starts.
            this.IsOutputting = false;

            mOutputTree.LoadTree(false);
        }

        #region 函数
        /// <summary>
        /// 销毁事件
        /// </summary>
        public void Dispose()
        {
            // Each new delegate has the same target and method as the one added in the
            // constructor, so the removal matches it.
            this.mCIRButtonOutput.Click -= new RoutedEventHandler(mCIRButtonOutput_Click);
            this.mCIRButtonReset.Click -= new RoutedEventHandler(mCIRButtonReset_Click);
            this.btnRefresh.Click -= new EventHandler(btnRefresh_Click);
            this.mPreviewGrid.SelectionChanged -= new EventHandler(mPreviewGrid_SelectionChanged);
            this.mPreviewGrid.ItemsDeleted -= new EventHandler(mPreviewGrid_ItemsDeleted);
            this.mOutputTree.MTree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(mTree_SelectedItemChanged);
            this.mOutputTree.MTree.CheckChanged -= new EventHandler(mTree_CheckChanged);
        }
        #endregion
        #region 变量
        /// <summary>
        /// Write-only switch for the busy state: it shows or collapses the progress panel and
        /// passes the flag to CIRApplication.SetWait for the tree, both buttons and the refresh
        /// link.
        /// </summary>
        private bool IsOutputting
        {
            set
            {
                mLoadingInfo.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                CIRApplication.SetWait(value, mOutputTree);
                CIRApplication.SetWait(value, mCIRButtonOutput);
                CIRApplication.SetWait(value, mCIRButtonReset);
                CIRApplication.SetWait(value, btnRefresh);
            }
        }
        #endregion
        #region 事件
        private void mPreviewGrid_ItemsDeleted(object sender, EventArgs e)
        {
            this.OnGridItemsDeleted();
        }

        private void mPreviewGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Only a single-row selection is mirrored; multi-row selections leave the tree alone.
            if (this.mPreviewGrid.SelectedSingleItem != null)
            {
                //mPreviewGrid选择数据为单行时，在Tree上对应选中对应节点
                CIRTreeViewItem item ;
                // Grid rows and tree nodes are matched by the flow object itself, which is stored
                // as the node's Tag.
                item = this.mOutputTree.MTree.FindItemFromRootByTag(this.mPreviewGrid.SelectedSingleItem.Flow);
                if (item != null)
                    item.IsSelected = true;
            }
        }
        private void mTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (mOutputTree.MTree.SelectedCIRItem != null)
            {
                // When no row holds the selected node's flow, Find returns null and the grid
                // selection is cleared.
                mPreviewGrid.dataGrid.SelectedItem = mPreviewGrid.dataGrid.Items.Cast<DataClassPreviewGrid>().ToList().Find(c => c.Flow == mOutputTree.MTree.SelectedCIRItem.Tag);
            }
        }
        private void mTree_CheckChanged(object sender, EventArgs e)
        {
            this.mPreviewGrid.Refresh(this.mOutputTree.MTree);
        }

        /// <summary>
        /// 刷新服务器信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRefresh_Click(object sender, EventArgs e)
        {
            this.mOutputTree.Refresh();
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mCIRButtonReset_Click(object sender, RoutedEventArgs e)
        {
            // Clears the preview, the chosen path and the per-flow results; the tree's checked
            // nodes are not touched.
            this.mPreviewGrid.Clear();
            filePath = string.Empty;
            if (mOutputInfoList != null) mOutputInfoList.Clear();
        }

        void mCIRButtonOutput_Click(object sender, RoutedEventArgs e)
        {
            // At least one selected flow is required; otherwise the user is told to pick a
            // container and no dialog opens.
            if (this.mOutputTree.SelectedFlowList == null || this.mOutputTree.SelectedFlowList.Count == 0)
            {
                CIRMessageBox.ShowInfo("请选择要导出的容器");
                return;
            }

            this.SaveDocument();            
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancellation is cooperative: the worker only checks CancellationPending after
            // finishing the current flow and its 300 ms pause, so the title signals the wait.
            mLoadingInfo.Title = "正在退出,请稍候...";
            bgWorker.CancelAsync();
        }
        /// <summary>
        /// A failed export is reported. When the export was cancelled, the partially written file
        /// at filePath is removed. Otherwise the user is offered the folder of the export file.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CIRMessageBox.ShowInfo("导出失败:" + e.Error.Message);
            }
            else if (!e.Cancelled)
            {
                if (CIRMessageBox.ShowConfirm("导出完成!是否打开文件位置?") == MessageBoxResult.Yes)
                {
                    // SaveFileDialog returns a full path, so the text before the last backslash is
                    // the folder, e.g. "C:\out\a.exm" gives "C:\out".
                    string filePathFolder = filePath.Substring(0, filePath.LastIndexOf('\\'));
                    if (System.IO.Directory.Exists(filePathFolder))
                    {
                        //调用Windows资源管理器访问
                        System.Diagnostics.Process.Start("explorer.exe", "\"" + filePathFolder + "\"");
                    }
                }
            }
            else 
            {
                //取消导出时删除导出的半成品
                File.Delete(filePath);
            }
            // Runs in every branch, so the panel is hidden and the controls leave the wait state
            // even after an error or a cancel.
            IsOutputting = false;
        }
        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressChanged runs on the thread that started the worker, so the grid and panel
            // can be updated here directly.
            mLoadingInfo.MProgressBar.Value = e.ProgressPercentage;
            // The final report passes a string instead of a flow; the cast yields null then and
            // only the bar moves to 100.
            CData_Flow flow = e.UserState as CData_Flow;
            if (flow != null)
            {
                mLoadingInfo.Title = string.Format("正在导出容器:{0}", flow.FlowName);
                DataClassPreviewGrid dataItem = mPreviewGrid.dataGrid.Items.Cast<DataClassPreviewGrid>().FirstOrDefault(c => c.Flow == flow);

                if (dataItem != null)
                {
                    // The status comes from the shared list entry for this flow, so it is the
                    // "success" text or the server's retmsg once the flow's request has finished.
                    DataClassOutputInfo info = this.mOutputInfoList.Find(c => c.MFlow == dataItem.Flow);
                    if (info != null)
                        dataItem.Status = info.Remsg;
                }
            }
        }
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FileInfo fileInfo = null;
            StreamWriter mStreamWriter = null;
            // This is the same list object as mOutputInfoList, handed over by RunWorkerAsync in
            // SaveDocument.
            List<DataClassOutputInfo> list = e.Argument as List<DataClassOutputInfo>;
            try
            {
                fileInfo = new FileInfo(filePath);
                // Any existing file at the path is removed so the export starts from an empty file
                // instead of appending to old content.
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                }

                // The UTF-8 writer from AppendText is used only for its stream; the outer writer
                // encodes with Encoding.Default and, when closed in finally, also closes that
                // stream.
                mStreamWriter = new StreamWriter(fileInfo.AppendText().BaseStream, System.Text.Encoding.Default);

                // Tracks apps already written so each app block is requested once, however many of
                // its flows are selected.
                List<CData_App> flList = new List<CData_App>();
                if (list != null && list.Count > 0)
                {
                    foreach (var info in list)
                    {
                        // A flow's parent's parent is its app; e.g. two flows in app A and one in
                        // app B give two app requests here, then three flow requests below.
                        CData_App pApp = info.MFlow.Parent.Parent;
                        if (flList.Find(c => c == pApp) == null)
                        {
                            flList.Add(pApp);
                            //调用容器信息获取
                            CIRComm.CommInfo.mSendInfo1201.clear();
                            CIRComm.CommInfo.mSendInfo1201.svrid = pApp.CtlNode.CtlID;
                            CIRComm.CommInfo.mSendInfo1201.appid = pApp.AppID;
                            // flowid 0 with exportType App asks for the application-level data
                            // rather than one flow.
                            CIRComm.CommInfo.mSendInfo1201.flowid = 0;
                            CIRComm.CommInfo.mSendInfo1201.envflag = EDataEnvFlag.flowcfg;
                            CIRComm.CommInfo.mSendInfo1201.uniqueid = FensaNia.CIRGlobal.UniqueID;
                            CIRComm.CommInfo.mSendInfo1201.systype = Global.MCIRSysType;
                            CIRComm.CommInfo.mSendInfo1201.exportType = EExportType.App;
                            CIRComm.CIRAdapters.MAdapter1201.Run(false);

                            // The app reply is written without checking the return code, unlike
                            // the flow replies below.
                            mStreamWriter.Write(CIRComm.CommInfo.mRecvInfo1201.appsinfo);

                        }
                    }
                    // The same literal is written after the app section and again after the flow
                    // section, separating the two blocks in the file.
                    mStreamWriter.Write("0B57E56505C0");                    
                }

                for (int i = 0; i < list.Count; i++)
                {
                    // Integer percentage of flows reached; with three flows the reports are 33, 66
                    // and 100.
                    bgWorker.ReportProgress((i + 1) * 100 / list.Count, list[i].MFlow);

                    //调用容器信息获取
                    CIRComm.CommInfo.mSendInfo1201.clear();
                    CIRComm.CommInfo.mSendInfo1201.svrid = list[i].MFlow.Parent.Parent.CtlNode.CtlID;
                    CIRComm.CommInfo.mSendInfo1201.flowid = list[i].MFlow.FlowID;
                    CIRComm.CommInfo.mSendInfo1201.appid = list[i].MFlow.Parent.Parent.AppID;
                    CIRComm.CommInfo.mSendInfo1201.envflag = EDataEnvFlag.flowcfg;
                    CIRComm.CommInfo.mSendInfo1201.uniqueid = FensaNia.CIRGlobal.UniqueID;
                    CIRComm.CommInfo.mSendInfo1201.systype = Global.MCIRSysType;
                    CIRComm.CIRAdapters.MAdapter1201.Run(false);

                    // Only successful replies reach the file; a failed flow is skipped but still
                    // gets the server's message for its grid status.
                    if (CIRComm.CommInfo.mRecvInfo1201.XYM == ERetCode.success)
                    {
                        mStreamWriter.Write(CIRComm.CommInfo.mRecvInfo1201.flowsinfo);
                        list[i].Remsg = "导出成功";
                    }
                    else
                    {
                        list[i].Remsg = CIRComm.CommInfo.mRecvInfo1201.retmsg;
                    }

                    // Reported again after Remsg is set, so the grid row picks up this flow's
                    // result.
                    bgWorker.ReportProgress((i + 1) * 100 / list.Count, list[i].MFlow);
                    System.Threading.Thread.Sleep(300);
                    if (bgWorker.CancellationPending)
                    {
                        // Setting Cancel makes RunWorkerCompleted see Cancelled and delete the
                        // partial file; the writer is closed in finally before that handler runs.
                        e.Cancel = true;
                        return;
                    }
                }
                mStreamWriter.Write("0B57E56505C0");
                bgWorker.ReportProgress(100, "导出完毕!");
            }
            catch (Exception) { throw; }
            finally
            {
                if (mStreamWriter != null)
                {
                    mStreamWriter.Close();
                    mStreamWriter.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Pairs a flow with the result text for its export; the worker sets Remsg and
        /// ProgressChanged copies it to the grid row's Status.
        /// </summary>
        private class DataClassOutputInfo
        {
            private CData_Flow mFlow = new CData_Flow();
            public CData_Flow MFlow
            {
                get { return mFlow; }
                set { mFlow = value; }
            }

            private string remsg = string.Empty;
            public string Remsg
            {
                get { return remsg; }
                set { remsg = value; }
            }
        }

        #region 界面
        private void OnGridItemsDeleted()
        {
            //对应预览刷新树
            foreach (CData_Flow f in this.mPreviewGrid.SelectedFlows)
            {
                CIRTreeViewItem item = this.mOutputTree.MTree.FindItemFromRootByTag(f);

                if (item != null)
                {
                    item.IsChecked = false;
                    item.IsSelected = true;
                    this.mOutputTree.MTree.SetCheckItem(item);
                }
            }
        }
        private void SetLayout()
        {
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F0F0F0"));

            Grid m = new Grid() { Margin = new Thickness(10) };
            Content = m;
            m.RowDefinitions.Add(new RowDefinition());
            // Bottom row is a fixed 58 pixels for the progress panel and buttons; the top row
            // takes the rest.
            m.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(58) });

            Grid middle = new Grid();
            m.Children.Add(middle);
            Grid.SetRow(middle, 0);
            // Starred widths split the space left after the 6-pixel splitter 1.4 to 4; with 540
            // pixels free the tree gets 140 and the grid 400.
            middle.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.4, GridUnitType.Star) });
            middle.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(6) });
            middle.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4, GridUnitType.Star) });

            Grid tree = new Grid();
            middle.Children.Add(tree);
            Grid.SetColumn(tree, 0);
            tree.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(24) });
            tree.RowDefinitions.Add(new RowDefinition());

            btnRefresh = new UserControlLinkButton() { VerticalAlignment = VerticalAlignment.Center };
            btnRefresh.Margin = new Thickness(10, 0, 10, 0);
            btnRefresh.Text = "刷新";
            btnRefresh.ToolTip = "刷新服务器信息";
            tree.Children.Add(btnRefresh);
            Grid.SetRow(btnRefresh, 0);

            mOutputTree.BorderBrush = System.Windows.Media.Brushes.Gray;
            mOutputTree.BorderThickness = new Thickness(1);
            tree.Children.Add(mOutputTree);
            Grid.SetRow(mOutputTree, 1);

            GridSplitter spliter = new GridSplitter() { Background = System.Windows.Media.Brushes.Transparent, VerticalAlignment = VerticalAlignment.Stretch
                , HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, ShowsPreview = true, Width = 6};
            middle.Children.Add(spliter);
            Grid.SetColumn(spliter, 1);

            middle.Children.Add(mPreviewGrid);
            Grid.SetColumn(mPreviewGrid, 2);

            Grid bottom = new Grid();
            m.Children.Add(bottom);
            // WPF clamps a row index past the last row, so index 4 places this grid in the second,
            // 58-pixel row.
            Grid.SetRow(bottom, 4);
            bottom.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            bottom.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });
            bottom.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });

            mLoadingInfo.SetValue(Grid.ColumnProperty, 0);
            bottom.Children.Add(mLoadingInfo);
            mCIRButtonOutput.SetValue(Grid.ColumnProperty, 1);
            bottom.Children.Add(mCIRButtonOutput);
            mCIRButtonReset.SetValue(Grid.ColumnProperty, 2);
            bottom.Children.Add(mCIRButtonReset);
        }
        #endregion
        #region 导出
        private void SaveDocument()
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = "taskctl导出文档";
            dlg.DefaultExt = ".exm";
            dlg.Filter = "taskctl导出文档 (.exm)|*.exm";
            // ShowDialog returns false when the user cancels, leaving filePath and the worker
            // untouched.
            if (dlg.ShowDialog() == false) return;
            filePath = dlg.FileName;
            // A new run only starts when the worker is idle; the list is rebuilt from the tree's
            // current selection each time.
            if (!bgWorker.IsBusy)
            {
                if (this.mOutputInfoList != null) this.mOutputInfoList.Clear();
                else this.mOutputInfoList = new List<DataClassOutputInfo>();

                this.mOutputTree.SelectedFlowList.ForEach(c => this.mOutputInfoList.Add(new DataClassOutputInfo { MFlow = c }));
                bgWorker.RunWorkerAsync(this.mOutputInfoList);
            }
            // Set after the worker starts so the loading panel and wait state cover the whole
            // export until RunWorkerCompleted resets them.
            IsOutputting = true;
        }

        #endregion
    }
}
