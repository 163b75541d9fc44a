/*
 * A WPF control that shows a checkable tree of the server node, its apps, each app's Flow and
 * Timer folders, and the flows inside them, loaded from backend request 1201. LoadTree swaps the
 * content for a loading animation and starts a BackgroundWorker. DoWork fills the shared CommInfo
 * request, runs the adapter and hands the flowsinfo string back. RunWorkerCompleted restores the
 * tree, reports failures and passes the string to LoadNodes, which parses each flow, replaces it
 * in the global ZalteVex containers and builds the items. IsDataLoaded turns later LoadTree calls
 * into no-ops until Refresh clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FensaNia;
using CIRComm;
using ZalteVex;
using CIRUI;
using LoadingControl.Control;
using SImageManager = CIRResources.SImageManager;
using CIRResources;

namespace Manager
{
    /// <summary>
    ///  功能：树形结构显示
    /// </summary>
    public class DevTccTree : UserControl
    {
        /// <summary>
        /// Shown as Content while the worker runs; the completion handler puts the tree back.
        /// </summary>
        LoadingAnimation ani;
        /// <summary>
        /// Read once at construction; it is both the request argument and the Tag of the tree's
        /// root item.
        /// </summary>
        ZalteVex.CData_CtlNode mSvrNode = Global.ZalteVex.GetDataObject_SvrNode();
        /// <summary>
        /// Passed negated as the third argument to each checkable item the tree creates.
        /// </summary>
        bool singleMode;

        /// <summary>
        /// 初始化时设置
        /// <para>父容器应该设置好大小</para>
        /// <para>此控件会全屏显示</para>
        /// </summary>
        public DevTccTree()
        {
            mTree = new CIRTreeView();
            mTree.ContextMenu = GetTreeContextMenu();
            ani = new LoadingAnimation() { VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
            mTree.Background = Brushes.White;

            this.Content = mTree;
            //作业数据加载异步线程
            bgWorker = new System.ComponentModel.BackgroundWorker();
            // Both handlers are attached once here; LoadTree relies on them being in place.
            bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(bgWorker_DoWork);
            bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
        }

        private CIRTreeView mTree;
        /// <summary>
        /// CIRTreeView 控件
        /// </summary>
        public CIRTreeView MTree
        {
            get { return mTree; }
            set { mTree = value; }
        }

        List<CData_Flow> mFlowList = new List<CData_Flow>();
        public List<CData_Flow> SelectedFlowList
        {
            get
            {
                // The same list instance is cleared and refilled on every read; only checked items
                // whose Tag is a CData_Flow are kept, so server and app nodes never appear.
                mFlowList.Clear();
                mTree.CheckedItemList.FindAll(c => c.Tag is CData_Flow).ForEach(c => { mFlowList.Add(c.Tag as CData_Flow); });
                return mFlowList;
            }
        }

        /// <summary>
        /// Set only after a successful reply has been built into the tree, so a failed load is
        /// retried by the next LoadTree call.
        /// </summary>
        bool IsDataLoaded;//是否已经加载数据

        /// <summary>
        /// 手动更新数据,以便于下次加载数据到树中
        /// </summary>
        public void Refresh()
        {
            // Refresh always reloads with single mode off, because it calls LoadTree(false).
            IsDataLoaded = false;
            LoadTree(false);
        }

        void item_CheckClick(object sender, EventArgs e)
        {
            // Selects the sender, then lets the tree update its checked state from it.
            CIRTreeViewItem selectedItem = sender as CIRTreeViewItem;
            if (selectedItem == null) return;
            selectedItem.IsSelected = true;
            mTree.SetCheckItem(selectedItem);
        }


        #region 数据加载

        BackgroundWorker bgWorker;
        /// <summary>
        /// Raised on the thread that started the worker, so UI elements can be touched here.
        /// </summary>
        void bgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Restored before any check so the animation is removed on every path, including
            // errors.
            this.Content = mTree;
            // The reply is read from the shared receive buffer, so a failed request is reported as
            // an error rather than as "no data"; so is a request that threw, whose Result would
            // throw again.
            if (e.Error != null || CommInfo.mRecvInfo1201.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("后台交易失败,无法加载数据...");
                return;
            }
            // Result stays null when the reply succeeded but carried no flowsinfo.
            if (e.Result == null)
            {
                CIRMessageBox.ShowAlert("没有数据");
                return;
            }
            var _flowsInfo = e.Result.ToString();
            // LoadNodes clears the existing items itself before building the new root.
            CIRTreeViewItem item = LoadNodes(_flowsInfo);
            if (item != null) { mTree.Items.Add(item); }
            else CIRMessageBox.ShowError("加载数据异常...");

            IsDataLoaded = true;
        }
        /// <summary>
        /// Runs on a worker thread and writes the shared static request buffer, so its fields are
        /// cleared and set on each run.
        /// </summary>
        void bgWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The argument is the mSvrNode that LoadTree passed to RunWorkerAsync.
            var _svrNode = e.Argument as ZalteVex.CData_CtlNode;
            CommInfo.mSendInfo1201.clear();
            CommInfo.mSendInfo1201.svrid = _svrNode.CtlID;
            // flowid and appid are both sent as 0 for this request.
            CommInfo.mSendInfo1201.flowid = 0;
            CommInfo.mSendInfo1201.appid = 0;
            CommInfo.mSendInfo1201.envflag = EDataEnvFlag.flowcfg;
            CommInfo.mSendInfo1201.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo1201.systype = Global.MCIRSysType;
            CIRAdapters.MAdapter1201.Run(false);
            if (CommInfo.mRecvInfo1201.XYM == ERetCode.success)
            {
                // Result is set only on success; otherwise it stays null and the completion
                // handler reads the error code from the shared reply.
                e.Result = CommInfo.mRecvInfo1201.flowsinfo;
            }
        }

        public void LoadTree(bool _singleMode = false)
        {
            if (IsDataLoaded) return;//数据已经加载了

            ///单一选择?
            singleMode = _singleMode;
            // When a run is already in progress no second one starts; the animation is still
            // shown, and the running job's completion brings the tree back.
            if (!bgWorker.IsBusy) bgWorker.RunWorkerAsync(mSvrNode);
            this.Content = ani;
        }

        /// <summary>
        /// Walks flowsinfo entry by entry with base_GetValue, index from 1, until it returns null.
        /// The first sub-value of each entry is flow XML. The new root is returned without being
        /// added, and the caller adds it.
        /// </summary>
        CIRTreeViewItem LoadNodes(string flowsinfo)
        {
            mTree.Items.Clear();
            CIRTreeViewItem item4 = new CIRTreeViewItem(SImageManager.ImageManager.CtlNodePicture(ECtlNode.Server).Source, mSvrNode.Name, !singleMode);
            item4.IsExpanded = true;
            item4.Tag = mSvrNode;
            // Prepends a label to whatever ToolTip the item constructor already set.
            item4.ToolTip = "服务器节点:" + item4.ToolTip;
            item4.CheckClick += node_CheckClick;

            int i = 0;
            while (true)
            {
                // Incremented first, so the first entry read is index 1.
                i++;
                var flowInfo = PubBase.base_GetValue(flowsinfo, "0B57E56505C1", i);
                if (flowInfo == null) break;
                var _flowStr = PubBase.base_GetValue(flowInfo, "0B57E56505C2", 1);
                var flowobject = Global.ZalteVex.ParFlowFile.ConvertFromXML(_flowStr);

                // A flow that fails to parse, or whose InitAppName matches no known app, is
                // skipped without a message.
                if (flowobject != null)
                {
                    var AppData = Global.ZalteVex.DataContainer_App.GetByName(flowobject.InitAppName);
                    if (AppData != null)
                    {
                        //工程是否已经存在
                        var _oldFlowData = Global.ZalteVex.GetDataObject_Flow(flowobject.InitAppName, flowobject.FlowName);
                        // An existing flow with the same app and flow name is deleted first, so
                        // the global container ends up holding the freshly loaded object.
                        if (_oldFlowData != null)
                        {
                            AppData.DataContainer_Flow.Delete(_oldFlowData);
                        }
                        AppData.DataContainer_Flow.Add(flowobject);

                        // Reuses the app node already under the root, so several flows of one app
                        // share one node.
                        CIRTreeViewItem item2 = item4.Items.Cast<CIRTreeViewItem>().ToList().Find(c => (c.Tag as CData_App).AppName == flowobject.InitAppName);
                        if (item2 == null)
                        {
                            item2 = new CIRTreeViewItem
                                (SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeApp).Source, flowobject.InitAppName, !singleMode);
                            item2.Tag = AppData;
                            item2.ToolTip = "工程节点:" + item2.ToolTip;
                            item2.IsTreeState = true;
                            item2.IsExpanded = true;
                            item4.Items.Add(item2);
                            item2.CheckClick += node_CheckClick;

                            // Order matters: index 0 is the Flow folder and index 1 the Timer
                            // folder, as the lookups below rely on.
                            item2.Items.Add(new CIRTreeViewItem
                                (SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderOpened).Source, SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderClosed).Source, ETCCType.Flow.GetDescription()));
                            item2.Items.Add(new CIRTreeViewItem
                                (SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderOpened).Source, SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderClosed).Source, ETCCType.Timer.GetDescription()));
                        }
                        CIRTreeViewItem item3 = new CIRTreeViewItem
                            (SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeFlow).Source, flowobject.FlowName, !singleMode);
                        item3.ToolTip = "容器节点:" + item3.ToolTip;
                        item3.Tag = flowobject;
                        
                        CIRTreeViewItem selectedItem = null;
                        // Timer flows go under folder 1 and every other flow type under folder 0.
                        if (flowobject.MFlowType == ETCCType.Timer)
                        {
                            selectedItem = item2.Items[1] as CIRTreeViewItem;
                        }
                        else
                        {
                            selectedItem = item2.Items[0] as CIRTreeViewItem;
                        }
                        selectedItem.Items.Add(item3);
                        item3.CheckClick += node_CheckClick;
                    }
                }
            }
            return item4;
        }
        #endregion



        /// <summary>
        /// Attached to the root, app and flow items; selects the clicked item, then lets the tree
        /// apply the check.
        /// </summary>
        void node_CheckClick(object sender, EventArgs e)
        {
            CIRTreeViewItem selectedItem = sender as CIRTreeViewItem;
            if (selectedItem == null) return;
            selectedItem.IsSelected = true;
            mTree.SetCheckItem(selectedItem);
        }

        private CIRContextMenu GetTreeContextMenu()
        {
            var contentMenu = new CIRContextMenu();

            // The menu has four items and one separator: two act on the selected subtree and two
            // on the whole tree.
            var item = new CIRMenuItem("展开选中节点", null, ECommonICON.BMResourceExpand);
            contentMenu.Items.Add(item);
            item.Click += (object sender, System.Windows.RoutedEventArgs e) =>
            {
                mTree.ExpandSelectedItemSubtree();
            };

            var item2 = new CIRMenuItem("收缩选中节点", null, ECommonICON.BMResourceCollapse);
            contentMenu.Items.Add(item2);
            item2.Click += (object sender, System.Windows.RoutedEventArgs e) =>
            {
                mTree.CollapseSelectedItemSubtree();
            };

            contentMenu.Items.Add(new CIRMenuSplider());

            var item3 = new CIRMenuItem("展开所有节点", null, ECommonICON.BMResourceExpand);
            contentMenu.Items.Add(item3);
            item3.Click += (object sender, System.Windows.RoutedEventArgs e) =>
            {
                // Selecting the root first lets the "all nodes" items reuse the selected-subtree
                // operations.
                mTree.RootNode.IsSelected = true;
                mTree.ExpandSelectedItemSubtree();
            };

            var item4 = new CIRMenuItem("收缩所有节点", null, ECommonICON.BMResourceCollapse);
            contentMenu.Items.Add(item4);
            item4.Click += (object sender, System.Windows.RoutedEventArgs e) =>
            {
                mTree.RootNode.IsSelected = true;
                mTree.CollapseSelectedItemSubtree();
            };

            return contentMenu;
        }

    }
}
