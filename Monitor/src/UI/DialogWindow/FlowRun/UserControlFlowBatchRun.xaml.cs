/*
 * Lets the user pick flows and timers from a tree of applications, adjust their run parameters,
 * and start them in one request. The control builds the tree from ViewModel.AppList and forwards
 * each flow node's check change to the view model. The view model keeps SelectedTccItems and the
 * parameter rows in List in step: one set of app-scope rows per application, plus flow-scope rows
 * for each selected flow. Submit packs each selected flow's ID and its nonblank custom values into
 * mSendInfo3161, runs MAdapter3161, and either copies the reply rows into Results or shows the
 * error message.
 */
using ZalteVex;
using FensaNia;
using CIRResources;
using CIRUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CIRResources.SImageManager;

namespace Monitor.UI.DialogWindow.FlowRun
{
    /// <summary>
    /// UserControlFlowBatchRun.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlFlowBatchRun : UserControl
    {
        /// <summary>
        /// 视图模型
        /// </summary>
        public UserControlFlowBatchRunModel ViewModel { get { return viewModel; } set { viewModel = value; } }
        /// <summary>
        /// Created together with the control, so AppList is already filled when the constructor
        /// calls loadtree.
        /// </summary>
        private UserControlFlowBatchRunModel viewModel = new UserControlFlowBatchRunModel();

        public UserControlFlowBatchRun()
        {
            InitializeComponent();
            // The DataContext is the same instance that the tree handlers update, so bindings and
            // the check logic share one selection.
            this.DataContext = ViewModel;
            loadtree();
            

        }
       private void loadtree()
        {
            // Clearing first means a second call rebuilds the tree instead of appending to it.
            mTree.Clear();

            // Tree shape: the root, then one node per application tagged with its CData_App, each
            // holding a flow folder and a timer folder. Only the leaves are tagged with
            // CData_Flow, which mTree_CheckChanged relies on.
            CIRUI.CIRTreeViewItem nodeRoot = new CIRUI.CIRTreeViewItem(null, "控制器资源", true) { IsExpanded = true };
            mTree.Items.Add(nodeRoot);
            nodeRoot.CheckClick += node_CheckClick;

            foreach (var app in ViewModel.AppList)
            {
                CIRUI.CIRTreeViewItem nodeApp = new CIRUI.CIRTreeViewItem()
                {
                    Title = app.AppName,
                    Tag = app,
                    IsExpanded = true
                };
                nodeRoot.Items.Add(nodeApp);
                nodeApp.CheckClick += node_CheckClick;
                CIRUI.CIRTreeViewItem nodeFlow = new CIRUI.CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMFolderClosed1).Source,
                    ImageManager.CommonICON(ECommonICON.BMFolderOpened1).Source, "流程") { IsExpanded = true };
                nodeApp.Items.Add(nodeFlow);
                CIRUI.CIRTreeViewItem nodeTimer = new CIRUI.CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMFolderClosed1).Source,
                    ImageManager.CommonICON(ECommonICON.BMFolderOpened1).Source, "定时器") { IsExpanded = true };
                nodeApp.Items.Add(nodeTimer);

                foreach (var flow in app.DataContainer_Flow.List)
                {
                    var nodeTCC = new CIRUI.CIRTreeViewItem() { Title = flow.FlowName, Tag = flow };
                    // Top-level flows go under the flow folder and timers under the timer folder.
                    // Sub-flows and other types still get a node and a handler, but that node is
                    // never added to the tree.
                    if (flow.MFlowType == ETCCType.Flow && flow.IsSubFlow == false)
                    {
                        nodeFlow.Items.Add(nodeTCC);
                    }
                    else if (flow.MFlowType == ETCCType.Timer)
                    {
                        nodeTimer.Items.Add(nodeTCC);
                    }
                    nodeTCC.CheckClick += node_CheckClick;
                }
            }

        }
        void node_CheckClick(object sender, EventArgs e)
        {
            // Ignores senders that are not CIRTreeViewItem; otherwise selects the node before
            // passing it to mTree.SetCheckItem.
            var node = sender as CIRUI.CIRTreeViewItem;
            if (node == null)
                return;
            node.IsSelected = true;
            mTree.SetCheckItem(node);
            
        }

        
        private void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            // Validation, confirmation, sending and result display all happen in the view model.
            ViewModel.Submit();
           
        }

        /// <summary>
        /// Only nodes tagged with a CData_Flow affect the selection; the root, application and
        /// folder nodes return early.
        /// </summary>
        private void mTree_CheckChanged(Object sender, EventArgs e)
        {
            if (!(sender is CIRUI.CIRTreeViewItem))
                return;
            CIRUI.CIRTreeViewItem treeItem = sender as CIRUI.CIRTreeViewItem;
            if (!(treeItem.Tag is ZalteVex.CData_Flow))
                return;
            CData_Flow flow = treeItem.Tag as ZalteVex.CData_Flow;
            // Matching is by reference. A flow is added only when it is checked and absent, and
            // removed only when it is unchecked and present, so repeated events never duplicate
            // rows or remove them twice.
            int findindex = ViewModel.SelectedTccItems.FindIndex(c => object.ReferenceEquals(c, flow));
            if (findindex > -1 && treeItem.IsChecked == false)
            {
                ViewModel.RemoveTcc(flow);
            }
         
            if (findindex==-1 && treeItem.IsChecked == true)
            {
                
                ViewModel.AddTcc(flow);
            }
            }

       
    }

    /// <summary>
    /// Holds the selected flows, the parameter rows built from them, and the results of the last
    /// submission.
    /// </summary>
    public class UserControlFlowBatchRunModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 选中的TCC列表
        /// </summary>
        public List<ZalteVex.CData_Flow> SelectedTccItems { get { return mSelectedTccItems; } set { mSelectedTccItems = value; } }
        /// <summary>
        /// Flows stay in the order they were added, and Submit sends them in that order.
        /// </summary>
        private List<ZalteVex.CData_Flow> mSelectedTccItems;
        /// <summary>
        /// 列表
        /// </summary>

        public ObservableCollection<CDRunPara> List { get { return mList; } set { mList = value; } }
        /// <summary>
        /// Mixes two kinds of rows, told apart by ParaScope. App-scope rows have ContainerName set
        /// to the app name. Flow-scope rows have ContainerName set to the flow name and AppName set
        /// to the app.
        /// </summary>
        private ObservableCollection<CDRunPara> mList;

        /// <summary>
        /// 执行结果
        /// </summary>
        public ObservableCollection<CIRComm.RecvInfo3161Model> Results { get; private set; }
        /// <summary>
        /// 应用列表
        /// </summary>
        public List<ZalteVex.CData_App> AppList { get; private set; }
        /// <summary>
        /// 新增TCC
        /// </summary>
        /// <param name="flow"></param>
        public void AddTcc(ZalteVex.CData_Flow flow){
            // App-scope rows are added only for the first selected flow of an application. The
            // check looks for any row whose ContainerName equals the app name, so a second flow
            // from the same app adds only its own flow-scope rows.
            mSelectedTccItems.Add(flow);
            if (List.FirstOrDefault(c => c.ContainerName == flow.AppName) == null)
            {
                // App parameters are read from flow.Parent.Parent, which must be non-null when a
                // flow is the first one selected for its app.
                foreach (var para in flow.Parent.Parent.DataContainer_AppPara.List)
                {
                    // For comm-type parameters, CustomValue starts as a run of spaces instead of
                    // empty. Submit trims it, so such a row is sent only once it holds some
                    // non-space text.
                    List.Add(new CDRunPara()
                    {
                        DefaultValue = para.ValueShowDesc,
                        CustomValue = para.Type == ZalteVex.ParaType.comm ? "                         " : "",
                        Desc = para.Desc,
                        ParaName = para.ParaName,
                        ParaType = para.TypeDesc,
                        PavaValue = para.ParaValue,
                        ParaScope = FensaNia.Extensions.GetDescription(ZalteVex.ParaScope.PROJECT),
                        ContainerName = flow.AppName
                    });
                }
            }
            foreach (var para in flow.DataContainer_FlowPara.List)
            {
                if (para.ParaName == "msystime")//不显示执行时间环境变量
                    continue;
                // Flow-scope rows record AppName as well, and RemoveTcc and Submit match them on
                // both FlowName and AppName.
                List.Add(new CDRunPara()
                {
                    DefaultValue = para.ValueShowDesc,
                    CustomValue = para.Type == ZalteVex.ParaType.comm ? "                         " : "",
                    Desc = para.Desc,
                    ParaName = para.ParaName,
                    ParaType = para.TypeDesc,
                    PavaValue = para.ParaValue,
                    ParaScope = FensaNia.Extensions.GetDescription(ZalteVex.ParaScope.PRIVATE),
                    ContainerName = flow.FlowName,
                    AppName = flow.AppName
                });
            }

        }
        /// <summary>
        /// 移除TCC
        /// </summary>
        /// <param name="flow"></param>
        public void RemoveTcc(ZalteVex.CData_Flow flow)
        {
            // A flow's app-scope rows are kept while another selected flow, or any remaining
            // flow-scope row's flow, belongs to the same app. The loop runs backwards so RemoveAt
            // never shifts rows still to be visited.
            bool hasSameApp = mSelectedTccItems.Exists(f => f != flow && f.AppName == flow.AppName);
            for (int i = List.Count - 1; i >= 0; i--)
            {
                if (List[i].ParaScope == FensaNia.Extensions.GetDescription(ZalteVex.ParaScope.PRIVATE))
                {
                    if (List[i].ContainerName == flow.FlowName && List[i].AppName == flow.AppName)
                    {
                        List.RemoveAt(i);
                    }
                    else if (List[i].AppName == flow.AppName)
                    {
                        hasSameApp = true;
                    }
                }
            }
            // Example: flows A and B of app X are selected. Removing A deletes A's rows, while B
            // keeps X's app-scope rows. Removing B afterwards deletes those rows too.
            if (!hasSameApp)
            {
                for (int i = List.Count - 1; i >= 0; i--)
                {
                    if (List[i].ParaScope == FensaNia.Extensions.GetDescription(ZalteVex.ParaScope.PROJECT) && List[i].ContainerName == flow.AppName)
                    {
                        List.RemoveAt(i);
                    }
                }
            }
            mSelectedTccItems.Remove(flow);

        }
        /// <summary>
        /// 提交
        /// </summary>
        internal void Submit()
        {
            // Stops with an alert when nothing is selected, and also when the user answers No to
            // the confirmation; nothing is sent in either case.
            if (mSelectedTccItems == null || mSelectedTccItems.Count == 0)
            {
                CIRMessageBox.ShowAlert("请至少选中一个控制器");
                return;
            }
            if (CIRMessageBox.ShowConfirm("确定启动所选控制器吗？") == MessageBoxResult.No)
                return;

            // The shared send buffer is cleared first so items from an earlier submission are not
            // sent again.
            CIRComm.CommInfo.mSendInfo3161.clear();

            if (mSelectedTccItems != null)
                foreach (var item in mSelectedTccItems)
                {
                    var sendItem = new CIRComm.SendInfo3161Model();
                    // Each request item identifies its flow by FlowID, converted to text, in
                    // tccid.
                    sendItem.tccid = item.FlowID.ToString();
                    CIRComm.CommInfo.mSendInfo3161.List.Add(sendItem);
                    // A flow gets its own flow-scope rows plus its app's app-scope rows. && binds
                    // tighter than ||, so each group is taken as written.
                    var dataList = List.Where<CDRunPara>(c => c.ContainerName == item.FlowName && c.AppName == item.AppName && c.ParaScope == FensaNia.Extensions.GetDescription(ZalteVex.ParaScope.PRIVATE)||
                         c.ContainerName == item.AppName && c.ParaScope == FensaNia.Extensions.GetDescription(ZalteVex.ParaScope.PROJECT));
                    if (dataList != null)
                        foreach (var para in dataList)
                        {
                            string paraValue = para.PavaValue;
                            // Only rows whose CustomValue is non-blank are sent, trimmed. Rows
                            // that are empty or hold only spaces add nothing for that parameter.
                            if (para.CustomValue.Trim().Length > 0)
                            {
                                paraValue = para.CustomValue.Trim();
                                sendItem.ParaList.Add(new KeyValuePair<string, string>(para.ParaName, paraValue));
                            }
                        }

                }

            // The reply is read from CIRComm.CommInfo.mRecvInfo3161 right after Run returns.
            CIRComm.CIRAdapters.MAdapter3161.Run();



            // Results is emptied on every submission, so after a failed run it stays empty instead
            // of showing the previous reply.
            Results.Clear();
            if (CIRComm.CommInfo.mRecvInfo3161.XYM == CIRComm.ERetCode.success)
            {
                CIRComm.CommInfo.mRecvInfo3161.Results.ForEach(c => Results.Add(c));
                FensaNia.CIRMessageBox.ShowInfo("执行成功！");
            }
            else
            {
                CIRMessageBox.ShowError(CIRComm.CommInfo.mRecvInfo3161.retmsg);
            }

        }


        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// SelectedTccItems, List and Results start empty here, so AddTcc, RemoveTcc and Submit can
        /// use them without null checks.
        /// </summary>
        public UserControlFlowBatchRunModel()
        {
            AppList = Global.ZalteVex.DataContainer_App.List;
            SelectedTccItems = new List<CData_Flow>();
            List = new ObservableCollection<CDRunPara>();
            Results = new ObservableCollection<CIRComm.RecvInfo3161Model>();

        }

    }
}
