/*
 * Copies an existing flow into a new flow under a chosen application, letting the user pick which
 * of the source flow's parameters and modules go along. Choosing a source flow refills two
 * observable row collections behind the parameter and module grids; row check boxes set each row's
 * mIsSelected flag and a tri-state select-all box. On OK every row is snapshotted, the new flow is
 * created and its settings and start module saved, and then parameters and the other modules are
 * added. Each server step fills a shared CommInfo request, runs its adapter and checks the
 * response code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using System.ComponentModel;

namespace Designer.UI
{
    /// <summary>
    /// UserControlCopyFlow.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlCopyFlow : UserControl
    {
        #region Flow,App当前选中的项

        /// <summary>
        /// Target flow, set only once CopyNewFlow has created it locally; every later save reads
        /// its server, application and flow ids from it, so those steps can run only after creation
        /// succeeds.
        /// </summary>
        private CData_Flow CurrToFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Source flow: the tree selection at construction (null when that selection is not a
        /// flow), then whatever fromFlow_SelectionChanged picks. OK_Click refuses to copy while it
        /// is null.
        /// </summary>
        private CData_Flow CurrFromFlow
        {

            get;
            set;
        }

        #endregion
        /// <summary>
        /// One parameter grid row; the flag starts true, so every row loaded from a source flow is
        /// selected until the user clears it.
        /// </summary>
        private class FlowParaBinding
        {
            [ReadOnly(false)]
            public bool mIsSelected { get; set; }

            public CData_Para mPara
            {
                get;
                set;
            }

            public FlowParaBinding()
            {
                mIsSelected = true;
            }
        }

        /// <summary>
        /// Module grid row, with the same selected-by-default flag as the parameter row.
        /// </summary>
        private class FlowModuleBinding
        {
            [ReadOnly(false)]
            public bool mIsSelected { get; set; }

            public CData_Modul mModule
            {
                get;
                set;
            }

            public FlowModuleBinding()
            {
                mIsSelected = true;
            }
        }
         
        /// <summary>
        /// Snapshots of every grid row taken in OK_Click, unselected rows included; each copy step
        /// filters on mIsSelected itself.
        /// </summary>
        List<FlowParaBinding> selectedParaBindingList = new List<FlowParaBinding>();
        List<FlowModuleBinding> selectedModulBindingList = new List<FlowModuleBinding>();
        /// <summary>
        /// Bound once to the grids in the constructor and cleared and refilled in place on each
        /// source change, so the grids never need rebinding.
        /// </summary>
        ObservableCollection<FlowParaBinding> mParaBinding = new ObservableCollection<FlowParaBinding>();
        ObservableCollection<FlowModuleBinding> mModuleBinding = new ObservableCollection<FlowModuleBinding>();
        #region init combox  list grid
        /// <summary>
        /// 窗口初始化，将树节点传入，以便窗口打开后定位在相应位置。
        /// </summary>
        public UserControlCopyFlow()
        {
            InitializeComponent();
            // Read before the combo boxes fill, because InitFlowComboBox marks the item for this
            // flow as selected.
            CurrFromFlow = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData as CData_Flow;
            InitAppComboBox();
            InitFlowComboBox();
            paraGrid.ItemsSource = mParaBinding;
            moduleGrid.ItemsSource = mModuleBinding;
        }

        /// <summary>
        /// Fills the target application box keyed by AppName, so Dictionary.Add throws if two
        /// applications share a name. The first application is preselected when any exist.
        /// </summary>
        private void InitAppComboBox()
        {
            var datasource = Global.ZalteVex.GetAllCData_App();
            var DataBindDicFlow = new Dictionary<String, Object>();
            foreach (var item in datasource)
            {
                DataBindDicFlow.Add(item.AppName, item);
            }

            toApp.DataBind(DataBindDicFlow);
            if (toApp.Items.Count > 0)
            {
                toApp.SelectedIndex = 0;
            }
        }


        private void InitFlowComboBox()
        {
            var datasource = Global.ZalteVex.GetAllCData_Flow();

            // Each later sort is stable and becomes the primary key, so the real order is main
            // flows before subflows, then FlowName, then AppName; e.g. (A, x, sub), (B, a, main),
            // (A, a, main) come out as (A, a, main), (B, a, main), (A, x, sub).
            var sortDatasource = datasource.OrderBy(c => c.AppName).OrderBy(t => t.FlowName).OrderByDescending(t => !t.IsSubFlow);

            sortDatasource.ToList().ForEach(f =>
                {
                    var box = new CIRComboBoxItem();
                    box.Content = f.FlowName;
                    box.Tag = f;
                    // Only the item whose flow equals CurrFromFlow starts selected; when the tree
                    // selection was not a flow, none does.
                    if (f == CurrFromFlow)
                    {
                        box.IsSelected = true;
                    }
                    fromFlow.Items.Add(box);
                });
        }
        #endregion

        #region copy flowbase operation
        /// <summary>
        /// 判断用户是否选中复制启动模块
        /// </summary>
        /// <returns></returns>
        private bool GetIsCopyStartModul()
        {
            // True when any selected row holds the start module of its own flow (the module's
            // Parent.Parent); SaveFlowInfo then copies that module and ImportModuleByFlow skips
            // it.
            foreach (var item in selectedModulBindingList)
            {
                if (item.mIsSelected == true && item.mModule == item.mModule.Parent.Parent.StartModul)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据选中的界面选项内容，先复制流程信息。
        /// </summary>
        private bool CopyNewFlow()
        {
            CIRApplication.DoEvents();
            CommInfo.mSendInfo2710.clear();
            // Request 2710 creates the flow on the server under the target application's
            // controller, with the typed name and the source flow's type.
            CommInfo.mSendInfo2710.uniqueid = CIRGlobal.UniqueID;
            CData_App mtoApp = toApp.SelectedCIRItem as CData_App;
            CommInfo.mSendInfo2710.svrid = mtoApp.CtlNode.CtlID;
            CommInfo.mSendInfo2710.svrname = mtoApp.CtlNode.Name;
            CommInfo.mSendInfo2710.appid = mtoApp.AppID;
            CommInfo.mSendInfo2710.appname = mtoApp.AppName;
            CommInfo.mSendInfo2710.flowname = newFlowName.Text;
            CommInfo.mSendInfo2710.flowtype = CurrFromFlow.MFlowType;
            CIRAdapters.MAdapter2710.Run();
            if (CommInfo.mRecvInfo2710.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("后台新增失败\r\n原因:" + CommInfo.mRecvInfo2710.retmsg);
                return false;
            }
            // The local flow is built with the name from the response rather than the typed text,
            // and then takes the flow id from the response.
            string flowname = CommInfo.mRecvInfo2710.newflowname;
            CurrToFlow = mtoApp.DataContainer_Flow.CreateForNewFlowname(flowname, Global.CurrentUser, CurrFromFlow.MFlowType);
            if (null == CurrToFlow)
            {
                CIRMessageBox.ShowError("后台新增成功，但前台新增失败");
                return false;
            }
            CurrToFlow.FlowID = CommInfo.mRecvInfo2710.newflowid;
            CurrToFlow.IsCheckOut = true;

            // The outcome now rests on SaveFlowInfo; a false result stops OK_Click before any
            // parameter or module is added.
            return SaveFlowInfo();
        }

        /// <summary>
        /// flow基本信息保存
        /// </summary>
        /// <returns></returns>
        private bool SaveFlowInfo()
        {
            CurrToFlow.IsFlowChangeEventActive = false;

            //应用下的流程是否缺省按CtlBatch打包
            CurrToFlow.CtlBatch = CurrFromFlow.CtlBatch;
            //流程变量是否反解析为变量判断
            CurrToFlow.DateType = CurrFromFlow.DateType;
            //流程功能描述
            CurrToFlow.Desc = CurrFromFlow.Desc;
            //是否为子流程
            CurrToFlow.IsSubFlow = CurrFromFlow.IsSubFlow;
            //流程所属组
            CurrToFlow.Owners = CurrFromFlow.Owners;
            //流程特权分离
            CurrToFlow.Privilege = CurrFromFlow.Privilege;
            //流程启用与否判断
            CurrToFlow.State = CurrFromFlow.State;
            //可授权组
            CurrToFlow.UserGroups = CurrFromFlow.UserGroups;
            //参考日期变量名
            CurrToFlow.WorkDateParaName = CurrFromFlow.WorkDateParaName;
            //流程并行度(最大任务数)
            CurrToFlow.MaxJob = CurrFromFlow.MaxJob;
            //流程运行日志保留天数
            CurrToFlow.LogSaveDays = CurrFromFlow.LogSaveDays;
            //流程运行方式
            CurrToFlow.RunMode = CurrFromFlow.RunMode;

            CurrToFlow.IsFlowChangeEventActive = true;

            // Request 2713 carries only part of what was copied above: DateType, State,
            // WorkDateParaName and RunMode stay in the local flow only.
            CommInfo.mSendInfo2713.clear();
            CommInfo.mSendInfo2713.uniqueid = CIRGlobal.UniqueID;
            //应用ID
            CommInfo.mSendInfo2713.appid = CurrToFlow.Parent.Parent.AppID;
            //应用名称
            CommInfo.mSendInfo2713.appname = CurrToFlow.AppName;
            //应用下的流程是否缺省按batchname打包
            CommInfo.mSendInfo2713.CtlBatch = CurrToFlow.CtlBatch;
            //流程功能描述信息
            CommInfo.mSendInfo2713.flowdesc = CurrToFlow.Desc;
            //流程id
            CommInfo.mSendInfo2713.flowid = CurrToFlow.FlowID;
            //流程名称
            CommInfo.mSendInfo2713.flowname = CurrToFlow.FlowName;
            //是否为子流程
            CommInfo.mSendInfo2713.issubflow = CurrToFlow.IsSubFlow ? 1 : 0;
            //权限字、可授权组、所有者
            CommInfo.mSendInfo2713.privilege = CurrToFlow.Privilege;
            CommInfo.mSendInfo2713.usergroups = CurrToFlow.UserGroups;
            CommInfo.mSendInfo2713.owners = CurrToFlow.Owners;
            //流程运行日志保留天数
            CommInfo.mSendInfo2713.logsavedays = CurrToFlow.LogSaveDays;
            //流程并行度
            CommInfo.mSendInfo2713.maxjob = CurrToFlow.MaxJob;
            //流程启动模块名称
            if (GetIsCopyStartModul())
            {
                // The start module is created and saved through requests 2720 and 2724, which use
                // their own CommInfo buffers, so the 2713 fields already set survive until that
                // request runs below.
                CommInfo.mSendInfo2713.startmodulname = CurrFromFlow.StartModul.ModulName;
                // 2710 只在后台新建了 MainModul，起始模块另有名称时先经 2720 新增
                CurrToFlow.StartModul = CurrFromFlow.StartModul.ModulName == "MainModul"
                    ? CurrToFlow.DataContainer_Modul.Create(CurrFromFlow.StartModul.ModulName, CurrFromFlow.StartModul.XMLString)
                    : CreateModuleInfo(CurrFromFlow.StartModul.ModulName, CurrFromFlow.StartModul.Desc, CurrFromFlow.StartModul.XMLString);
                // Only a failed creation stops the method here, before 2713 is sent;
                // SaveModuleInfo reports its own failure by message box.
                if (CurrToFlow.StartModul == null)
                {
                    return false;
                }
                CurrToFlow.StartModul.Desc = CurrFromFlow.StartModul.Desc;
                SaveModuleInfo(CurrToFlow.StartModul);
            }

            //服务控制器id
            CommInfo.mSendInfo2713.svrid = CurrToFlow.Parent.Parent.CtlNode.CtlID;
            //服务控制器名称
            CommInfo.mSendInfo2713.svrname = CurrToFlow.Parent.Parent.CtlNode.Name;
            CommInfo.mSendInfo2713.uniqueid = CIRGlobal.UniqueID;
            CIRAdapters.MAdapter2713.Run();

            if (CommInfo.mRecvInfo2713.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("后台修改失败\r\n原因:" + CommInfo.mRecvInfo2713.retmsg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 将选中的模块信息添加到当前流程
        /// </summary>
        /// <returns>返回成功添加模块数量</returns>
        private int ImportModuleByFlow()
        {
            // Counts modules both created and saved; e.g. four selected rows holding the start
            // module and one module whose save fails give 2. The start module is left out because
            // SaveFlowInfo already copied it.
            int iResult = 0;
            foreach (var item in selectedModulBindingList)
            {
                if (item.mIsSelected == true && item.mModule != item.mModule.Parent.Parent.StartModul)
                {
                    CData_Modul tempdmodul = CreateModuleInfo(item.mModule.ModulName, item.mModule.Desc, item.mModule.XMLString);

                    if (null != tempdmodul && SaveModuleInfo(tempdmodul))
                    {
                        iResult++;
                    }
                }
            }

            return iResult;
        }

        /// <summary>
        /// 新增模块信息
        /// </summary>
        /// <param name="moduleName">模块名</param>
        /// <param name="moduldesc">描述信息</param>
        /// <param name="xmlstring">xmlstring模块定义信息</param>
        /// <returns>返回新增的模块</returns>
        private CData_Modul CreateModuleInfo(string moduleName, string moduldesc, string xmlstring)
        {
            // Request 2720 registers the module name on the server under the target flow; the
            // local module is then created with the name from the response and the given XML.
            CommInfo.mSendInfo2720.clear();
            CommInfo.mSendInfo2720.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo2720.svrid = CurrToFlow.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo2720.svrname = CurrToFlow.Parent.Parent.CtlNode.Name;
            CommInfo.mSendInfo2720.appid = CurrToFlow.Parent.Parent.AppID;
            CommInfo.mSendInfo2720.appname = CurrToFlow.Parent.Parent.AppName;
            CommInfo.mSendInfo2720.flowid = CurrToFlow.FlowID;
            CommInfo.mSendInfo2720.flowname = CurrToFlow.FlowName;
            CommInfo.mSendInfo2720.modulname = moduleName;
            CIRAdapters.MAdapter2720.Run();
            if (CommInfo.mRecvInfo2720.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("后台新增失败\r\n原因:" + CommInfo.mRecvInfo2720.retmsg);
                return null;
            }
            string modulName = CommInfo.mRecvInfo2720.modulname;

            CData_Modul dModule = CurrToFlow.DataContainer_Modul.Create(modulName, xmlstring);

            if (null == dModule)
            {
                CIRMessageBox.ShowError("新增模块失败");
                return null;
            }
            // The description is set only locally; SaveModuleInfo sends the name and XML, not
            // Desc.
            dModule.Desc = moduldesc;

            return dModule;
        }

        /// <summary>
        /// 保存模块信息
        /// </summary>
        /// <param name="module">模块类</param>
        /// <returns></returns>
        private bool SaveModuleInfo(CData_Modul module)
        {
            CommInfo.mSendInfo2724.clear();
            CommInfo.mSendInfo2724.uniqueid = CIRGlobal.UniqueID;
            // A module's Parent.Parent is its flow and two more Parent steps reach the
            // application, the same level CurrToFlow.Parent.Parent reaches elsewhere.
            CommInfo.mSendInfo2724.svrid = module.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo2724.svrname = module.Parent.Parent.Parent.Parent.CtlNode.Name;
            CommInfo.mSendInfo2724.appid = module.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo2724.appname = module.Parent.Parent.Parent.Parent.AppName;
            CommInfo.mSendInfo2724.flowid = module.Parent.Parent.FlowID;
            CommInfo.mSendInfo2724.flowname = module.Parent.Parent.FlowName;
            CommInfo.mSendInfo2724.modulname = module.ModulName;
            CommInfo.mSendInfo2724.xmlinfo = module.XMLString;
            CIRAdapters.MAdapter2724.Run();
            // A failure is reported and returns false only for a failure under a server login; any
            // other result, or a local login, counts as saved.
            if (CommInfo.mRecvInfo2724.XYM == ERetCode.failed && CIRGlobal.LoginType == ELoginType.Server)
            {
                CIRMessageBox.ShowError(string.Format("模块{0}保存失败,\r\n\r\n原因:{1}", module.ModulName, CommInfo.mRecvInfo2724.retmsg));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 将选中的流程变量信息添加到新流程。
        /// </summary>
        /// <returns>返回成功添加的变量数量</returns>
        private int ImportParaByFlow()
        {
            // Each selected source parameter is appended to the target flow's container as a new
            // StructPara before the server sees anything.
            selectedParaBindingList.Where(p => p.mIsSelected).Select(p => p.mPara).ToList().ForEach(p =>
            {
                CurrToFlow.DataContainer_FlowPara.Add(new StructPara()
                {
                    ParaName = p.ParaName,
                    ParaValue = p.ParaValue,
                    ParaType = p.Type,
                    IsEncryption = p.IsEncryption,
                    Desc = p.Desc
                });
            });
            CommInfo.mSendInfo2730.clear();
            CommInfo.mSendInfo2730.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo2730.svrid = CurrToFlow.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo2730.svrname = CurrToFlow.Parent.Parent.CtlNode.Name;
            CommInfo.mSendInfo2730.appid = CurrToFlow.Parent.Parent.AppID;
            CommInfo.mSendInfo2730.appname = CurrToFlow.Parent.Parent.AppName;
            CommInfo.mSendInfo2730.flowid = CurrToFlow.FlowID;
            CommInfo.mSendInfo2730.flowname = CurrToFlow.FlowName;
            // The whole container list is sent, not only the rows just added.
            CommInfo.mSendInfo2730.paralist = CurrToFlow.DataContainer_FlowPara.List;
            CIRAdapters.MAdapter2730.Run();
            // Only the failed code clears the local list, dropping every entry in it; any other
            // result leaves the list as it is.
            if (CommInfo.mRecvInfo2730.XYM == ERetCode.failed)
            {
                CurrToFlow.DataContainer_FlowPara.List.Clear();
                CIRMessageBox.ShowError(string.Format("流程{0}变量保存失败,\r\n\r\n原因:{1}", CurrToFlow.FlowName, CommInfo.mRecvInfo2730.retmsg));
            }

            // Counts selected rows whatever the server answered; e.g. three of five rows selected
            // gives 3 even after a failed save.
            return selectedParaBindingList.Count(p => p.mIsSelected);
        }
       #endregion

        #region btn events
        private void Quit_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            #region 校验
            // All checks run before any row is snapshotted or any request is sent.
            if (string.IsNullOrEmpty(newFlowName.Text.Trim()))
            {
                CIRMessageBox.ShowInfo((System.Windows.Window)Global.MainForm, "目标流程名不能为空！");
                return;
            }

            if (CurrFromFlow == null)
            {
                CIRMessageBox.ShowInfo((System.Windows.Window)Global.MainForm, "请选择源流程！");
                return;
            }

            // This comparison is exact and untrimmed, while the empty check above trims; a typed
            // "Flow1 " against source "Flow1" passes.
            if (CurrFromFlow.FlowName==newFlowName.Text)
            {
                CIRMessageBox.ShowInfo((System.Windows.Window)Global.MainForm, "源流程不能与目标流程相同！");
                return;
            }

            if (CIRMessageBox.ShowConfirm("是否继续复制流程操作？") != System.Windows.MessageBoxResult.Yes)
                return;

            #endregion

            //选中数据
            selectedParaBindingList.Clear();
            // Both lists are cleared first so rows from an earlier OK attempt do not repeat.
            selectedModulBindingList.Clear();
            for (int i = 0; i < mParaBinding.Count; i++)
            {
                selectedParaBindingList.Add(mParaBinding[i]);
            }

            for (int i = 0; i < mModuleBinding.Count; i++)
            {
                selectedModulBindingList.Add(mModuleBinding[i]);
            }
            // On failure the error has already been shown and the window stays open; nothing else
            // is added.
            if (!CopyNewFlow()) //复制基本信息
            {
                return;//复制失败
            }

            // Parameters are added before modules, and both run against the flow CopyNewFlow just
            // created.
            ImportParaByFlow();
            ImportModuleByFlow();

            CIRMessageBox.ShowAlert("复制完成!");

            Window.GetWindow(this).Close();
        }
        #endregion

        #region select para

        /// <summary>
        /// Select-all changes the row check boxes' IsChecked, not the mIsSelected flags directly.
        /// </summary>
        private void selecteAllPara_Checked(object sender, RoutedEventArgs e)
        {
            CIRCheckBox box = sender as CIRCheckBox;
            SelectAllCheckBoxByDataGrid(paraGrid, box, true);
        }

        private void selecteAllModule_Checked(object sender, RoutedEventArgs e)
        {
            CIRCheckBox box = sender as CIRCheckBox;
            SelectAllCheckBoxByDataGrid(moduleGrid, box, true);
        }

        private void selecteAllPara_UnChecked(object sender, RoutedEventArgs e)
        {
            CIRCheckBox box = sender as CIRCheckBox;
            SelectAllCheckBoxByDataGrid(paraGrid, box, false); 
        }

        private void selecteAllModule_UnChecked(object sender, RoutedEventArgs e)
        {
            CIRCheckBox box = sender as CIRCheckBox;
            SelectAllCheckBoxByDataGrid(moduleGrid, box, false); 
        }

        #endregion


        #region fromflow change
        private void fromFlow_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both collections are emptied before new rows go in, so rows from an earlier source
            // never remain; the select-all boxes are reset to false with them.
            mParaBinding.Clear();
            mModuleBinding.Clear();

            selecteAllPara.IsChecked = false;
            selecteAllModule.IsChecked = false;
            var flow = fromFlow.SelectedCIRItem as CData_Flow;
            // From here OK_Click and SaveFlowInfo read this flow as the copy source.
            CurrFromFlow = flow;

            #region 复制模块变量和应用变量
            
            flow.DataContainer_FlowPara.List.ForEach(p =>
                {
                    // The parameter named msystime is never offered for copying; every module is
                    // listed, the start module included.
                    if (p.ParaName != "msystime")
                    {
                        mParaBinding.Add(new FlowParaBinding() { mPara = p });
                    }
                });
            flow.DataContainer_Modul.List.ForEach(m =>
                {
                    mModuleBinding.Add(new FlowModuleBinding() { mModule = m });
                });
            #endregion
        }

        #endregion

        #region radiobox select module & para
        private void module_Checked(object sender, RoutedEventArgs e)
        {
            // The row's binding object comes from the check box Tag; senders that are not a
            // CIRCheckBox are ignored. The select-all box is then recomputed as tri-state from the
            // grid.
            var box = sender as CIRCheckBox;
            if (box == null)
            {
                return;
            }
            (box.Tag as FlowModuleBinding).mIsSelected = true;
            selecteAllModule.IsChecked = CheckedSelectAll(moduleGrid);
        }

        private void module_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same path as module_Checked but clears the row's flag.
            var box = sender as CIRCheckBox;
            if (box == null)
            {
                return;
            }
            (box.Tag as FlowModuleBinding).mIsSelected = false;
            selecteAllModule.IsChecked = CheckedSelectAll(moduleGrid);
        }

        private void para_Checked(object sender, RoutedEventArgs e)
        {
            // Parameter counterpart of module_Checked, updating the parameter select-all box.
            var box = sender as CIRCheckBox;
            if (box == null)
            {
                return;
            }
            (box.Tag as FlowParaBinding).mIsSelected = true;
            selecteAllPara.IsChecked = CheckedSelectAll(paraGrid);
        }

        private void para_Unchecked(object sender, RoutedEventArgs e)
        {
            var box = sender as CIRCheckBox;
            if (box == null)
            {
                return;
            }
            (box.Tag as FlowParaBinding).mIsSelected = false;
            selecteAllPara.IsChecked = CheckedSelectAll(paraGrid);
        }
        #endregion

        #region datagrid init
        /// <summary>
        /// Walks every item, reaching the check box named checkedbox in the first column, which
        /// must be a DataGridTemplateColumn.
        /// </summary>
        private void SelectAllCheckBoxByDataGrid(DataGrid datagrid, CIRCheckBox box, Boolean isChecked)
        {
            int Count = datagrid.Items.Count;
            for (int i = 0; i < Count; i++)
            {
                var t = datagrid.Columns[0].GetCellContent(datagrid.Items[i]);
                var p = datagrid.Columns[0] as DataGridTemplateColumn;
                var r = p.GetCellContent(DataGridHelper.GetRow(datagrid, i));
                // GetRow scrolls a row that has not been generated into view, so FindName resolves
                // the template's checkedbox inside that realized cell; one still not realized is
                // skipped.
                if (r == null) continue;
                var checkedbox = p.CellTemplate.FindName("checkedbox", r) as CheckBox;
                checkedbox.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// Returns true when every row counts as checked, null when some do and false when none do;
        /// e.g. 2 of 4 gives null. Rows whose cell is not realized count toward the total but never
        /// as checked, and an empty grid gives true since 0 equals 0.
        /// </summary>
        private Boolean? CheckedSelectAll(DataGrid datagrid)
        {
            Boolean? isChecked = true;
            int count = datagrid.Items.Count;
            int checkedcount = 0;
            for (int i = 0; i < count; i++)
            {
                var t = datagrid.Columns[0].GetCellContent(datagrid.Items[i]);
                var p = datagrid.Columns[0] as DataGridTemplateColumn;
                var r = p.GetCellContent(DataGridHelper.GetRow(datagrid, i));
                if (r == null) continue;
                var checkedbox = p.CellTemplate.FindName("checkedbox", r) as CheckBox;
                // IsChecked.Value needs a two-state box here; an IsChecked of null throws
                // InvalidOperationException.
                if (checkedbox.IsChecked.Value)
                {
                    checkedcount = checkedcount + 1;
                }
            }
            if (checkedcount == count)
            {
                isChecked = true;
            }
            else if (checkedcount < count && checkedcount > 0)
            {
                isChecked = null;
            }
            else
            {
                isChecked = false;
            }

            return isChecked;
        }
        #endregion
    }
}
