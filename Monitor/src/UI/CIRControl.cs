/*
 * Builds and hosts a lazily loaded WPF tree of a ZalteVex object: a root node, then its apps, two
 * TCC grouping nodes per app (Timer and Flow), their flows, and each flow's module hierarchy.
 * ResourceTreeContent creates nodes through AddOneNode, which gives most node kinds a placeholder
 * Grid child so they show an expander. item_Expanded swaps that placeholder for real children on
 * first expansion. Context menus arrive through write-only properties that store the menu for
 * nodes created later and also walk the existing nodes to attach it by data type.
 * ResourceTreeModule assembles toolbar, search box and tree into one form, and flow nodes listen
 * to FlowChanged so their icon follows the flow's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FensaNia;
using WPF.MDI;
using ICSharpCode.TextEditor;
using ZalteVex;
using CIRResources;
using CIRUI;
using ImageManager = CIRResources.SImageManager.ImageManager;

namespace Monitor.UI
{
    /// <summary>
    /// Root-node menu: four monitoring commands in two groups separated by CIRMenuSplider items,
    /// all using the same icon.
    /// </summary>
    public class ResourceTreeCIRContextMenuRoot : ResourceTreeContextMenuTreeView
    {
        private void InitContext()
        {
            this.Items.Add(new CIRMenuSplider());
            CommandMenuItem menu1 = new CommandMenuItem("工程监控", Commands.CMDNewAppMoni, ECommonICON.BMNewMoniWin);
            this.Items.Add(menu1);
            CommandMenuItem menu2 = new CommandMenuItem("容器监控", Commands.CMDNewFlowMoni, ECommonICON.BMNewMoniWin);
            this.Items.Add(menu2);
            CommandMenuItem menu3 = new CommandMenuItem("模块监控", Commands.CMDNewModulMoni, ECommonICON.BMNewMoniWin);
            this.Items.Add(menu3);
            this.Items.Add(new CIRMenuSplider());
            CommandMenuItem menu4 = new CommandMenuItem("作业监控", Commands.CMDNewJobMoni, ECommonICON.BMNewMoniWin);
            this.Items.Add(menu4);
        }

        public ResourceTreeCIRContextMenuRoot()
        {
            InitContext();
        }
    }

    
    /// <summary>
    /// Module-root menu: one separator followed by whatever Merge brings in from a new
    /// ModulCommandContextMenu.
    /// </summary>
    public class ResourceTreeCIRContextMenuModulRoot : ResourceTreeContextMenuTreeView
    {

        public ResourceTreeCIRContextMenuModulRoot()
        {
            this.Items.Add(new CIRMenuSplider());

            this.Merge(new ModulCommandContextMenu());
        }
    }

    /// <summary>
    /// Menu for the Timer and Flow grouping nodes; it has no project-level entry and gives the
    /// module and job entries their own icons.
    /// </summary>
    public class ResourceTreeContextMenuTCC : ResourceTreeContextMenuTreeView
    {
        private void InitContext()
        {
            this.Items.Add(new CIRMenuSplider());
            CommandMenuItem menu2 = new CommandMenuItem("容器监控", Commands.CMDNewFlowMoni, ECommonICON.BMNewMoniWin);
            this.Items.Add(menu2);
            CommandMenuItem menu3 = new CommandMenuItem("模块监控", Commands.CMDNewModulMoni, ECommonICON.BMModuleMonitor);
            this.Items.Add(menu3);
            CommandMenuItem menu4 = new CommandMenuItem("作业监控", Commands.CMDNewJobMoni, ECommonICON.BMJobMonitor);
            this.Items.Add(menu4);
        }

        public ResourceTreeContextMenuTCC()
        {
            InitContext();
        }
    }

    public class ResourceTreeContent : UserControl
    {
        /// <summary>
        /// AddOneNode reads the root, app, TCC and module menus when it creates nodes, so nodes
        /// built during later expansions get them; each field stays null until its setter runs.
        /// </summary>
        private CommandContextMenu rootCIRContextMenu;
        private CommandContextMenu appCIRContextMenu;
        private CommandContextMenu tccCIRContextMenu;
        private CommandContextMenu flowCIRContextMenu;
        private CommandContextMenu timerCIRContextMenu;
        private CommandContextMenu modulCIRContextMenu;
        private CommandContextMenu modulrootCIRContextMenu;
        /// <summary>
        /// Data source for the whole tree; item_Expanded reads its app container when the root node
        /// is expanded.
        /// </summary>
        private ZalteVex.ZalteVex zalteVex = null;
        private CIRTreeView tree;

        public CIRTreeView MTreeView
        {
            get { return tree; }
        }

        /// <summary>
        /// SetCIRContextMenu checks this value and does nothing while it is null.
        /// </summary>
        public CIRTreeViewItem RootTreeViewItem
        {
            get { return tree.RootNode; }
        }

        private bool mIsShowDescription = true;
        /// <summary>
        /// Setting this re-titles every item in tree.TreeItemList at once. tree is created only by
        /// InitTree, so the setter needs the tree to have been built first.
        /// </summary>
        public bool IsShowDescription
        {
            get
            {
                return mIsShowDescription;
            }
            set
            {
                mIsShowDescription = value;
                tree.TreeItemList.ForEach((CIRTreeViewItem item) => SetTitleAndTooltip(item));
            }
        }

        public object SelectedItem
        {
            // Returns the data object stored in the selected node's Tag, or null when nothing is
            // selected or the selection is not a TreeViewItem.
            get
            {
                if (tree.SelectedItem is TreeViewItem)
                {
                    return (tree.SelectedItem as TreeViewItem).Tag;
                }

                return null;
            }
            set
            {
                // Matches by reference, because Tag and value are both typed object; when no item
                // matches, the selection is left as it was.
                TreeViewItem item = tree.TreeItemList.Find(c => c.Tag == value);
                if (item != null)
                {
                    item.IsSelected = true;
                    ToSelectItem();
                }
            }
        }

        /// <summary>
        /// Every menu setter follows this pattern: store the menu for later AddOneNode calls, then
        /// attach it at once to matching nodes that already exist.
        /// </summary>
        public CommandContextMenu MCIRContextMenuRoot
        {
            set
            {
                this.rootCIRContextMenu = value;
                SetCIRContextMenu(value);
            }
        }

        public CommandContextMenu MCIRContextMenuApp
        {
            set
            {
                this.appCIRContextMenu = value;
                SetCIRContextMenu(value);
            }
        }

        public CommandContextMenu MCIRContextMenuTCC
        {
            set
            {
                this.tccCIRContextMenu = value;
                SetCIRContextMenu(value);
            }
        }

        public CommandContextMenu MCIRContextMenuFlow
        {
            set
            {
                this.flowCIRContextMenu = value;
                SetCIRContextMenu(value);
            }
        }

        public CommandContextMenu MCIRContextMenuTimer
        {
            set
            {
                this.timerCIRContextMenu = value;
                SetCIRContextMenu(value);
            }
        }

        public CommandContextMenu MCIRContextMenuModul
        {
            set
            {
                this.modulCIRContextMenu = value;
                SetCIRContextMenu(value);
            }
        }

        public CommandContextMenu MCIRContextMenuModulRoot
        {
            // Only the module-root menu can be read back; the other menu properties are
            // write-only.
            get { return modulrootCIRContextMenu; }
            set 
            {
                this.modulrootCIRContextMenu = value;
                SetCIRContextMenu(value);
            }
        }

        /// <summary>
        /// SelectedItem, ToCurrentModule and InitExpand call this after changing which node is
        /// selected.
        /// </summary>
        public void ToSelectItem()
        {
            tree.ToSelectedItem();
        }

        public void ExpandAll()
        {
            // Acts on the selected node's subtree, not the whole tree. InitTree calls it right
            // after the root is added and selected, so expansion starts at the root and triggers
            // item_Expanded loading.
            tree.ExpandSelectedItemSubtree();
        }

        public void CollapseAll()
        {
            tree.CollapseSelectedItemSubtree();
        }

        /// <summary>
        /// Rebuilds a flow node in place from new data. When flow is null, the node is removed from
        /// the node it hangs under.
        /// </summary>
        public void UpdateTreeNodeData(CIRTreeViewItem parentnode, CData_Flow flow)
        {
            // A null flow detaches the node from its parent, so parentnode.Parent must be an
            // ItemsControl.
            if (flow == null)
            {
                ((ItemsControl)parentnode.Parent).Items.Remove(parentnode);
                return;
            }

            // Clears the placeholder or old children before the Tag is replaced, so nodes built
            // from the previous flow do not remain.
            parentnode.Items.Clear();
            parentnode.Tag = flow;
            SetTitleAndTooltip(parentnode);

            SetFlowState(flow, parentnode);
            // Subscribes the new flow so that later state changes re-icon this node through
            // flowNode_FlowChanged.
            flow.FlowChanged += flowNode_FlowChanged;
            // Starts from flow.StartModul and adds the whole module subtree at once, whereas
            // item_Expanded starts from GetRootModul.
            CIRTreeViewItem currentitem = AddOneNode(parentnode, flow.StartModul);
            this.AddAllModulForFlow(currentitem, flow.StartModul);
        }

        public void ToCurrentModule(ZalteVex.CData_Modul module, CIRTreeViewItem node = null)
        {
            // Searches depth-first over child CIRTreeViewItems only, so placeholder Grids and
            // subtrees that have not been expanded yet are never visited.
            foreach (CIRTreeViewItem item in (node == null ? RootTreeViewItem : node).Items.OfType<CIRTreeViewItem>())
            {
                // A match breaks only the loop at its own level. Loops in the calling levels go on
                // visiting siblings, and ToSelectItem runs at the end of every recursive call.
                if (item.Tag == module)
                {
                    item.IsSelected = true;
                    break;
                }

                this.ToCurrentModule(module, item);
            }
            this.ToSelectItem();
        }

        /// <summary>
        /// Title shows the description only when IsShowDescription is on and the description is
        /// non-empty; otherwise it shows the name. The tooltip does not depend on the flag: it is
        /// the name, plus a line break and the 备注 label with the description whenever one exists.
        /// </summary>
        private void SetTitleAndTooltip(CIRTreeViewItem item)
        {
            string newToolTip = string.Empty;
            string newTitle = string.Empty;

            if (item.Tag is ZalteVex.CData_App)
            {
                CData_App app = item.Tag as CData_App;
                if (mIsShowDescription)
                {
                    if (!string.IsNullOrEmpty(app.AppBZ))
                    {
                        newTitle = app.AppBZ;
                        newToolTip = app.AppName + "\r\n备注：" + app.AppBZ;
                    }
                    else
                    {
                        newTitle = app.AppName;
                        newToolTip = app.AppName;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(app.AppBZ))
                    {
                        newTitle = app.AppName;
                        newToolTip = app.AppName + "\r\n备注：" + app.AppBZ;
                    }
                    else
                    {
                        newTitle = app.AppName;
                        newToolTip = app.AppName;
                    }
                }
            }
            else if (item.Tag is ZalteVex.CData_Flow)
            {
                // Example: a flow named F1 with Desc "nightly" is titled "nightly" when the flag
                // is on and "F1" when it is off. In both cases its tooltip is "F1", a line break,
                // then 备注：nightly.
                CData_Flow flow = item.Tag as CData_Flow;

                if (mIsShowDescription)
                {
                    if (!string.IsNullOrEmpty(flow.Desc))
                    {
                        newTitle = flow.Desc;
                        newToolTip = flow.FlowName + "\r\n备注：" + flow.Desc;
                    }
                    else
                    {
                        newTitle = flow.FlowName;
                        newToolTip = flow.FlowName;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(flow.Desc))
                    {
                        newTitle = flow.FlowName;
                        newToolTip = flow.FlowName + "\r\n备注：" + flow.Desc;
                    }
                    else
                    {
                        newTitle = flow.FlowName;
                        newToolTip = flow.FlowName;
                    }
                }
            }
            else if (item.Tag is ZalteVex.CData_Modul)
            {
                CData_Modul modul = item.Tag as CData_Modul;
                if (mIsShowDescription)
                {
                    if (!string.IsNullOrEmpty(modul.Desc))
                    {
                        newTitle = modul.Desc;
                        newToolTip = modul.ModulName + "\r\n备注：" + modul.Desc;
                    }
                    else
                    {
                        newTitle = modul.ModulName;
                        newToolTip = modul.ModulName;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(modul.Desc))
                    {
                        newTitle = modul.ModulName;
                        newToolTip = modul.ModulName + "\r\n备注：" + modul.Desc;
                    }
                    else
                    {
                        newTitle = modul.ModulName;
                        newToolTip = modul.ModulName;
                    }
                }
            }
            else
            {
                // Root and TCC nodes keep the title their constructor gave them, only trimmed, and
                // their current tooltip is turned into a string.
                newTitle = item.Title.Trim();
                newToolTip = item.ToolTip.ToString();
            }
            
            item.Title = newTitle;
            item.ToolTip = newToolTip;
        }

        //修改节点对应的图标
        private void SetFlowState(CData_Flow flow, CIRTreeViewItem item)
        {
            ECommonICON co = ECommonICON.BMNewMoniWin;
            // The initial BMNewMoniWin value is replaced in every branch of this switch.
            switch (flow.State)
            {
                case EFlowState.fstLock:
                    if (flow.MFlowType == ETCCType.Flow)
                        co = ECommonICON.BMTreeFlowPause;
                    else if (flow.IsSubFlow)
                        co = ECommonICON.BMTreeSubFlowPause;
                    else
                        co = ECommonICON.BMTreeTimerPause;
                    break;
                case EFlowState.fstQuit:
                    if (flow.MFlowType == ETCCType.Flow)
                        co = ECommonICON.BMTreeFlowEnd;
                    else if (flow.IsSubFlow)
                        co = ECommonICON.BMTreeSubFlowEnd;
                    else
                        co = ECommonICON.BMTreeTimerEnd;
                    break;
                case EFlowState.fstRunning:
                    if (flow.MFlowType == ETCCType.Flow)
                        co = ECommonICON.BMTreeFlowRunning;
                    else if (flow.IsSubFlow)
                        co = ECommonICON.BMTreeSubFlowRunning;
                    else
                        co = ECommonICON.BMTreeTimerRunning;
                    break;
                default:
                    if (flow.MFlowType == ETCCType.Flow)
                        co = ECommonICON.BMTreeFlowEnd;
                    else if (flow.IsSubFlow)
                        co = ECommonICON.BMTreeSubFlowEnd;
                    else
                        co = ECommonICON.BMTreeTimerEnd;
                    break;
            }
            item.ICONSource = ImageManager.CommonICON(co).Source;
        }

        /// <summary>
        /// Applies one menu: a root-type menu goes straight onto the root node, and then the tree
        /// is walked for matching descendants.
        /// </summary>
        private void SetCIRContextMenu(CommandContextMenu CommandContextMenu)
        {
            var item = RootTreeViewItem;
            if (item == null)
                return;

            if (CommandContextMenu is ResourceTreeCIRContextMenuRoot)
                RootTreeViewItem.ContextMenu = CommandContextMenu;

            SetCIRContextMenuFromRoot(RootTreeViewItem, CommandContextMenu);
            // The handler is attached to the menu itself, so any node showing this menu is
            // selected when the menu opens.
            CommandContextMenu.Opened += CIRContextMenu_Opened;
        }

        private void CIRContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Assumes the menu was opened on a CIRTreeViewItem; afterwards SelectedItem reports
            // that node.
            var contextMenu = sender as ContextMenu;
            var item = contextMenu.PlacementTarget as CIRTreeViewItem;
            item.IsSelected = true;
        }

        /// <summary>
        /// Recursive walk over existing CIRTreeViewItem children; placeholder Grids are skipped.
        /// </summary>
        private void SetCIRContextMenuFromRoot(CIRTreeViewItem item, CommandContextMenu contextMenu)
        {
            foreach (var t in item.Items)
            {
                if (t is CIRTreeViewItem)
                {
                    CIRTreeViewItem oneitem = t as CIRTreeViewItem;
                    // Flow nodes get a fresh menu built from their own flow on every walk,
                    // whatever menu was passed in.
                    if (oneitem.Tag is CData_Flow)
                    {
                        oneitem.ContextMenu = new ResourceTreeContextMenuFlow(oneitem.Tag as CData_Flow);
                    }
                    else if (oneitem.Tag is CData_Modul && contextMenu is ResourceTreeCIRContextMenuModul)
                    {
                        oneitem.ContextMenu = contextMenu;
                    }
                    else if (oneitem.Tag is CData_App && contextMenu is ResourceTreeCIRContextMenuApp)
                    {
                        oneitem.ContextMenu = contextMenu;
                    }
                    else if (oneitem.Tag is CData_TCC)
                    {
                        CData_TCC tcc = oneitem.Tag as CData_TCC;
                        // Both Timer and Flow grouping nodes receive the TCC menu; the two
                        // branches accept the same menu type.
                        if (tcc.EFlowType == ETCCType.Flow && contextMenu is ResourceTreeContextMenuTCC)
                        {
                            oneitem.ContextMenu = contextMenu;
                        }
                        else if (tcc.EFlowType == ETCCType.Timer && contextMenu is ResourceTreeContextMenuTCC)
                        {
                            oneitem.ContextMenu = contextMenu;
                        }
                    }
                    this.SetCIRContextMenuFromRoot(oneitem, contextMenu);
                }
            }
        }

        /// <summary>
        /// Creates a node for one data object, chosen by its runtime type. Unknown types return
        /// null without adding anything. Root, app, TCC and flow nodes get a placeholder child for
        /// lazy loading. Module nodes get none, because AddAllModulForFlow fills their children
        /// directly.
        /// </summary>
        private CIRTreeViewItem AddOneNode(CIRTreeViewItem parentnode, object data)
        {
            CIRTreeViewItem node = null;

            if (data is ZalteVex.ZalteVex)
            {
                var item = data as ZalteVex.ZalteVex;
                node = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMResourceNodeCIR).Source, item.CIRName);
                node.Items.Add(new Grid());//先加一个空的容器，点击后展开子的树，可以减少对内存的占用
                node.ContextMenu = rootCIRContextMenu;//创建空间之后立即赋菜单，不然顶级菜单将不能显示
            }
            else if ((data is ZalteVex.CData_App))
            {
                CData_App item = data as ZalteVex.CData_App;
                node = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMResourceNodeApp).Source, item.AppName);
                node.Items.Add(new Grid());//先加一个空的容器，点击后展开子的树，可以减少对内存的占用
                node.ContextMenu = appCIRContextMenu;//创建空间之后立即赋菜单，不然顶级菜单将不能显示
            }
            else if ((data is ZalteVex.CData_TCC))
            {
                // The grouping node's text is the enum description of Flow or Timer, and it has
                // separate closed and open folder icons.
                if ((data as ZalteVex.CData_TCC).EFlowType == ETCCType.Flow)
                {
                    node = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMFolderClosed).Source, ImageManager.CommonICON(ECommonICON.BMFolderOpened).Source, ETCCType.Flow.GetDescription());
                }
                else
                {
                    node = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMFolderClosed).Source, ImageManager.CommonICON(ECommonICON.BMFolderOpened).Source, ETCCType.Timer.GetDescription());
                }

                // May be null if MCIRContextMenuTCC has not been set yet; the setter's later walk
                // then attaches it.
                node.ContextMenu = tccCIRContextMenu;
                node.Items.Add(new Grid());
            }
            else if ((data is CData_Flow))
            {
                ZalteVex.CData_Flow item = data as ZalteVex.CData_Flow;
                ECommonICON ico;
                // Uses the same Flow, sub-flow, timer precedence as SetFlowState, so the initial
                // icon and the state icon agree on kind.
                if (item.MFlowType == ETCCType.Flow)
                {
                    ico = ECommonICON.BMResourceNodeFlow;
                }
                else if (item.IsSubFlow)
                {
                    ico = ECommonICON.BMResourceNodeSubFlow;
                }
                else
                {
                    ico = ECommonICON.BMResourceNodeTimer;
                }
                
                node = new CIRTreeViewItem(ImageManager.CommonICON(ico).Source, item.FlowName);
                node.Items.Add(new Grid());//先加一个空的容器，点击后展开子的树，可以减少对内存的占用
                node.Tag = item;
                // Flow nodes receive no menu here; Node_GotFocus or a setter walk supplies one.
                node.GotFocus += Node_GotFocus;
                SetFlowState(item, node);
                // Keeps the icon in sync with later state changes; the handler finds the node
                // again by its Tag.
                item.FlowChanged += flowNode_FlowChanged;
            }
            else if ((data is CData_Modul))
            {
                CData_Modul item = data as CData_Modul;
                node = new CIRTreeViewItem(ImageManager.CommonICON(ECommonICON.BMResourceNodeModule).Source, item.ModulName);
                // Module nodes open or focus a graph monitor on double-click instead of expanding
                // lazily.
                node.ContextMenu = modulCIRContextMenu;   
                node.MouseDoubleClick += node_MouseDoubleClick;
            }
            else
            {
                return null;
            }

            // Tag is set before SetTitleAndTooltip, which reads it to choose the title.
            node.Tag = data;
            SetTitleAndTooltip(node);

            // A null parent means a top-level node: it is added to the tree itself and selected,
            // which makes the following ExpandAll and CollapseAll in InitTree act on it.
            if (parentnode == null)
            {
                tree.Items.Add(node);
                node.IsSelected = true;
            }
            else
            {
                parentnode.Items.Add(node);
            }

            // Expanded bubbles, so expanding a child also runs this handler on its ancestors;
            // item_Expanded only loads when the sender still has its placeholder or no children.
            node.Expanded += item_Expanded;
            node.MouseDown += item_MouseDown;

            return node;
        }

        /// <summary>
        /// Builds a new flow menu from the node's current Tag each time the node gets focus.
        /// </summary>
        private void Node_GotFocus(object sender, RoutedEventArgs e)
        {
            CIRTreeViewItem item = sender as CIRTreeViewItem;
            if (item == null)
                return;

            CData_Flow data = item.Tag as CData_Flow;
            if (data == null)
                return;

            ContextMenu oldmenu = new ResourceTreeContextMenuFlow(data);
            item.ContextMenu = new ResourceTreeContextMenuFlow(data);
        }

        /// <summary>
        /// Selects the first module node in TreeItemList, if there is one; with none, the selection
        /// stays where it was.
        /// </summary>
        private void InitExpand()
        {
            foreach (TreeViewItem tri in tree.TreeItemList)
            {
                if (tri.Tag is CData_Modul)
                {
                    tri.IsSelected = true;
                    ToSelectItem();
                    break;
                }
            }
        }

        private void flowNode_FlowChanged(object sender, EventArgs e)
        {
            // Expects the arguments to be EventFlowFieldValueChangeArgs; changes to fields other
            // than State are ignored.
            ZalteVex.EventFlowFieldValueChangeArgs args = e as ZalteVex.EventFlowFieldValueChangeArgs;
            ZalteVex.CData_Flow flow = sender as ZalteVex.CData_Flow;

            if (args.FlowFieldID == ZalteVex.EFlowFieldID.State)
            {
                CIRTreeViewItem item = tree.FindItemFromRootByTag(flow);
                // The flow may have no node, for example after its node was removed, and then
                // nothing happens.
                if (item == null)
                    return;
                SetFlowState(flow, item);
            }
        }

        /// <summary>
        /// Right-clicking selects the node only when the click lands on the TextBlock at index 2 of
        /// the header Grid. Left clicks and other header parts are not handled here.
        /// </summary>
        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is CIRTreeViewItem))
                return;

            if (e.Source is TextBlock)
            {
                TextBlock item = e.Source as TextBlock;
                TextBlock item2 = (((sender as CIRTreeViewItem).Header as Grid).Children[2] as TextBlock);
                if (item == item2)
                {
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        (sender as CIRTreeViewItem).IsSelected = true;
                    }
                }
            }
        }
        /// <summary>
        /// Acts only when the clicked node is already the selected node and holds a module, so
        /// double-clicks on other nodes are ignored.
        /// </summary>
        private void node_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is CIRTreeViewItem && sender == tree.SelectedItem)
            {
                CIRTreeViewItem item = sender as CIRTreeViewItem;
                if (item.Tag is CData_Modul)
                {
                    // Looks for an open MDI child whose content is a graph monitor for this same
                    // module object; if one exists it is focused instead of opening a duplicate.
                    var count = Global.MainForm.MMdiManager.MMdiContainer.Children.Count;
                    for (int i = 0; i < count; i++)
                    {
                        MdiChild child = Global.MainForm.MMdiManager.MMdiContainer.Children[i];
                        if (child != null)
                        {
                            // Children whose content is not a UserControlGraphMoni come out as
                            // null here and are skipped.
                            UserControlGraphMoni win = child.Content as MoniWindowBase as UserControlGraphMoni;
                            if (win != null)
                            {
                                if (win.MModul == item.Tag)
                                {
                                    child.Focus();
                                    return;
                                }
                            }
                        }
                    }

                    // With no matching window open, the command runs with the module as its
                    // argument.
                    Commands.CMDNewGraphMoni.RunWithReport(item.Tag);
                }
            }

            e.Handled = true;
        }
      
        private void item_Expanded(object sender, RoutedEventArgs e)
        {
            CIRTreeViewItem item = sender as CIRTreeViewItem;
            

            // First expansion: the placeholder is removed, leaving zero items, which lets the
            // loading branch below run.
            if (item.Items.Count != 0 && item.Items[0] is Grid)
            {
                item.Items.Clear();//先加一个空的容器，点击后展开子的树，可以减少对内存的占用
            }

            // A node that loaded nothing stays empty and is reloaded on every later expansion; for
            // example, an app whose flow container opens as null is retried the next time it is
            // expanded.
            if (item.Items.Count == 0)
            {
                var tag = item.Tag;
                if (tag is ZalteVex.ZalteVex)
                {
                    // Apps are shown sorted by AppName.
                    foreach (var oneapp in zalteVex.DataContainer_App.Open().OrderBy(t => t.AppName).ToList())
                    {
                        this.AddOneNode(item, oneapp);
                    }
                }
                else if (tag is CData_App)
                {
                    CData_App app = tag as CData_App;
                    if (app.DataContainer_Flow.Open() == null)
                    {
                        return;
                    }

                    // Each app gets two new grouping nodes, Timer first and then Flow, both built
                    // from the same app.
                    CData_TCC floatproc = new CData_TCC(ETCCType.Timer, app);
                    this.AddOneNode(item, floatproc);

                    CData_TCC forthprocs = new CData_TCC(ETCCType.Flow, app);
                    this.AddOneNode(item, forthprocs);
                }
                else if (tag is CData_TCC)
                {
                    CData_TCC tcc = tag as CData_TCC;
                    // A grouping node with a null List stays empty.
                    if (tcc.List != null)
                    {
                        foreach (CData_Flow flowtcc in tcc.List)
                        {
                            this.AddOneNode(item, flowtcc);
                        }
                    }
                }
                else if (tag is CData_Flow)
                {
                    CData_Flow flow = tag as CData_Flow;

                    // A closed module container is opened first so GetRootModul has data. Display
                    // order comes from AddAllModulForFlow's sort, not from this call.
                    if (flow.DataContainer_Modul.OptionState == EOptionState.ostClose)
                    {
                        flow.DataContainer_Modul.Open().OrderBy(t => t.ModulName).ToList<CData_Modul>();
                    }

                    CData_Modul rootmodul = flow.DataContainer_Modul.GetRootModul();
                    if (rootmodul != null)
                    {
                        CIRTreeViewItem next = this.AddOneNode(item, rootmodul);
                        this.AddAllModulForFlow(next, rootmodul);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every descendant module at once, depth-first, with the children at each level
        /// sorted by ModulName. Example: root A with children C and B adds B and its whole subtree
        /// before C.
        /// </summary>
        private void AddAllModulForFlow(CIRTreeViewItem node, CData_Modul modul)
        {
            foreach (CData_Modul childmodul in modul.Parent.GetChildsModul(modul).OrderBy(t => t.ModulName).ToList())
            {
                CIRTreeViewItem next = this.AddOneNode(node, childmodul);
                this.AddAllModulForFlow(next, childmodul);
            }
        }

        /// <summary>
        /// Builds a fresh tree each time and replaces Content, so Reload drops all earlier nodes.
        /// Menus already stored in the fields are reused for the new nodes.
        /// </summary>
        private void InitTree()
        {
            tree = new CIRTreeView();
            tree.BorderThickness = new Thickness(0);
            this.Content = tree;
            this.AddOneNode(null, zalteVex);

            // Expanding loads the root's children through item_Expanded; collapsing hides them
            // again, but the loaded nodes stay in place.
            this.ExpandAll();
            this.CollapseAll();

            this.InitExpand();
        }

        /// <summary>
        /// Builds nothing; tree stays null until Reload is called.
        /// </summary>
        public ResourceTreeContent()
        {
        }

        public ResourceTreeContent(ZalteVex.ZalteVex mZalteVex)
        {
            this.zalteVex = mZalteVex;
            // A null source throws CIRException before any tree is built.
            if (this.zalteVex == null)
            {
                throw new CIRException("工程列表为空!");
            }

            InitTree();
        }

        public void Reload(ZalteVex.ZalteVex mZalteVex)
        {
            // Same null check as the constructor, then the tree is rebuilt from the new source.
            this.zalteVex = mZalteVex;
            if (this.zalteVex == null)
            {
                throw new CIRException("工程列表为空!");
            }

            InitTree();
        }
    }
    
    public class ResourceTreeExpander : CIRUI.CIRExpander
    {
        private void InitContext()
        {
            // The expander's only customisation is right-to-left flow direction.
            this.FlowDirection = FlowDirection.RightToLeft;
           
        }

        public ResourceTreeExpander()
        {
            InitContext();
        }
    }
    
    /// <summary>
    /// A headered form with three grid rows: the toolbar, a bordered search box, and the tree
    /// filling the remaining height.
    /// </summary>
    public class ResourceTreeModule : CIRHeaderedForm
    {
        private ResourceTreeContent mResourceTreeContent;
        public ResourceTreeContent MResourceTreeContent
        {
            get { return mResourceTreeContent; }
        }

        private Grid myGrid = new Grid();
        private ResourceTreeToolBar mResourceTreeToolBar = new ResourceTreeToolBar();
        private ResourceTreeSearchTextBlock mResourceTreeSearchTextBlock = new ResourceTreeSearchTextBlock();
        public ResourceTreeSearchTextBlock MResourceTreeSearchTextBlock
        {
            get { return mResourceTreeSearchTextBlock; }
        }

        private void ShowDescriptionButton_Click(object sender, EventArgs e)
        {
            CIRUI.CommandToolButton item = sender as CIRUI.CommandToolButton;
            // The tooltip text switches with the button's IsSelect state, and that state is passed
            // on as the tree's description mode.
            if (item.IsSelect)
            {
                item.ToolTip = "显示名称";
            }
            else
            {
                item.ToolTip = "显示备注";
            }
            mResourceTreeContent.IsShowDescription = item.IsSelect;
        }

        private void mResourceTreeSearchTextBlock_Entered(object sender, EventArgs e)
        {
            // Pressing Enter in the search box runs the search command with no arguments.
            Commands.CMDResourceTreeTextSearch.RunWithReport();
        }

        public ResourceTreeModule(object zaltevex)
            : base("解决方案资源管理器")
        {
            // The as cast turns anything that is not a ZalteVex into null, which makes
            // ResourceTreeContent throw.
            mResourceTreeContent = new ResourceTreeContent(zaltevex as ZalteVex.ZalteVex);
            mResourceTreeContent.ContextMenu = new ResourceTreeContextMenuTreeView();
            // The menus are set after the tree exists, so each setter's walk reaches the nodes
            // InitTree already loaded.
            mResourceTreeContent.MCIRContextMenuRoot = new ResourceTreeCIRContextMenuRoot();
            mResourceTreeContent.MCIRContextMenuApp = new ResourceTreeCIRContextMenuApp();
            mResourceTreeContent.MCIRContextMenuTCC = new ResourceTreeContextMenuTCC();
            mResourceTreeContent.MCIRContextMenuModul = new ResourceTreeCIRContextMenuModul();
            mResourceTreeContent.MCIRContextMenuModulRoot = new ResourceTreeCIRContextMenuModulRoot();

            this.myGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28) });
            this.myGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28) });
            this.myGrid.RowDefinitions.Add(new RowDefinition());

            this.mResourceTreeToolBar.SetValue(Grid.RowProperty, 0);
            this.myGrid.Children.Add(this.mResourceTreeToolBar);

            // The button starts selected to match the description mode set at the end of this
            // constructor.
            this.mResourceTreeToolBar.ShowDescriptionButton.IsSelect = true;
            this.mResourceTreeToolBar.ShowDescriptionButton.Click += ShowDescriptionButton_Click;

            Border border = new Border();
            border.Background = new SolidColorBrush(PubBase.base_SystemButtonColor());
            border.BorderThickness = new Thickness(0, 0, 0, 1);
            border.BorderBrush = Brushes.DarkGray;
            border.SetValue(Grid.RowProperty, 1);
            
            this.mResourceTreeSearchTextBlock.Margin = new Thickness(6, 4, 6, 3);
            border.Child = this.mResourceTreeSearchTextBlock;
            this.mResourceTreeSearchTextBlock.Entered += mResourceTreeSearchTextBlock_Entered;
            this.myGrid.Children.Add(border);

            this.mResourceTreeContent.SetValue(Grid.RowProperty, 2);
            this.myGrid.Children.Add(this.mResourceTreeContent);

            this.Content = this.myGrid;
            // Re-applies titles once setup is finished, using the description mode.
            mResourceTreeContent.IsShowDescription = true;
        }
    }
}
