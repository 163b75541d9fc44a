/*
 * Shows a ZalteVex project as a tree. The levels are the root, then apps, then for each app a
 * variable folder and two flow folders, then flows, then each flow's variable and module folders,
 * then modules. CreateTreeNodeByData builds each node with its data object as Tag and, for
 * expandable kinds, a placeholder Grid child. AddOneNode hooks item_Expanded before setting
 * IsExpanded, and item_Expanded swaps the placeholder for real children, so adding a node fills
 * its subtree. AddEventDealHandle subscribes to data events so that added or removed flows and
 * modules, renamed objects and changed jobs update the tree and the open documents. Edits to flow
 * and module fields are sent through the shared CommInfo send and receive buffers and CIRAdapters,
 * and are rolled back locally when the reply is not success.
 */
namespace Designer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using CIRComm;
    using ZalteVex;
    using FensaNia;
    using CIRResources;
    using SImageManager = CIRResources.SImageManager;
    using CIRUI;

    /// <summary>
    /// 工程资源树
    /// </summary>
    public class UserControlResourceTree : UserControl
    {
        /// <summary>
        /// Menus given through the M... setters are kept in these fields. CreateTreeNodeByData
        /// reads them when it builds a node, so a menu set later reaches existing nodes only
        /// through SetContextMenuFromRoot.
        /// </summary>
        private ContextMenu appContextMenu;
        private ContextMenu appVariableContextMenu;
        private ContextMenu flowContextMenu;
        private ContextMenu tccVariableContextMenu;
        private ContextMenu modulContextMenu;
        private ContextMenu modulrootContextMenu;
        private ContextMenu tccFlowContextMenu;
        private ContextMenu tccTimerContextMenu;
        /// <summary>
        /// Data source passed to the constructor and the Tag of the root node. Expanding the root
        /// lists the apps from its DataContainer_App. The data-change handlers look objects up
        /// through Global.ZalteVex instead.
        /// </summary>
        private ZalteVex zalteVex;
        /// <summary>
        /// Created in InitTree and used as this control's Content. Its TreeItemList drives
        /// whole-tree passes such as search, title refresh and default module selection.
        /// </summary>
        private CIRTreeView tree;

        #region 构造函数
        /// <summary>
        /// Builds no tree. Only the constructor that takes a ZalteVex calls InitTree, so the tree
        /// field stays unset here.
        /// </summary>
        public UserControlResourceTree()
        { 
        }

        /// <summary>
        /// 构造树
        /// </summary>
        /// <param name="mZalteVex">树的数据源</param>
        public UserControlResourceTree(ZalteVex mZalteVex)
        {
            // Keeps the UserControl itself out of keyboard focus, leaving focus to the tree items
            // inside it.
            this.Focusable = false;
            this.zalteVex = mZalteVex;
            // The check runs before InitTree, so a null source throws before any node or event
            // subscription is created.
            if (this.zalteVex == null)
            {
                throw new CIRException("工程列表为空!");
            }

            // Order matters. InitTree adds the root with no parent, which selects it, and
            // expanding it fills the tree. CollapseAll then collapses from the selected node, and
            // defaultSetModul finally selects the first module node.
            this.InitTree();
            this.CollapseAll();
            this.defaultSetModul();
        }
        #endregion
        #region 属性
        /// <summary>
        /// 资源树模型控件
        /// </summary>
        public CIRTreeView MTreeView
        {
            get
            {
                return tree;
            }
        }

        /// <summary>
        /// 获取工程资源树中的根节点
        /// </summary>
        public CIRTreeViewItem RootTreeViewItem
        {
            get
            {
                // InitTree adds the ZalteVex node as the first top-level item, so index 0 is the
                // root. The getter returns null only while the tree has no items.
                if (this.tree.Items.Count > 0)
                {
                    return this.tree.Items[0] as CIRTreeViewItem;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 可见树已选择模块
        /// </summary>
        public CData_Modul SelectedModul
        {
            get
            {
                // Yields the data object only when the selected node's Tag is a CData_Modul. A
                // selected app, flow, folder or variable container gives null.
                object selectedobj = this.SelectedItem;
                if(selectedobj==null)
                {
                    return null;
                }
                else if(selectedobj is CData_Modul)
                {
                    return  selectedobj as CData_Modul;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 已选择的对象
        /// </summary>
        public object SelectedItem
        {
            get
            {
                // Returns the Tag, which is the data object behind the node, not the tree item.
                // Nothing selected, or a selection that is not a TreeViewItem, gives null.
                if (this.tree.SelectedItem is TreeViewItem)
                {
                    return (this.tree.SelectedItem as TreeViewItem).Tag;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 上下文菜单工程文件夹
        /// </summary>
        public ContextMenu MContextMenuApp
        {
            set
            {
                // Each setter stores the menu for nodes built later, then lets SetContextMenu put
                // it on existing nodes and hook Opened. The pass over existing nodes assigns a
                // menu only where its runtime subtype matches the node kind, for example a
                // ContextMenuApp on CData_App nodes. A plain ContextMenu therefore reaches only
                // nodes created afterwards.
                this.appContextMenu = value;
                this.SetContextMenu(value);
            }
        }

        /// <summary>
        /// 上下文菜单工程变量文件夹
        /// </summary>
        public ContextMenu MComTextMenuAppVariable
        {
            set
            {
                this.appVariableContextMenu = value;
                this.SetContextMenu(value);
            }
        }

        /// <summary>
        /// 上下文菜单控制图变量文件夹
        /// </summary>
        public ContextMenu MComTextMenuTccVariable
        {
            set
            {
                this.tccVariableContextMenu = value;
                this.SetContextMenu(value);
            }
        }

        /// <summary>
        /// 上下文菜单控制图文件夹
        /// </summary>
        public ContextMenu MContextMenuFlow
        {
            set
            {
                this.flowContextMenu = value;
                this.SetContextMenu(value);
            }
        }

        /// <summary>
        /// 上下文菜单模块文件夹
        /// </summary>
        public ContextMenu MContextMenuModul
        {
            set
            {
                this.modulContextMenu = value;
                this.SetContextMenu(value);
            }
        }

        /// <summary>
        /// 上下文菜单普通控制图文件夹
        /// </summary>
        public ContextMenu MContextMenuTccFlow
        {
            set
            {
                this.tccFlowContextMenu = value;
                this.SetContextMenu(value);
            }
        }

        /// <summary>
        /// 上下文菜单定时控制图文件夹
        /// </summary>
        public ContextMenu MContextMenuTccTimer
        {
            set
            {
                this.tccTimerContextMenu = value;
                this.SetContextMenu(value);
            }
        }
        
        /// <summary>
        /// 模块根节点上下文菜单
        /// </summary>
        public ContextMenu MContextMenuModulRoot
        {
            get
            {
                return this.modulrootContextMenu;
            }

            set
            {
                this.modulrootContextMenu = value;
                // This setter also has a getter. Its menu is placed on module-folder nodes, which
                // carry a CDataContainer_Modul Tag, when the value is a ContextMenuModulRoot.
                this.SetContextMenu(value);
            } 
        }
        #region 显示模式改变
        /// <summary>
        /// Starts true, so from the first build nodes with a non-empty description show that
        /// description as their title.
        /// </summary>
        private bool mIsShowDescription = true;
        /// <summary>
        /// 显示模式(true为显示名称，false为显示别名)
        /// </summary>
        public bool IsShowDescription
        {
            get
            {
                return this.mIsShowDescription;
            }
            set
            {
                this.mIsShowDescription = value;
                // Reruns SetTitleAndTooltip on every node in TreeItemList. When true, a node with
                // a description shows it as title; when false, every node shows its name. The
                // tooltip is the same in both modes.
                this.tree.TreeItemList.ForEach(item => SetTitleAndTooltip(item));
            }
        }
        #endregion
        #endregion

        #region ToCurrentModule
        /// <summary>
        /// 定位树中指定的模块节点
        /// </summary>
        /// <param name="module">指定的模块</param>
        public void ToCurrentModule(CData_Modul module, CIRTreeViewItem node = null)
        {
            // Depth-first search that starts at the root's children when node is null and passes
            // each child down as node on recursion. A match is found by reference, because Tag is
            // typed object. Each level, including every recursive call, ends with ToSelectItem, so
            // ancestors of whatever is selected end up expanded. If no node matches, the selection
            // is left as it was.
            foreach (CIRTreeViewItem item in (node == null ? this.RootTreeViewItem.Items : node.Items).OfType<CIRTreeViewItem>())
            {
                if (item.Tag == module)
                {
                    item.IsSelected = true;
                    break;
                }
                else
                {
                    this.ToCurrentModule(module, item);
                }
            }

            this.ToSelectItem();
        }

        /// <summary>
        /// 定位树中指定的控制图节点
        /// </summary>
        /// <param name="flow">指定的控制图</param>
        public void ToCurrentFlow(CData_Flow flow, CIRTreeViewItem node = null)
        {
            // Same depth-first reference search as ToCurrentModule, matching a CData_Flow Tag. It
            // also calls ToSelectItem at every recursion level.
            foreach (CIRTreeViewItem item in (node == null ? this.RootTreeViewItem.Items : node.Items).OfType<CIRTreeViewItem>())
            {
                if (item.Tag == flow)
                {
                    item.IsSelected = true;
                    break;
                }
                else
                {
                    this.ToCurrentFlow(flow, item);
                }
            }

            this.ToSelectItem();
        }

        /// <summary>
        /// 刷新整个资源树
        /// </summary>
        public void Refresh()
        {
        }
        #endregion

        #region ToSelectItem
        /// <summary>
        /// 滚动节点到当前选择状态
        /// </summary>
        public void ToSelectItem()
        {
            // Makes the selected node reachable by expanding every collapsed ancestor. It climbs
            // the logical Parent chain and stops at the root item, whose parent is the tree view
            // and not a CIRTreeViewItem. For example, a selected module expands its module folder,
            // flow, flow folder, app and root.
            CIRTreeViewItem parentItem = null;
            object selecteditem = this.tree.SelectedItem;
            if (selecteditem != null && selecteditem is CIRTreeViewItem)
            {
                parentItem = (selecteditem as CIRTreeViewItem).Parent as CIRTreeViewItem;
            }
            else
            {
                return;
            }

            while (parentItem != null)
            {
                // Expanding an already built ancestor raises Expanded again, but item_Expanded
                // then finds real children instead of the placeholder and adds nothing.
                if (!parentItem.IsExpanded)
                {
                    parentItem.IsExpanded = true;
                }

                parentItem = parentItem.Parent as CIRTreeViewItem;
            }
        }
        #endregion


        #region ExpandAll
        /// <summary>
        /// 完全展开
        /// </summary>
        public void ExpandAll()
        {
            // Acts only on the selected node's subtree, expanding all of its descendants. With no
            // selection it does nothing.
            CIRTreeViewItem currItem = this.tree.SelectedItem as CIRTreeViewItem;
            
            if (currItem == null)
            {
                return;
            }

            currItem.ExpandSubtree();
        }
        #endregion
        #region CollapseAll
        /// <summary>
        /// 折叠全部
        /// </summary>
        public void CollapseAll()
        {
            // Like ExpandAll, this is limited to the selected node's subtree. With no selection
            // nothing changes.
            CIRTreeViewItem currItem = this.tree.SelectedItem as CIRTreeViewItem;
            if (currItem == null)
            {
                return;
            }
            this.CollapseItem(currItem);
        }

        /// <summary>
        /// 折叠节点
        /// </summary>
        /// <param name="currItem">树节点</param>
        private void CollapseItem(CIRTreeViewItem currItem)
        {
            // Recurses through every nested CIRTreeViewItem. Placeholder Grid children and other
            // non-item entries are skipped.
            currItem.IsExpanded = false;
            foreach (object item in currItem.Items)
            {
                if (item is CIRTreeViewItem)
                {
                    CIRTreeViewItem tempItem = item as CIRTreeViewItem;
                    tempItem.IsExpanded = false;
                    this.CollapseItem(tempItem);
                }
            }
        }
        #endregion

        #region SearchItem
        /// <summary>
        /// 搜索节点
        /// </summary>
        /// <param name="searchText">搜索字符串</param>
        public void SearchItem(string searchText)
        {
            // Matches apps, flows and modules by name or description, using a case-insensitive
            // substring test through ToUpper on both sides. Folders, variable containers and the
            // root are never matched. Results follow TreeItemList order, and each node is added at
            // most once because the description test is an else-if.
            List<CIRTreeViewItem> searchResultList = new List<CIRTreeViewItem>();
            foreach (var item in this.tree.TreeItemList)
            {
                if (item.Tag is CData_App)
                {
                    var app = item.Tag as CData_App;
                    if (app.AppName.ToUpper().Contains(searchText.ToUpper()))
                    {
                        searchResultList.Add(item);
                    }
                    else if (app.AppBZ != null && app.AppBZ.ToUpper().Contains(searchText.ToUpper()))
                    {
                        searchResultList.Add(item);
                    }
                }
                else if (item.Tag is CData_Flow)
                {
                    var flow = item.Tag as CData_Flow;
                    if (flow.FlowName.ToUpper().Contains(searchText.ToUpper()))
                    { 
                        searchResultList.Add(item);
                    }
                    else if (flow.Desc != null && flow.Desc.ToUpper().Contains(searchText.ToUpper()))
                    {
                        searchResultList.Add(item);
                    }
                }
                else if (item.Tag is CData_Modul)
                {
                    var modul = item.Tag as CData_Modul;
                    if (modul.ModulName.ToUpper().Contains(searchText.ToUpper()))
                    {
                        searchResultList.Add(item);
                    }
                    else if (modul.Desc!=null && modul.Desc.ToUpper().Contains(searchText.ToUpper()))
                    {
                        searchResultList.Add(item);
                    }
                }
            }

            // When nothing matches, the method returns without a message and the selection stays
            // where it was.
            if (searchResultList == null || searchResultList.Count == 0)
            {
                return;
            }

            // Moves to the match after the current selection. If the selection is not a match,
            // index is -1 and the first match is chosen. For example, with three matches and the
            // third selected, Count 3 equals index 2 plus 1, so the user is told the search
            // wrapped and the first match is selected.
            int index = searchResultList.FindIndex(c => c == this.tree.SelectedItem);
            if (searchResultList.Count == index + 1)
            {
                CIRMessageBox.ShowInfo("查询达到搜索起始点！");
                searchResultList[0].IsSelected = true;
            }
            else
            {
                searchResultList[index + 1].IsSelected = true;
            }
            
            this.tree.ToSelectedItem();
        }

        #endregion
        #region 改变树节点图标和节点相应的视图Tag

        /// <summary>
        /// 设置控制图检出状态为：检入
        /// </summary>
        public void SetFlowCheckIn()
        {
            // Restores the checked-in look on the selected node: the normal icon variant and a
            // normal font weight. Timer is tested before IsSubFlow, so a timer flow that is also a
            // sub-flow gets the timer icon.
            if (this.tree.SelectedCIRItem.Tag is CData_Flow)
            {
                CData_Flow flow = this.tree.SelectedCIRItem.Tag as CData_Flow;
                ECommonICON icontype = ECommonICON.BMResourceNodeFlow;
                if (flow.MFlowType == ETCCType.Timer)
                {
                    icontype = ECommonICON.BMResourceNodeTimer;
                }
                else if (flow.IsSubFlow)
                {
                    icontype = ECommonICON.BMResourceNodeSubFlow;
                }
                this.tree.SelectedCIRItem.ICONSource = SImageManager.ImageManager.CommonICON(icontype).Source;
                this.tree.SelectedCIRItem.MTextBlock.FontWeight = FontWeights.Normal;
            }
        }

        /// <summary>
        /// 设置控制图检出状态为：检入
        /// </summary>
        /// <param name="flow">控制图</param>
        public void SetFlowCheckIn(CData_Flow flow)
        {
            // Finds the flow's node by Tag from the root and applies the same icon and weight
            // rules as the parameterless overload. It returns quietly when the flow has no node.
            CIRTreeViewItem item = this.tree.FindItemFromRootByTag(flow);

            if (item == null)
            {
                return;
            }


            ECommonICON icontype = ECommonICON.BMResourceNodeFlow;
            if (flow.MFlowType == ETCCType.Timer)
            {
                icontype = ECommonICON.BMResourceNodeTimer;
            }
            else if (flow.IsSubFlow)
            {
                icontype = ECommonICON.BMResourceNodeSubFlow;
            }
            item.ICONSource = SImageManager.ImageManager.CommonICON(icontype).Source;
            item.MTextBlock.FontWeight = FontWeights.Normal;
        }

        /// <summary>
        /// 设置控制图检出状态
        /// </summary>
        public void SetFlowCheckOut()
        {
            // Marks the selected flow as checked out with the checkout icon variant and a bold
            // title. The icon choice follows the same priority as check-in: timer first, then
            // sub-flow, then normal.
            if (this.tree.SelectedCIRItem.Tag is CData_Flow)
            {
                CData_Flow flow = this.tree.SelectedCIRItem.Tag as CData_Flow;
                ECommonICON icontype = ECommonICON.BMResourceNodeFlowCheckOut;
                if (flow.MFlowType == ETCCType.Timer)
                {
                    icontype = ECommonICON.BMResourceNodeTimerCheckOut;
                }
                else if (flow.IsSubFlow)
                {
                    icontype = ECommonICON.BMResourceNodeSubFlowCheckOut;
                }
                this.tree.SelectedCIRItem.ICONSource = SImageManager.ImageManager.CommonICON(icontype).Source;
                this.tree.SelectedCIRItem.MTextBlock.FontWeight = FontWeights.Bold;
            }
        }
        #endregion
        #region DataChange
        /// <summary>
        ///  控制容器删除 - 事件处理函数
        /// </summary>
        /// <param name="data"></param>
        private void DelEventDealHandle(object data)
        { 
        }
        
        /// <summary>
        ///  控制容器增加 - 事件处理函数
        /// </summary>
        /// <param name="data"></param>
        private void AddEventDealHandle(object data)
        {
            // Called once for every node created by AddOneNode or InsertOneNode, this is where the
            // tree subscribes to data events. Modules get job-container and rename events, module
            // containers get count changes, apps get flow count changes when they have a flow
            // container, and flows get field changes. Folders built from CData_TCC, variable
            // containers and the root subscribe to nothing.
            if (data is CData_Modul)
            {
                CData_Modul mydata = data as CData_Modul;
                // Job selection, relation and property events from this module's job container all
                // feed the property panel and the designer's XML view.
                mydata.DataContainer_Job.SelectChanged += this.DataContainer_Job_SelectedChange;// 控制作业选择改变
                mydata.DataContainer_Job.RelationChanged += this.DataContainer_Job_RelationChanged;// 控制作业关系改变 - 主要实现：改变CALL作业名称后，关系中被替换的关系行的文本显示也应改变
                mydata.DataContainer_Job.JobChanged += this.DataContainer_Job_JobChanged;// 控制作业属性改变
                mydata.ModulChanged += this.mydata_ModulChanged;// 模块对象改变(修改模块名)
            }
            else if (data is CDataContainer_Modul)
            {
                (data as CDataContainer_Modul).ModulCountChanged += this.mydata_ModulCountChanged; // 控制模块数量增加和减少
            }
            else if (data is CData_App)
            {
                CData_App appdata = data as CData_App;
                if (appdata.DataContainer_Flow != null)
                {
                    appdata.DataContainer_Flow.FlowCountChanged += this.DataContainer_Flow_FlowCountChanged; // 控制容器数量增加和减少
                }
            }
            else if (data is CData_Flow)
            {
                CData_Flow flowdata = data as CData_Flow;
                if (flowdata != null)
                {
                    flowdata.FlowChanged += this.mydata_FlowChanged; // 控制图名称改变
                }
            }
        }
        #region 数据对象改变或数量增减等修改UI函数
        /// <summary>
        /// 数据对象(控制图列表) - 工程中增减控制图
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void DataContainer_Flow_FlowCountChanged(object sender, EventArgs e)
        {
            // Handles flows added to or removed from an app. Adding looks up the app by the flow's
            // AppName through Global.ZalteVex, finds its node by Tag and adds the flow under the
            // matching folder. Removing does not look up the removed flow; it deletes the
            // currently selected node if that node carries a flow.
            if (sender is CDataContainer_Flow)
            {
                CIRTreeViewItem selectitem = this.tree.SelectedItem as CIRTreeViewItem;
                EventFlowCountChangedArgs eventargs = e as EventFlowCountChangedArgs;
                if (eventargs.FlowChangeType == EFlowChangeType.Add)
                {
                    // 修改树的UI
                    CData_App appdata = Global.ZalteVex.GetDataObject_App(eventargs.ChangeFlow.AppName);
                    CIRTreeViewItem item = this.tree.FindItemFromRootByTag(appdata);

                    if (item == null)
                    {
                        CIRMessageBox.ShowError("资源树未能找到工程对象:" + eventargs.ChangeFlow.AppName);
                        return;
                    }

                    CIRTreeViewItem temp = null;
                    if (eventargs.ChangeFlow.MFlowType == ETCCType.Timer)
                    {
                        // item_Expanded adds an app's children in the order variable folder,
                        // normal flow folder, timer flow folder, so index 2 holds timer flows and
                        // index 1 holds all other flows.
                        temp = AddOneNode(item.Items[2] as CIRTreeViewItem, eventargs.ChangeFlow);
                    }
                    else
                    {
                        temp = AddOneNode(item.Items[1] as CIRTreeViewItem, eventargs.ChangeFlow);
                    }


                    if (temp != null)
                    {
                        // Selection must come first, because SetFlowCheckOut works on the selected
                        // node. A new flow therefore appears bold with its checkout icon.
                        temp.IsSelected = true;
                        SetFlowCheckOut();
                        temp.IsExpanded = true;
                    }
                }
                else
                {
                    // This relies on the deleted flow being the selected node. If a non-flow node
                    // is selected, an error is shown and the tree is left unchanged.
                    if (selectitem.Tag is CData_Flow)
                    {
                        (selectitem.Parent as CIRTreeViewItem).Items.Remove(selectitem);
                    }
                    else
                    {
                        CIRMessageBox.ShowError("系统获取资源树当前选择项异常");
                    }

                }

            }
        }

        /// <summary>
        ///  数据对象(模块列表) - 模块添加或减少
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void mydata_ModulCountChanged(object sender, EventArgs e)
        {

            // Handles modules added to or removed from a flow. Adding finds the flow by app and
            // flow name, adds the module under that flow's module-folder node, selects it, expands
            // its ancestors and opens it in the XML editor. Removing deletes the selected node
            // only when its Tag is the removed module; otherwise the tree stays as it is.
            CIRTreeViewItem selectitem = this.tree.SelectedItem as CIRTreeViewItem;
            if (e is EventModulCountChangedArgs)
            {
                EventModulCountChangedArgs eventargs = e as EventModulCountChangedArgs;
                if (eventargs.ModulChangeType == EModulChangeType.Add)
                {
                    CData_Flow flowdata = Global.ZalteVex.GetDataObject_Flow(eventargs.ChangeModul.AppName, eventargs.ChangeModul.FlowName);
                    CIRTreeViewItem item = this.tree.FindItemFromRootByTag(flowdata.DataContainer_Modul);

                    if (item == null)
                    {
                        CIRMessageBox.ShowError("资源树未能找到相应容器模块文件夹对象:" + eventargs.ChangeModul.FlowName);
                        return;
                    }
                    (this.AddOneNode(item, eventargs.ChangeModul) as CIRTreeViewItem).IsSelected = true;
                    this.ToSelectItem();
                    Global.MainForm.MAvalonDockCtl.ShowModulDesignerXMLEditor(eventargs.ChangeModul);
                }
                else
                {
                    if (selectitem != null && selectitem.Tag == eventargs.ChangeModul)
                    {
                        (selectitem.Parent as CIRTreeViewItem).Items.Remove(selectitem);
                    }
                }
            }
        }

        /// <summary>
        /// 修改模块或控制图时，CIRDesignerForm界面元素修改
        /// </summary>
        private void ModiDocunentTootipAndTitle1()
        {
            // 修改界面
            foreach (var c in Global.MainForm.DocumentHost.Items)
            {
                if (c is DocumentContentModulDesigner)
                {
                    (c as DocumentContentModulDesigner).SetTitleAndTooltip();
                }
                else if (c is DocumentContentEditVariable)
                {
                    (c as DocumentContentEditVariable).SetTitleAndTooltip();
                }
            }
        }

        /// <summary>
        /// 修改模块或控制图时，CIRDesignerForm界面元素修改
        /// </summary>
        private void ModiUIForModulChange(CData_Modul modulobject)
        {
            // Refreshes the tree title only when the selected node is this module, then the
            // property panel. Every open module designer refreshes its title and navigation menu,
            // and every variable editor refreshes its title.
            if (this.tree.SelectedItem is CIRTreeViewItem)
            {
                CIRTreeViewItem selectitem = this.tree.SelectedItem as CIRTreeViewItem;
                if (selectitem.Tag == modulobject)
                {
                    SetTitleAndTooltip(selectitem);
                }
            }
            Global.MainForm.MAvalonDockCtl.MDockableContentProperty.Refresh();    
            // 修改界面
            foreach (var c in Global.MainForm.DocumentHost.Items)
            {
                if (c is DocumentContentModulDesigner)
                {
                    (c as DocumentContentModulDesigner).SetTitleAndTooltip();
                    (c as DocumentContentModulDesigner).ModulDesigner.RefreshMenuNavigation();
                }
                else if (c is DocumentContentEditVariable)
                {
                    (c as DocumentContentEditVariable).SetTitleAndTooltip();
                }
            }
        }

        /// <summary>
        /// 修改模块或控制图时，CIRDesignerForm界面元素修改
        /// </summary>
        private void ModiUIForFlowhange(CData_Flow flowobject)
        {
            // Like ModiUIForModulChange, but for a selected node that is this flow it also resets
            // the icon to the checkout variant. The same timer-then-sub-flow priority decides the
            // icon.
            if (this.tree.SelectedItem is CIRTreeViewItem)
            {
                CIRTreeViewItem selectitem = this.tree.SelectedItem as CIRTreeViewItem;
                if (selectitem.Tag == flowobject)
                {
                    SetTitleAndTooltip(selectitem);
                    // 修改资源树节点图标
                    ECommonICON icontype = ECommonICON.BMResourceNodeFlowCheckOut;
                    if (flowobject.MFlowType == ETCCType.Timer)
                    {
                        icontype = ECommonICON.BMResourceNodeTimerCheckOut;
                    }
                    else if (flowobject.IsSubFlow)
                    {
                        icontype = ECommonICON.BMResourceNodeSubFlowCheckOut;
                    }
                    selectitem.ICONSource = SImageManager.ImageManager.CommonICON(icontype).Source;
                }
            }
            Global.MainForm.MAvalonDockCtl.MDockableContentProperty.Refresh();      
            // 修改界面
            foreach (var c in Global.MainForm.DocumentHost.Items)
            {
                if (c is DocumentContentModulDesigner)
                {
                    (c as DocumentContentModulDesigner).SetTitleAndTooltip();
                }
                else if (c is DocumentContentEditVariable)
                {
                    (c as DocumentContentEditVariable).SetTitleAndTooltip();
                }
            }
        }

        /// <summary>
        /// 数据对象(修改单个模块对象) - 模块名字改变 - 更新资源树视图  
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void mydata_ModulChanged(object sender, EventArgs e)
        {
            // Reacts to a module field change. A change to XMLString only recompiles the module's
            // code, with no request and no rollback. A name change sends the 2722 request and a
            // description change sends the 2723 request, each followed by a rollback on failure.
            // Any other field sends nothing and matches no rollback branch. Every path ends in the
            // UI refresh.
            if (sender is CData_Modul && e is EventModulFieldValueChangeArgs)
            {
                EventModulFieldValueChangeArgs args = e as EventModulFieldValueChangeArgs;
                CData_Modul modulobject = sender as CData_Modul;
                if (args.ModulFieldID == EModulFieldID.XMLString)
                { 
                    // 重新编译模块，生成模块代码
                    Global.ZalteVex.CIRCompile.CompileModul_Code(modulobject);
                }
                else
                {
                    bool resultOk = false;
                    string oldvalue = "";
                    string newvalue = "";
                    if (args.ModulFieldID == EModulFieldID.ModulName)
                    {
                        oldvalue = args.OldValue as string;
                        newvalue = args.NewValue as string;
                        // The CommInfo buffers are shared objects, so clear() runs first to keep
                        // values from an earlier request out of this one.
                        CommInfo.mSendInfo2722.clear();
                        CommInfo.mSendInfo2722.uniqueid = CIRGlobal.UniqueID;
                        // Parent links run module, module container, flow, flow container, app.
                        // Two steps up give FlowID and FlowName, and four steps give the app's
                        // IDs, name and control node.
                        CommInfo.mSendInfo2722.svrid = modulobject.Parent.Parent.Parent.Parent.CtlNode.CtlID;
                        CommInfo.mSendInfo2722.svrname = modulobject.Parent.Parent.Parent.Parent.CtlNode.Name;
                        CommInfo.mSendInfo2722.appid = modulobject.Parent.Parent.Parent.Parent.AppID;
                        CommInfo.mSendInfo2722.appname = modulobject.Parent.Parent.Parent.Parent.AppName;
                        CommInfo.mSendInfo2722.flowid = modulobject.Parent.Parent.FlowID;
                        CommInfo.mSendInfo2722.flowname = modulobject.Parent.Parent.FlowName;
                        CommInfo.mSendInfo2722.newmodulname = newvalue;
                        CommInfo.mSendInfo2722.oldmodulname = oldvalue;
                        CIRAdapters.MAdapter2722.Run();

                        // Run is followed straight away by reading mRecvInfo2722, so the reply is
                        // expected to be in place when Run returns. A failed rename shows no
                        // message, unlike a failed description change; the name is only rolled
                        // back.
                        resultOk = CommInfo.mRecvInfo2722.XYM == CIRComm.ERetCode.success ? true : false;
                    }
                    if (args.ModulFieldID == EModulFieldID.Desc)
                    {
                        oldvalue = args.OldValue as string;
                        newvalue = args.NewValue as string;
                        CommInfo.mSendInfo2723.clear();
                        CommInfo.mSendInfo2723.uniqueid = CIRGlobal.UniqueID;
                        CommInfo.mSendInfo2723.svrid = modulobject.Parent.Parent.Parent.Parent.CtlNode.CtlID;
                        CommInfo.mSendInfo2723.svrname = modulobject.Parent.Parent.Parent.Parent.CtlNode.Name;
                        CommInfo.mSendInfo2723.appid = modulobject.Parent.Parent.Parent.Parent.AppID;
                        CommInfo.mSendInfo2723.appname = modulobject.Parent.Parent.Parent.Parent.AppName;
                        CommInfo.mSendInfo2723.flowid = modulobject.Parent.Parent.FlowID;
                        CommInfo.mSendInfo2723.flowname = modulobject.Parent.Parent.FlowName;
                        CommInfo.mSendInfo2723.modulname = modulobject.ModulName;
                        CommInfo.mSendInfo2723.moduldesc = newvalue;
                        CIRAdapters.MAdapter2723.Run();

                        // A failed description change shows the server's retmsg, and the
                        // description is then restored below.
                        resultOk = CommInfo.mRecvInfo2723.XYM == CIRComm.ERetCode.success ? true : false;
                        if (resultOk == false)
                        { 
                             CIRMessageBox.ShowError("修改失败\r\n原因:"+CommInfo.mRecvInfo2723.retmsg);
                        }
                    }


                    // Change events are turned off while the old value is put back, so the restore
                    // does not come back through this handler as a new edit. They are turned on
                    // again right after.
                    if(resultOk==false)  // 修改服务器没有成功，回滚本地数据
                    { 
                         if (args.ModulFieldID == EModulFieldID.ModulName)
                         {
                             modulobject.IsModulChangeEventActive = false;
                             modulobject.ModulName = oldvalue;
                             modulobject.IsModulChangeEventActive = true;
                         }
                         else if (args.ModulFieldID == EModulFieldID.Desc)
                         {
                             modulobject.IsModulChangeEventActive = false;
                             modulobject.Desc = oldvalue;
                             modulobject.IsModulChangeEventActive = true;
                         }
                    }
                }

                // Runs in every case, including after a rollback, so titles and editors show the
                // value that actually stands.
                this.ModiUIForModulChange(modulobject);
            }
        }

        /// <summary>
        /// 数据对象(修改单个控制图对象) - 控制图名字改变 - 更新资源树视图  
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void mydata_FlowChanged(object sender, EventArgs e)
        {
            // Dispatches on the changed flow field. A name change sends the 2712 request with the
            // old and new names. A privilege, user-group or owner change each sends the 2714
            // request carrying only that one field. Any other field sends the 2713 request with
            // the flow's whole current state. The flow that raised the event is held in
            // modulobject.
            if (sender is CData_Flow && e is EventFlowFieldValueChangeArgs)
            {
                EventFlowFieldValueChangeArgs args = e as EventFlowFieldValueChangeArgs;
                CData_Flow modulobject = sender as CData_Flow;

                bool resultOk = false;
                string oldvalue = args.OldValue as string;
                string newvalue = args.NewValue as string;
         
                if (args.FlowFieldID == EFlowFieldID.FlowName)
                {
                    CommInfo.mSendInfo2712.clear();
                    CommInfo.mSendInfo2712.uniqueid = FensaNia.CIRGlobal.UniqueID;
                    // For a flow, Parent.Parent is the app: flow, then flow container, then app.
                    // This matches the four steps used for modules.
                    CommInfo.mSendInfo2712.svrid = modulobject.Parent.Parent.CtlNode.CtlID;
                    CommInfo.mSendInfo2712.svrname = modulobject.Parent.Parent.CtlNode.Name;
                    CommInfo.mSendInfo2712.flowid = modulobject.FlowID;
                    CommInfo.mSendInfo2712.appid = modulobject.Parent.Parent.AppID;
                    CommInfo.mSendInfo2712.appname = modulobject.Parent.Parent.AppName;
                    CommInfo.mSendInfo2712.newflowname = newvalue;
                    CommInfo.mSendInfo2712.oldflowname = oldvalue;
                    CIRAdapters.MAdapter2712.Run();

                    resultOk = CommInfo.mRecvInfo2712.XYM == CIRComm.ERetCode.success ? true:false;
                    if (resultOk == false)
                    { 
                        CIRMessageBox.ShowError("修改失败\r\n原因:" + CommInfo.mRecvInfo2712.retmsg);
                    }
                }
                else if (args.FlowFieldID == EFlowFieldID.Privilege)
                {
                    CommInfo.mSendInfo2714.clear();
                    CommInfo.mSendInfo2714.uniqueid = FensaNia.CIRGlobal.UniqueID;
                    CommInfo.mSendInfo2714.svrid = modulobject.Parent.Parent.CtlNode.CtlID;
                    CommInfo.mSendInfo2714.flowid = modulobject.FlowID;
                    CommInfo.mSendInfo2714.appid = modulobject.Parent.Parent.AppID;

                    // Only the privilege field is filled. The user-group and owner fields keep
                    // whatever clear() left in the shared 2714 buffer.
                    CommInfo.mSendInfo2714.privilege = newvalue;
                    CIRAdapters.MAdapter2714.Run();

                    resultOk = CommInfo.mRecvInfo2714.XYM == CIRComm.ERetCode.success ? true : false;
                    if (resultOk == false)
                    { 
                          CIRMessageBox.ShowError("修改失败\r\n原因:" + CommInfo.mRecvInfo2714.retmsg);
                    }
                }
                else if (args.FlowFieldID == EFlowFieldID.UserGroups)
                {
                    CommInfo.mSendInfo2714.clear();
                    CommInfo.mSendInfo2714.uniqueid = FensaNia.CIRGlobal.UniqueID;
                    CommInfo.mSendInfo2714.svrid = modulobject.Parent.Parent.CtlNode.CtlID;
                    CommInfo.mSendInfo2714.flowid = modulobject.FlowID;
                    CommInfo.mSendInfo2714.appid = modulobject.Parent.Parent.AppID;

                    CommInfo.mSendInfo2714.usergroups = newvalue;
                    CIRAdapters.MAdapter2714.Run();
                    resultOk = CommInfo.mRecvInfo2714.XYM == CIRComm.ERetCode.success ? true : false;
                    if (resultOk == false)
                    { 
                         CIRMessageBox.ShowError("修改失败\r\n原因:" + CommInfo.mRecvInfo2714.retmsg);
                    }
                }
                else if (args.FlowFieldID == EFlowFieldID.Owners)
                {
                    CommInfo.mSendInfo2714.clear();
                    CommInfo.mSendInfo2714.uniqueid = FensaNia.CIRGlobal.UniqueID;
                    CommInfo.mSendInfo2714.svrid = modulobject.Parent.Parent.CtlNode.CtlID;
                    CommInfo.mSendInfo2714.flowid = modulobject.FlowID;
                    CommInfo.mSendInfo2714.appid = modulobject.Parent.Parent.AppID;

                    CommInfo.mSendInfo2714.owners = newvalue;
                    CIRAdapters.MAdapter2714.Run();
                    resultOk = CommInfo.mRecvInfo2714.XYM == CIRComm.ERetCode.success ? true : false;
                    if (resultOk == false)
                    { 
                        CIRMessageBox.ShowError("修改失败\r\n原因:" + CommInfo.mRecvInfo2714.retmsg);
                    }
                }
                else
                {
                    // The 2713 request reads its values from the flow object, which already holds
                    // the edit. For example, a changed Desc travels as modulobject.Desc, not as
                    // args.NewValue.
                    CommInfo.mSendInfo2713.clear();
                    CommInfo.mSendInfo2713.uniqueid = FensaNia.CIRGlobal.UniqueID;
                    CommInfo.mSendInfo2713.svrid = modulobject.Parent.Parent.CtlNode.CtlID;
                    CommInfo.mSendInfo2713.svrname = modulobject.Parent.Parent.CtlNode.Name;
                    CommInfo.mSendInfo2713.appid = modulobject.Parent.Parent.AppID;
                    CommInfo.mSendInfo2713.appname = modulobject.Parent.Parent.AppName;
                    CommInfo.mSendInfo2713.flowid = modulobject.FlowID;
                    CommInfo.mSendInfo2713.flowname = modulobject.FlowName;
                    CommInfo.mSendInfo2713.flowdesc = modulobject.Desc;
                    CommInfo.mSendInfo2713.maxjob = modulobject.MaxJob;
                    CommInfo.mSendInfo2713.logsavedays = modulobject.LogSaveDays;

                    // Without a start module, startmodulname keeps its value after clear().
                    if (modulobject.StartModul != null)
                    {
                        CommInfo.mSendInfo2713.startmodulname = modulobject.StartModul.ModulName;
                    }

                    CommInfo.mSendInfo2713.CtlBatch = modulobject.CtlBatch;
                    CommInfo.mSendInfo2713.usergroups = modulobject.UserGroups;
                    CommInfo.mSendInfo2713.privilege = modulobject.Privilege;
                    CommInfo.mSendInfo2713.owners = modulobject.Owners;

                    // The request carries the sub-flow flag as 1 or 0.
                    if (modulobject.IsSubFlow == true)
                    {
                        CommInfo.mSendInfo2713.issubflow = 1;
                    }
                    else
                    { 
                        CommInfo.mSendInfo2713.issubflow = 0;
                    }
                    CIRAdapters.MAdapter2713.Run();

                    resultOk = CommInfo.mRecvInfo2713.XYM == CIRComm.ERetCode.success ? true : false;
                }
                if (resultOk == false)  // 修改服务器没有成功，回滚本地数据
                {
                    // Rollback covers FlowName, Desc, DateType, StartModul, Privilege, Owners and
                    // UserGroups. Other fields sent through 2713, such as MaxJob, keep their
                    // edited local value. Events stay off during the restore.
                    modulobject.IsFlowChangeEventActive = false;

                    if (args.FlowFieldID == EFlowFieldID.FlowName)
                    {
                        modulobject.FlowName = args.OldValue as string;
                    }
                    else if (args.FlowFieldID == EFlowFieldID.Desc)
                    {
                        modulobject.Desc = args.OldValue as string;
                    }
                    else if (args.FlowFieldID == EFlowFieldID.DateType)
                    {
                        // DateType is stored as an index, but the event carries the old entry's
                        // text, so the index is found by searching DateParaList. For example, if
                        // the old text equals entry 1, DateType becomes 1. With duplicate entries
                        // the last match wins; with no match DateType is unchanged.
                        string oldStrDataType = args.OldValue as string;
                        for (int i = 0; i < modulobject.DateParaList.Count; i++)
                        {
                            if (modulobject.DateParaList[i] == oldStrDataType)
                            {
                                modulobject.DateType = i;
                            }
                        }
                    }
                    else if (args.FlowFieldID == EFlowFieldID.StartModul)
                    {
                        // Here the old value is the previous start module object itself, not a
                        // name.
                        modulobject.StartModul = args.OldValue as CData_Modul;
                    }
                    else if (args.FlowFieldID == EFlowFieldID.Privilege)
                    {
                        modulobject.Privilege = args.OldValue as string;
                    }
                    else if (args.FlowFieldID == EFlowFieldID.Owners)
                    {
                        modulobject.Owners = args.OldValue as string;
                    }
                    else if (args.FlowFieldID == EFlowFieldID.UserGroups)
                    {
                        modulobject.UserGroups = args.OldValue as string;
                    }
                    modulobject.IsFlowChangeEventActive = true;
                }

                // Runs after any rollback, so the tree title, icon and open documents reflect the
                // flow's final state.
                this.ModiUIForFlowhange(modulobject);
            }
        }

        /// <summary>
        /// 数据对象(作业对象) - 作业关系改变
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void DataContainer_Job_RelationChanged(object sender, EventArgs e)
        {
            // container.Parent is the module that owns the jobs. After the module's code is
            // regenerated, its XMLString is copied into the XML editor, but only when the active
            // document is a module designer showing that same module.
            if (sender is CDataContainer_Job)
            {
                //  重新生成控制模块源码
                CDataContainer_Job container = sender as CDataContainer_Job;
                Commands.CMDCompileModulTreeToCode.Run(container.Parent);
                DocumentContentModulDesigner items = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                if (items != null)
                {
                    if (items.MDataModul == container.Parent)
                    {
                        items.ModulDesigner.XMLEditor.MEditor.Text = container.Parent.XMLString;
                    }
                }
            }
        }

        /// <summary>
        /// 数据对象(作业对象) - 作业属性改变
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void DataContainer_Job_JobChanged(object sender, EventArgs e)
        {
            // job.Parent.Parent is the module, through the job container. After the code is
            // regenerated and copied into a matching active designer, the job property panel
            // reloads only when it is showing this job.
            if (sender is CData_Job)
            {
                //  重新生成控制模块源码
                CData_Job job = sender as CData_Job;
                Commands.CMDCompileModulTreeToCode.Run(job.Parent.Parent);
                DocumentContentModulDesigner items = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                if (items != null)
                {
                    if (items.MDataModul == job.Parent.Parent)
                    {
                        items.ModulDesigner.XMLEditor.MEditor.Text = job.Parent.Parent.XMLString;
                    }
                }

                // 通知【属性界面】做相应改变
                UserControl property = Global.MainForm.MAvalonDockCtl.MDockableContentProperty.CurrPropertyFormt;
                if (property is UserControlJobNodeProperty)
                {
                    UserControlJobNodeProperty propertyitem = property as UserControlJobNodeProperty;
                    // 先把属性窗口的属性重新加载一遍
                    if (Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject == job)
                    {
                        propertyitem.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// 数据对象(作业对象) - 作业被选中
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void DataContainer_Job_SelectedChange(object sender, EventArgs e)
        {
            // Mirrors the job container's current selection into the property panel.
            if (sender is CDataContainer_Job)
            {
                CDataContainer_Job container = sender as CDataContainer_Job;
                Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject = container.SelectedJob;
            }
        }

        #endregion

        #region 设置树节点标题
       
        /// <summary>
        /// 设置标题和提示
        /// </summary>
        /// <param name="item"></param>
        private void SetTitleAndTooltip(CIRTreeViewItem item)
        {
            // Title and tooltip rules for apps, flows and modules. A module named M1 with
            // description pump, with IsShowDescription on, gets title pump and a tooltip of M1, a
            // line break and pump after the remark label; with it off the title is M1 and the
            // tooltip is the same. With an empty description, title and tooltip are both the name.
            string tootip = string.Empty;
            string title = string.Empty;
            if ((item).Tag is CData_App)
            {
                CData_App data = (item).Tag as CData_App;
                if (mIsShowDescription)
                {

                    if (!string.IsNullOrEmpty(data.AppBZ))
                    {
                        title = data.AppBZ;
                        tootip = data.AppName + "\r\n备注：" + data.AppBZ;
                    }
                    else
                    {
                        title = data.AppName;
                        tootip = data.AppName;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(data.AppBZ))
                    {
                        title = data.AppName;
                        tootip = data.AppName + "\r\n备注：" + data.AppBZ;
                    }
                    else
                    {
                        title = data.AppName;
                        tootip = data.AppName;
                    }
                }
                
            }
            else if ((item).Tag is CData_Flow)
            {
                CData_Flow data = (item).Tag as CData_Flow;
                if (mIsShowDescription)
                {

                    if (!string.IsNullOrEmpty(data.Desc))
                    {
                        title = data.Desc;
                        tootip = data.FlowName + "\r\n备注：" + data.Desc;
                    }
                    else
                    {
                        title = data.FlowName;
                        tootip = data.FlowName;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(data.Desc))
                    {
                        title = data.FlowName;
                        tootip = data.FlowName + "\r\n备注：" + data.Desc;
                    }
                    else
                    {
                        title = data.FlowName;
                        tootip = data.FlowName;
                    }
                }
            }
            else if ((item).Tag is CData_Modul)
            {
                CData_Modul data = (item).Tag as CData_Modul;
                if (mIsShowDescription)
                {
                    if (!string.IsNullOrEmpty(data.Desc))
                    {
                        title = data.Desc;
                        tootip = data.ModulName + "\r\n备注：" + data.Desc;
                    }
                    else
                    {
                        title = data.ModulName;
                        tootip = data.ModulName;
                    }
                }
                else
                {

                    if (!string.IsNullOrEmpty(data.Desc))
                    {
                        title = data.ModulName;
                        tootip = data.ModulName + "\r\n备注：" + data.Desc;
                    }
                    else
                    {
                        title = data.ModulName;
                        tootip = data.ModulName;
                    }
                }
            }
            else
            {
                // Folders, variable containers and the root keep their current title, trimmed, and
                // their current tooltip as text.
                title = (item).Title.Trim();
                tootip = (item).ToolTip.ToString();
            }
            (item).Title = title;
            (item).ToolTip = tootip;

        }
        #endregion
        #endregion
        #region ContextMenu
        #region ContextMenu
        /// <summary>
        /// 设置上下文菜单
        /// </summary>
        /// <param name="contextmenu">上下文菜单</param>
        private void SetContextMenu(ContextMenu contextmenu)
        {
            // Walks the tree from the root's children, so the root node itself never gets a menu
            // here. It also hooks Opened so that menu rebuilds its dynamic entries each time it
            // opens.
            this.SetContextMenuFromRoot(this.RootTreeViewItem, contextmenu);          
            contextmenu.Opened += new RoutedEventHandler(contextmenu_Opened);
        }

        /// <summary>
        /// 菜单打开
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void contextmenu_Opened(object sender, RoutedEventArgs e)
        {
            // PlacementTarget is the node the menu opened on. Selecting it makes commands that
            // read the selection act on that node. Only a ContextMenuFlow on a flow node rebuilds
            // submenus, which are found by the text of their TextBlock headers.
            ContextMenu cmenu = sender as ContextMenu;
            CIRTreeViewItem treeitem = (cmenu.PlacementTarget) as CIRTreeViewItem;
            treeitem.IsSelected = true;
            if (cmenu is ContextMenuFlow)
            { 
                CData_Flow flow = treeitem.Tag as CData_Flow;
                if (flow != null)
                {
                    foreach (CIRMenuItem menuitem in cmenu.Items)
                    {
                        if (menuitem.Header is TextBlock)
                        {
                            string header = (menuitem.Header as TextBlock).Text as string;
                            // The references entry is cleared and refilled on every open. It lists
                            // every job in the project that is either of type flow with ProgName
                            // equal to this flow's name, or of type monitcc whose Para value
                            // equals it. Each job gets one subitem labeled flow -> module -> job,
                            // and the entry is disabled when there are none.
                            if (header == "转到引用...")
                            {
                                menuitem.Items.Clear();
                                List<CData_Job> list = Global.ZalteVex.GetAllCData_Job(true).FindAll(
                                    j => (j.TypeName == "flow" && j.ProgName == flow.FlowName) 
                                        || (j.TypeName =="monitcc" && j.Para.value == flow.FlowName));
                                menuitem.IsEnabled = list != null && list.Count > 0;
                                if (menuitem.IsEnabled)
                                {
                                    list.ForEach(j =>
                                    {
                                        CIRMenuItem subitem = new CIRMenuItem();
                                        subitem.Tag = j;
                                        subitem.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                                        subitem.Click += subItem_Click;
                                        menuitem.Items.Add(subitem);
                                    });   
                                }
                            }
                            else if (header == "装载归档...")
                            {
                                menuitem.Items.Clear();
                                // The archive entry is enabled only for a checked-out flow with at
                                // least one archive. Each archive string becomes a subitem. Since
                                // a foreach variable is new on each pass in C#, each click loads
                                // its own archive.
                                menuitem.IsEnabled = flow.IsCheckOut && flow.Archives != null && flow.Archives.Length > 0;
                                if (menuitem.IsEnabled)
                                {
                                    foreach (var archive in flow.Archives)
                                    {
                                        CIRMenuItem item = new CIRMenuItem(archive);
                                        menuitem.Items.Add(item);
                                        item.Click += (s1, e1) =>
                                        {
                                            Commands.CMDLoadArchive.Run(archive);
                                        };
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 菜单装载归档
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void ItemArchives_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            CIRMenuItem menuitem = sender as CIRMenuItem;
            menuitem.Items.Clear();
            CData_Flow flow = DesignerCommand.SelectedTcc;
            if (flow == null)
            {
                return;
            }

            if (flow.Archives == null)
            {
                CIRMenuItem item = new CIRMenuItem();
                item.Header = "该控制容器没有归档";
                item.IsEnabled = false;
                menuitem.Items.Add(item);
            }
            else
            {
                foreach (string temp in flow.Archives)
                {
                    CIRMenuItem item = new CIRMenuItem(temp);
                    menuitem.Items.Add(item);
                }
            }
        }


        /// <summary>
        /// 菜单选中引用作业子项
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void itemRefTcc_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            CIRMenuItem itemRefTcc = sender as CIRMenuItem;
            CData_Flow flow = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.SelectData as CData_Flow;
            itemRefTcc.Items.Clear();
            List<CData_Job> list = Global.ZalteVex.GetAllCData_Job(true).FindAll(j => (j.TypeName == "flow" && j.ProgName == flow.FlowName) || (j.TypeName == "monitcc" && j.Para.value == flow.FlowName));
            if (list == null | list.Count == 0)
            {
                CIRMenuItem item = new CIRMenuItem();
                item.Header = "该控制容器未被引用";
                item.IsEnabled = false;
                itemRefTcc.Items.Add(item);
            }
            else
            {
                list.ForEach(j =>
                {
                    CIRMenuItem subitem = new CIRMenuItem();
                    subitem.Tag = j;
                    subitem.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                    subitem.Click += subItem_Click;
                    itemRefTcc.Items.Add(subitem);
                });
            }
        }

        /// <summary>
        /// 菜单选中引用作业子项点击
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void subItem_Click(object sender, RoutedEventArgs e)
        {
            // Opens the job-relation view of the job's module, found through Parent.Parent. It
            // then selects the job by name in the document's module, because selection belongs to
            // that document's job container, and scrolls it into view.
            CData_Job param = (sender as CIRMenuItem).Tag as CData_Job;
            DocumentContentModulDesigner doc = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(param.Parent.Parent);
            doc.MDataModul.DataContainer_Job.SelectedJob = doc.MDataModul.DataContainer_Job.GetByName(param.Name);
            doc.ModulDesigner.RelationForm.ScrollToSelected();
        }

        /// <summary>
        /// 设置菜单
        /// </summary>
        /// <param name="item">树节点</param>
        /// <param name="contextmenu">菜单</param>
        private void SetContextMenuFromRoot(CIRTreeViewItem item, ContextMenu contextmenu)
        {
            // Visits the whole subtree and continues below nodes that already got a menu. Each
            // node takes the menu only when the menu's subtype fits its kind. Variable containers
            // are split by whether their parent is an app or a flow, and flow folders by timer or
            // normal type.
            foreach (object tempitem in item.Items)
            {
                if (tempitem is CIRTreeViewItem)
                {
                    CIRTreeViewItem citem = tempitem as CIRTreeViewItem;
                    if (citem.Tag is CData_Flow && contextmenu is ContextMenuFlow)
                    {
                        citem.ContextMenu = contextmenu;
                    }
                    else if (citem.Tag is CDataContainer_Para)
                    {
                        CDataContainer_Para container = (citem.Tag) as CDataContainer_Para;
                        if (container.Parent is CData_App && contextmenu is ContextMenuAppVariable)
                        {
                            citem.ContextMenu = contextmenu;
                        }
                        else if (container.Parent is CData_Flow && contextmenu is ContextMenuTccVariable)
                        {
                            citem.ContextMenu = contextmenu;
                        }
                    }
                    else if (citem.Tag is CDataContainer_Modul && contextmenu is ContextMenuModulRoot)
                    {
                        citem.ContextMenu = contextmenu;
                    }
                    else if (citem.Tag is CData_Modul && contextmenu is ContextMenuModul)
                    {
                        citem.ContextMenu = contextmenu;
                    }
                    else if (citem.Tag is CData_App && contextmenu is ContextMenuApp)
                    {
                        citem.ContextMenu = contextmenu;
                    }
                    else if (citem.Tag is CData_TCC)
                    {
                        CData_TCC tcc = citem.Tag as CData_TCC;
                        if (tcc.EFlowType == ETCCType.Timer && contextmenu is ContextMenuTCCTimer)
                        {
                            citem.ContextMenu = contextmenu;
                        }
                        else if (tcc.EFlowType == ETCCType.Flow && contextmenu is ContextMenuTCCFlow)
                        {
                            citem.ContextMenu = contextmenu;
                        }
                    }
                    this.SetContextMenuFromRoot(citem, contextmenu);
                }
            }
        }
        #endregion
        #endregion
        #region 构造树
        /// <summary>
        /// 按实体数据创建树节点
        /// </summary>
        /// <param name="data">实体数据</param>
        /// <returns>树节点</returns>
        private CIRTreeViewItem CreateTreeNodeByData(Object data)
        {
            // Builds one node for a data object: icon and initial title by type, the matching
            // context-menu field, and a placeholder child for kinds whose children are loaded on
            // expansion. Variable containers and modules get no placeholder, so they never get
            // children. Unknown types return null.
            CIRTreeViewItem item;
            if (data is ZalteVex)  // 根节点
            {
                ZalteVex data1 = data as ZalteVex;
                item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeCIR).Source, data1.CIRName);
                // The placeholder Grid gives the node a child so it can expand before its real
                // children exist. item_Expanded removes it on the first expansion.
                item.Items.Add(new Grid());
            }
            else if (data is CData_App)  // 工程节点
            {
                CData_App appdata = data as CData_App;
                item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeApp).Source, appdata.AppName);
                item.Items.Add(new Grid());
                item.ContextMenu = this.appContextMenu;
            }
            else if (data is CData_TCC)  // 控制图文件夹
            {
                CData_TCC tccdata = data as CData_TCC;
                if (tccdata.EFlowType == ETCCType.Timer)
                {
                    // Timer and normal flow folders use the same folder icons and take their text
                    // from GetDescription on the type. They differ only in which context menu they
                    // get.
                    item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderClosed).Source,SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderOpened).Source, tccdata.EFlowType.GetDescription());
                    item.ContextMenu = this.tccTimerContextMenu;
                }
                else
                {
                    item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderClosed).Source,SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderOpened).Source, tccdata.EFlowType.GetDescription());
                    item.ContextMenu = this.tccFlowContextMenu;
                }
                item.Items.Add(new Grid());
            }
            else if (data is CData_Flow)  // 控制图节点
            {
                CData_Flow flowdata = data as CData_Flow;
                ECommonICON icontype = ECommonICON.BMResourceNodeFlow;
                if (flowdata.MFlowType == ETCCType.Timer)
                {
                    icontype = ECommonICON.BMResourceNodeTimer;
                }
                else if (flowdata.IsSubFlow)
                {
                    icontype = ECommonICON.BMResourceNodeSubFlow;
                }
                item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(icontype).Source, flowdata.FlowName);
                item.Items.Add(new Grid());
                item.ContextMenu = this.flowContextMenu;
            }
            else if (data is CDataContainer_Para) // 变量容器
            {
                // A variable container whose parent is an app gets the app-variable label and
                // menu. Any other parent gets the private-variable label and menu.
                if ((data as CDataContainer_Para).Parent is CData_App)
                {
                    item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeFlowVariable).Source, "工程变量");
                    item.ContextMenu = this.appVariableContextMenu;
                }
                else
                {
                    item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeFlowVariable).Source, "私有变量");
                    item.ContextMenu = this.tccVariableContextMenu;
                }
            }
            else if (data is CDataContainer_Modul)   // 模块文件夹
            {
                item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderClosed).Source,SImageManager.ImageManager.CommonICON(ECommonICON.BMFolderOpened).Source,"模块");
                item.Items.Add(new Grid());
                item.ContextMenu = this.modulrootContextMenu;
            }
            else if (data is CData_Modul)  // 模块节点
            {
                CData_Modul moduldata = data as CData_Modul;
                item = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeModule).Source, moduldata.ModulName);
                item.ContextMenu = this.modulContextMenu;
            }
            else
            {
                return null;
            }

            // The Tag must be set first, because SetTitleAndTooltip picks its rules by the Tag's
            // type.
            item.Tag = data;
            this.SetTitleAndTooltip(item);
            return item;
        }


        /// <summary>
        /// 在某个孩子处插入节点
        /// </summary>
        /// <param name="parentnode">插入的父亲节点</param>
        /// <param name="data">实体数据对象</param>
        /// <param name="pos">插入的位置</param>
        /// <returns></returns>
        public CIRTreeViewItem InsertOneNode(CIRTreeViewItem parentnode, object data, int pos)
        {
            // Same as AddOneNode except that it inserts at pos, which must lie between 0 and the
            // parent's item count, and does not hook double-click opening. With no parent the node
            // goes into the top level and is selected.
            CIRTreeViewItem item = CreateTreeNodeByData(data);
            //添加节点
            if (parentnode == null)
            {
                this.tree.Items.Insert(pos, item);
                item.IsSelected = true;
            }
            else
            {
                parentnode.Items.Insert(pos, item);
            }
            // Handlers are attached before IsExpanded is set below, so the expansion at the end
            // already fills the new node's children.
            item.Expanded += new RoutedEventHandler(this.item_Expanded);
            item.MouseDown += new MouseButtonEventHandler(this.item_MouseDown);

            // 添加事件监听 
            this.AddEventDealHandle(data);
            item.Focus();
            item.IsExpanded = true; 
            return item;
        }

        /// <summary>
        /// 添加工作空间中的一个节点
        /// </summary>
        /// <param name="parentnode">插入的父亲节点</param>
        /// <param name="data">实体数据对象</param>
        /// <returns>该节点</returns>
        private CIRTreeViewItem AddOneNode(CIRTreeViewItem parentnode, object data)
        {
            // Creates the node, appends it under parentnode or at the top level (where it is
            // selected), then wires expansion, right-click selection and double-click opening, and
            // subscribes to the data's events.
            CIRTreeViewItem item = CreateTreeNodeByData(data);
            //添加节点
            if (parentnode == null)
            {
                this.tree.Items.Add(item);
                item.IsSelected = true;
            }
            else
            {
                parentnode.Items.Add(item);
            }
            item.Expanded += new RoutedEventHandler(this.item_Expanded);
            item.MouseDown += new MouseButtonEventHandler(this.item_MouseDown);
            item.MouseDoubleClick += new MouseButtonEventHandler(this.node_MouseDoubleClick);    

            // 添加事件监听 
            this.AddEventDealHandle(data);
            item.Focus();
            // Setting IsExpanded raises Expanded, so item_Expanded fills this node's children
            // right away, and each of them fills its own in turn.
            item.IsExpanded = true; 
            return item;
        }

        /// <summary>
        /// 设置默认模块
        /// </summary>
        private void defaultSetModul()
        {
            // Selects the first node in TreeItemList order whose Tag is a module. If there is
            // none, the selection is left as it is.
            if (this.tree.TreeItemList != null && this.tree.TreeItemList.Count > 0)
            {
                foreach (var item in this.tree.TreeItemList)
                {
                    if (item.Tag is CData_Modul)
                    {
                        item.IsSelected = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标单击事件 - 使得右键菜单对应当前的资源树节点
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Selects a node on right-click only when the click lands on its title TextBlock, the
            // third child of the header Grid. MouseDown bubbles through ancestor items that share
            // this handler, and comparing with the sender's own title block keeps those ancestors
            // from selecting themselves.
            if (sender is CIRTreeViewItem)
            {
                if (e.Source is TextBlock)
                {
                    TextBlock txtClickBlock = (TextBlock)e.Source;
                    TextBlock txtTitleBlock = ((Grid)((sender as CIRTreeViewItem).Header))
                                              .Children[2] as TextBlock;
                    if (txtClickBlock == txtTitleBlock && e.RightButton == MouseButtonState.Pressed)
                    {
                        (sender as CIRTreeViewItem).IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// 双击打开节点
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void node_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A module opens in the module designer and a variable container runs the flow or app
            // variable command, chosen by its parent. The designer is opened for SelectedItem, the
            // selected node's data, not for the double-clicked sender. The wait text set for
            // modules is reset at the end.
            CIRTreeViewItem item = null;
            if (sender is CIRTreeViewItem)
            {
                item = sender as CIRTreeViewItem;
            }
            else
            {
                return;
            }

            if (item.Tag is CData_Modul)
            {
                Global.MainForm.MStatusBar.SetWaitText("正在打开模块设计器...");
                CData_Modul data = this.SelectedItem as CData_Modul;
                if (data != null)
                {
                    Global.MainForm.MAvalonDockCtl.ShowDocumentContentModulDesigner(data, true);
                }
            }
            else if (item.Tag is CDataContainer_Para)
            {
                CDataContainer_Para container = item.Tag as CDataContainer_Para;
                if (container.Parent is CData_Flow)
                {
                    Commands.CMDShowTccVariable.Run();
                }
                else if (container.Parent is CData_App)
                {
                    Commands.CMDShowAppVariable.Run();
                }
            }

            e.Handled = true;
            Global.MainForm.MStatusBar.Reset();
        }

        /// <summary>
        /// 鼠标展开节点
        /// </summary>
        /// <param name="sender">触发对象</param>
        /// <param name="e">触发对象参数</param>
        private void item_Expanded(object sender, RoutedEventArgs e)
        {
            // Lazy loading: on expansion the placeholder is removed, and only a node left with no
            // children is filled, based on its Tag. Nodes that already have real children are left
            // untouched.
            CIRTreeViewItem item = sender as CIRTreeViewItem;

            // 如果含有站位符，则清除
            if (item.Items.Count != 0)
            {
                // Only a first child that is a Grid counts as the placeholder, so real children
                // are never cleared.
                if (item.Items[0] is Grid)
                {
                    item.Items.Clear();
                }
            }

            //如果没有子节点
            if (item.Items.Count == 0)
            {
                object data = item.Tag;
                if (data is ZalteVex)  // 初始化树的根节点 - 创建所有的工程
                {
                    // Apps come from opening the source's app container and are added sorted by
                    // AppName.
                    foreach (CData_App temp in zalteVex.DataContainer_App.Open().OrderBy(t => t.AppName).ToList())
                    {
                        this.AddOneNode(item, temp);
                    }
                }
                else if (data is CData_App) // 初始化工程节点 - 创建每个工程的变量文件夹和两个控制图文件夹
                {
                    CData_App appdata = data as CData_App;
                    // When the flow container cannot be opened, the app stays empty, since the
                    // placeholder has already been removed.
                    if (appdata.DataContainer_Flow.Open() == null)
                    {
                        return;
                    }

                    // This order sets the child indices that DataContainer_Flow_FlowCountChanged
                    // relies on: variables at 0, normal flows at 1, timer flows at 2.
                    this.AddOneNode(item, appdata.DataContainer_AppPara);

                    // The two folder objects are created new on each fill, with the flow type and
                    // the app they belong to.
                    CData_TCC tccnormal = new CData_TCC(ETCCType.Flow, appdata);
                    this.AddOneNode(item, tccnormal);

                    CData_TCC tcctimer = new CData_TCC(ETCCType.Timer, appdata);
                    this.AddOneNode(item, tcctimer);
                }
                else if (data is CData_TCC)  // 控制图文件夹 - 初始化控制图：创建文件夹下的所有控制图节点
                {
                    CData_TCC tccdata = data as CData_TCC;
                    // Adds one node per flow in the folder's List. A null List leaves the folder
                    // empty.
                    if (tccdata.List != null)
                    {
                        foreach (CData_Flow temp in tccdata.List)
                        {
                            this.AddOneNode(item, temp);
                        }
                    }
                }
                else if (data is CData_Flow)  // 控制图节点 - 创建节点下的控制模块,参数，资源树中文件夹
                {
                    CData_Flow flowdata = data as CData_Flow;

                    // A closed module container is opened and the flow compiled only on first
                    // load. The ordered copy of the opened list is not kept, and later expansions
                    // reuse the loaded modules.
                    if (flowdata.DataContainer_Modul.OptionState == EOptionState.ostClose)
                    {
                        flowdata.DataContainer_Modul.Open().OrderBy(t => t.ModulName).ToList();

                        Global.ZalteVex.CIRCompile.CompileFlow(flowdata);
                    }

                    // The flow's variable folder comes before its module folder.
                    this.AddOneNode(item, flowdata.DataContainer_FlowPara);
                    this.AddOneNode(item, flowdata.DataContainer_Modul);
                }
                else if (data is CDataContainer_Modul)  // 初始化控制模块，按模块名称排序
                {
                    // Sorts by ModulName, then again by whether LastModul is set. LINQ OrderBy is
                    // stable and false sorts first, so modules without LastModul come first, each
                    // group in name order. For example, A (LastModul set), B and C give B, C, A.
                    foreach (CData_Modul temp in (data as CDataContainer_Modul).List.OrderBy(t => t.ModulName).ToList().OrderBy(t => t.LastModul != null).ToList())
                    {
                        this.AddOneNode(item, temp);
                    }
                }
            }
        }
        #endregion

        #region 初始化样式
        /// <summary>
        /// 初始化样式
        /// </summary>
        private void InitTree()
        {
            // The tree must exist and be the Content before the root is added. Adding the root
            // with no parent selects it, and expanding it fills the tree.
            this.tree = new CIRTreeView();
            this.Content = this.tree;
            this.AddOneNode(null, zalteVex);
            
            // Only the top edge gets a 1-pixel gray border.
            this.BorderThickness = new Thickness(0, 1, 0, 0);
            this.BorderBrush = Brushes.Gray;
        }
        #endregion
    }
}
