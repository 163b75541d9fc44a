/*
 * Shows a control flow as a tree and lets the user search it and expand or collapse parts of it.
 * Setting MFlow on FlowCustomTree rebuilds the tree. The flow root holds the start module, and
 * each module then gets its job tree first and its child modules after, built depth first. Module
 * and job nodes share one check-click handler that selects the node and marks it checked through
 * the base tree. Right-clicking a node's text selects it, so the context menu acts on that node.
 * FlowCustomTreeUserControl stacks a toolbar, a search box and the tree in a grid, and the search
 * box's Searched event passes its text to the tree's search.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalteVex;
using FensaNia;
using CIRResources;
using SImageManager = CIRResources.SImageManager;
using CIRUI;

namespace Monitor.UI
{
    /// <summary>
    /// 控制流定制树的类
    /// </summary>
    public class FlowCustomTree : CIRTreeView
    {
        /// <summary>
        /// 主模块树节点
        /// </summary>
        private CIRTreeViewItem itemMainModul;

        /// <summary>
        /// 控制流
        /// </summary>
        private CData_Flow mFlow;
        /// <summary>
        /// Assigning a non-null flow clears Items and then adds the new flow root, so only the
        /// latest flow tree is shown. Assigning null stores null and
        /// leaves the current tree on screen.
        /// </summary>
        public CData_Flow MFlow
        {
            get { return mFlow; }
            set
            {
                mFlow = value;
                //建立树
                if (mFlow != null)
                {
                    this.Items.Clear();
                    // LoadTree also replaces itemMainModul, so a later SetDefault targets the new
                    // flow's start module rather than the old one.
                    LoadTree(mFlow);
                }
            }
        }

        /// <summary>
        /// 节点选中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void item_CheckClick(object sender, EventArgs e)
        {
            // The sender is the module or job node whose CheckClick this class subscribed; any
            // other sender is ignored.
            CIRTreeViewItem item = sender as CIRTreeViewItem;
            if (item == null) return;
            // Selecting before SetCheckItem makes the checked node also the selected one, so the
            // selection-based menu and toolbar actions then work on it.
            item.IsSelected = true;
            SetCheckItem(item);
        }

        /// <summary>
        /// 加载根树
        /// </summary>
        /// <param name="flow">控制流</param>
        private void LoadTree(CData_Flow flow)
        {
            // The flow root carries the flow in Tag and gets no mouse-down or check handler,
            // unlike every node built beneath it.
            CIRTreeViewItem item1 = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMResourceNodeFlow).Source, flow.FlowName);
            item1.Tag = flow;
            this.Items.Add(item1);

            //构建最顶层节点
            CData_Modul modul = (item1.Tag as CData_Flow).StartModul;
            // The start module is the only module hung directly under the flow root; all other
            // modules are reached from it through GetChildsModul in LoadModulNode.
            itemMainModul = new CIRTreeViewItem(SImageManager.ImageManager.CommonICON(ECommonICON.BMMainModule).Source, modul.ModulName, true);
            itemMainModul.MouseDown += item_MouseDown;
            itemMainModul.MTextBlock.FontWeight = FontWeights.Bold;
            itemMainModul.MTextBlock.Foreground = new SolidColorBrush((Color)(ColorConverter.ConvertFromString("#666666")));
            itemMainModul.ToolTip = "主模块：" + itemMainModul.ToolTip;
            itemMainModul.Tag = modul;
            item1.Items.Add(itemMainModul);
            // The whole module and job subtree is filled before the root is selected and expanded
            // below, so that expansion reaches every node loaded here.
            LoadModulNode(itemMainModul);

            //第一个根节点(主控模块)选中
            this.RootNode.IsSelected = true;
            //选中节点展开
            base.ExpandSelectedItemSubtree();
        }

        /// <summary>
        /// 节点右键选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse events bubble through enclosing tree nodes, so comparing the source with this
            // node's own text block lets only the node under the pointer take the selection, and
            // only on a right-button press.
            CIRTreeViewItem item = sender as CIRTreeViewItem;
            //选中节点
            if (e.RightButton == MouseButtonState.Pressed && item.MTextBlock == e.Source)
            {
                item.IsSelected = true;
            }
        }

        /// <summary>        
        /// 加载模块树节点
        /// </summary>
        /// <param name="item"></param>
        private void LoadModulNode(CIRTreeViewItem item)
        {
            // Only module nodes are handled here; job nodes are built by LoadJobNodeToModul.
            if (item.Tag is CData_Modul)
            {
                // Jobs are added before child modules, so under each module its job tree comes
                // first and its submodules follow.
                LoadJobNodeToModul(item, null);

                CIRTreeViewItem subItem = null;
                CData_Modul modul = item.Tag as CData_Modul;
                // Child modules are fetched from the module's parent with the module itself as the
                // key. A null list leaves the node with no check handler and no module children,
                // and an empty list gives it the handler only.
                List<CData_Modul> list = modul.Parent.GetChildsModul(modul);  //获取所有子模块
                if (list != null)
                {
                    item.CheckClick += item_CheckClick;
                    if (list.Count > 0)
                    {
                        // IsTreeState is switched on only for nodes that actually receive children
                        // here, in both the module and the job branches.
                        item.IsTreeState = true;
                        foreach (CData_Modul childmodul in list)
                        {
                            subItem = new CIRTreeViewItem(
                                SImageManager.ImageManager.CommonICON(ECommonICON.BMMainModule).Source, childmodul.ModulName, true);
                            subItem.MouseDown += item_MouseDown;
                            subItem.MTextBlock.FontWeight = FontWeights.Bold;
                            subItem.MTextBlock.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                            subItem.ToolTip = "模块：" + subItem.ToolTip;
                            subItem.Tag = childmodul;
                            item.Items.Add(subItem);

                            // Recursion goes depth first and stops at modules whose child list is
                            // null or empty.
                            LoadModulNode(subItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 加载作业树节点
        /// </summary>
        /// <param name="item"></param>
        private void LoadJobNodeToModul(CIRTreeViewItem item, CTreeListNode<CData_Job> node)
        {
            //如果为模块，绑定作业树
            if (item.Tag is CData_Modul)
            {
                // Each module's job container yields a single root job node; a null root leaves
                // the module with no job nodes.
                CTreeListNode<CData_Job> rootNode = (item.Tag as CData_Modul).DataContainer_Job.RootNode();
                if (rootNode != null)
                {
                    //作业项
                    var subitem = GetJobItem(rootNode);
                    // If the root job's type name is unknown, GetJobItem returns null and the
                    // module gets no job nodes at all, including the root's descendants.
                    if (subitem == null) return;

                    item.IsTreeState = true;
                    item.CheckClick += item_CheckClick;
                    item.Items.Add(subitem);

                    //递归
                    LoadJobNodeToModul(subitem, rootNode);
                }
            }
            //如果为作业，构建树
            else if (item.Tag is CData_Job)
            {
                // In this branch node must be the tree-list node that produced item. The module
                // branch passes null because it never reads node.
                item.CheckClick += item_CheckClick;
                if (node.Children.Count > 0)
                {
                    item.IsTreeState = true;

                    // Children are visited in the order of the tree-list node's Children, so the
                    // displayed order follows the container.
                    foreach (CTreeListNode<CData_Job> child in node.Children)
                    {
                        //作业树
                        var subitem = GetJobItem(child);
                        // A child of unknown type is skipped together with its whole subtree, and
                        // its siblings are still added. For example, children of types serial,
                        // unknown and parallel give two nodes.
                        if (subitem == null) continue;
                        item.Items.Add(subitem);

                        //递归
                        LoadJobNodeToModul(subitem, child);
                    }
                }
            }
        }


        /// <summary>
        /// 构建作业树节点
        /// </summary>
        /// <param name="jrn"></param>
        /// <returns></returns>
        private CIRTreeViewItem GetJobItem(CTreeListNode<CData_Job> jrn)
        {
            // The node kind comes from the job's TypeName. The names serial and parallel get
            // built-in icons, gray text and a tooltip prefix, and any other name is looked up in
            // the job type container for its icon.
            CIRTreeViewItem item = null;
            if (jrn.Data.TypeName == "serial")
            {
                item = new CIRTreeViewItem(SImageManager.ImageManager.GetJobTreeImageDefault(EJobNodeImageType.Serial).Source, jrn.Data.Name, true);
                item.MTextBlock.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                item.ToolTip = "串行节点：" + item.ToolTip;
            }
            else if (jrn.Data.TypeName == "parallel")
            {
                item = new CIRTreeViewItem(SImageManager.ImageManager.GetJobTreeImageDefault(EJobNodeImageType.Parallel).Source, jrn.Data.Name, true);
                item.MTextBlock.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#666666"));
                item.ToolTip = "并行节点：" + item.ToolTip;
            }
            else
            {
                CData_JobType type = SDataContainerJobType.MCDataContainer_JobType.GetByName(jrn.Data.TypeName);
                // Callers treat a null here as the signal to drop this job and everything under
                // it.
                if (type == null) return null;

                item = new CIRTreeViewItem(type.TreeICONSource, jrn.Data.Name, true);
            }
            // Tag holds the job data itself, not the tree-list node; the tree-list node only
            // travels through the recursion in LoadJobNodeToModul.
            item.Tag = jrn.Data;
            item.MouseDown += item_MouseDown;//添加右键选中触发

            return item;
        }

        /// <summary>
        /// 获取树节点右键菜单
        /// </summary>
        /// <returns></returns>
        private CommandContextMenu GetTreeContextMenu()
        {
            // The first two entries act on the current selection. The two after the separator
            // first select the root node, so using them also moves the selection to the root.
            CommandContextMenu menu = new CommandContextMenu();

            //展开节点菜单
            CommandMenuItem cmdDeposit = new CommandMenuItem("展开选中节点", null, ECommonICON.BMResourceExpand);
            menu.Items.Add(cmdDeposit);
            cmdDeposit.Click += new RoutedEventHandler((sender, e) => { base.ExpandSelectedItemSubtree(); });
            //折叠节点菜单
            CommandMenuItem cmdDepositBack = new CommandMenuItem("收缩选中节点", null, ECommonICON.BMResourceCollapse);
            menu.Items.Add(cmdDepositBack);
            cmdDepositBack.Click += new RoutedEventHandler((sender, e) => { base.CollapseSelectedItemSubtree(); });

            menu.Items.Add(new CIRMenuSplider());

            //展开节点菜单
            CommandMenuItem cmdExpandAll = new CommandMenuItem("展开所有节点", null, ECommonICON.BMResourceExpand);
            menu.Items.Add(cmdExpandAll);
            cmdExpandAll.Click += new RoutedEventHandler((sender, e) => { base.RootNode.IsSelected = true; base.ExpandSelectedItemSubtree(); });
            //折叠节点菜单
            CommandMenuItem cmdCollapseAll = new CommandMenuItem("收缩所有节点", null, ECommonICON.BMResourceExpand);
            menu.Items.Add(cmdCollapseAll);
            cmdCollapseAll.Click += new RoutedEventHandler((sender, e) => { base.RootNode.IsSelected = true; base.CollapseSelectedItemSubtree(); });

            return menu;
        }


        /// <summary>
        /// 设置树选中项为主控模块
        /// </summary>
        public void SetDefault()
        {
            // Must run after MFlow has been given a non-null flow, because itemMainModul is only
            // created by LoadTree.
            this.itemMainModul.IsChecked = true;
            this.itemMainModul.IsSelected = true;
            // These are the same steps a user's check click on the start module would take, plus
            // setting IsChecked directly.
            SetCheckItem(this.itemMainModul);
        }

        /// <summary>
        /// The context menu is built once per tree and survives MFlow changes, since its entries
        /// only use RootNode and the current selection.
        /// </summary>
        public FlowCustomTree()
            : base()
        {
            //右键菜单
            this.ContextMenu = GetTreeContextMenu();
        }
    }



    /// <summary>
    /// 搜索框
    /// </summary>
    public class FlowCustomTreeSearcher : CIRToolBarTextBox
    {
        /// <summary>
        /// The placeholder is stored as real Text, so Text alone cannot tell an empty box from the
        /// prompt; the focus and key handlers test this flag instead. Setting it to false always
        /// empties the text.
        /// </summary>
        private bool IsPrompt
        {
            get { return isPrompt; }
            set
            {
                isPrompt = value;
                if (isPrompt)
                {
                    this.Text = "请输入查询文本";
                    this.FontStyle = FontStyles.Italic;
                    this.Foreground = Brushes.Gray;
                }
                else
                {
                    this.Text = "";
                    this.FontStyle = FontStyles.Normal;
                    this.Foreground = Brushes.Black;
                }
            }
        }
        private bool isPrompt;

        /// <summary>
        /// 搜索事件
        /// </summary>       
        public event EventHandler Searched;

        /// <summary>
        /// Restores the placeholder only when the box was left empty; typed text is kept.
        /// </summary>
        private void ResourceTreeSearchTextBlock_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
                IsPrompt = true;
        }

        /// <summary>
        /// Clears the placeholder on focus so that typing starts from an empty box.
        /// </summary>
        private void ResourceTreeSearchTextBlock_GotFocus(object sender, RoutedEventArgs e)
        {
            if (IsPrompt)
                IsPrompt = false;
        }

        private void ResourceTreeSearchTextBlock_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Return is ignored while the prompt shows, so the placeholder is never searched for.
            // Otherwise each Return raises Searched, and subscribers read the text from the
            // sender.
            if (e.Key == Key.Return && !IsPrompt)
            {
                if (Searched != null)
                {
                    Searched(this, EventArgs.Empty);
                }
                // Focus is put back on the box after all subscribers have run.
                this.Focus();
            }
        }

        public FlowCustomTreeSearcher()
            : base()
        {
            this.FontFamily = new System.Windows.Media.FontFamily("微软雅黑");
            // The box starts in prompt state, so Return does nothing until the box has been
            // focused once.
            IsPrompt = true;

            this.PreviewKeyUp += new KeyEventHandler(ResourceTreeSearchTextBlock_PreviewKeyUp);
            this.GotFocus += new RoutedEventHandler(ResourceTreeSearchTextBlock_GotFocus);
            this.LostFocus += new RoutedEventHandler(ResourceTreeSearchTextBlock_LostFocus);
        }
    }

    /// <summary>
    /// 定制树操作工具栏
    /// </summary>
    public class FlowCustomTreeToolBar : CIRToolBar
    {
        /// <summary>
        /// 初始化工具栏
        /// </summary>
        private void InitToolBar()
        {
            //刷新
            CommandToolButton btnRefresh = base.AddCommandToolButton(null, ECommonICON.BMResourceRefresh, "刷新");
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            //分割
            this.AddChild(new UserControlSeparator());
            //全部展开
            CommandToolButton btnExpand = base.AddCommandToolButton(null, ECommonICON.BMResourceExpand, "展开");
            btnExpand.Click += new EventHandler(btnExpand_Click);
            //全部折叠
            CommandToolButton btnCollpse = base.AddCommandToolButton(null, ECommonICON.BMResourceCollapse, "折叠");
            btnCollpse.Click += new EventHandler(btnCollpse_Click);
        }

        /// <summary>
        /// 全部折叠
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnCollpse_Click(object sender, EventArgs e)
        {
            // Collapses only the subtree of the tree's currently selected node, so the result
            // depends on the selection.
            mTree.CollapseSelectedItemSubtree();
        }

        /// <summary>
        /// 全部展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnExpand_Click(object sender, EventArgs e)
        {
            // Expands only the subtree of the selected node, in the same way as the collapse
            // button.
            mTree.ExpandSelectedItemSubtree();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRefresh_Click(object sender, EventArgs e)
        {

        }

        public FlowCustomTreeToolBar()
            : base()
        {
            this.InitToolBar();
        }

        /// <summary>
        /// This is the tree the expand and collapse buttons act on; only the constructor that takes
        /// a tree sets it.
        /// </summary>
        private CIRTreeView mTree;
        public FlowCustomTreeToolBar(FlowCustomTree tree)
            : base()
        {
            this.mTree = tree;
            this.InitToolBar();
        }
    }

    /// <summary>
    /// 控制流定制树控件
    /// </summary>
    public class FlowCustomTreeUserControl : UserControl
    {
        /// <summary>
        /// Created at field initialization so it already exists when the constructor hands it to
        /// the toolbar and places it in the grid.
        /// </summary>
        private FlowCustomTree mFlowCustomTree = new FlowCustomTree();

        /// <summary>
        /// 控制流定制树图
        /// </summary>
        public FlowCustomTree MFlowCustomTree
        {
            get { return mFlowCustomTree; }
        }

        /// <summary>
        /// 控制流定制树工具栏
        /// </summary>
        private FlowCustomTreeToolBar mFlowCustomTreeToolBar;

        public CData_Flow MFlow
        {
            // Write-only pass-through: assigning here rebuilds the inner tree exactly as assigning
            // MFlow on FlowCustomTree does.
            set { mFlowCustomTree.MFlow = value; }
        }

        /// <summary>
        /// 搜索触发事件
        /// </summary>
        private void mFlowCustomTreeSearcher_Searched(object sender, EventArgs e)
        {
            // The sender is the searcher created in the constructor, and its Text goes unchanged
            // to the base tree's SearchItem.
            FlowCustomTreeSearcher tb = sender as FlowCustomTreeSearcher;
            mFlowCustomTree.SearchItem(tb.Text);
        }

        public FlowCustomTreeUserControl()
            : base()
        {
            this.BorderThickness = new Thickness(0, 0, 1, 1);
            this.BorderBrush = Brushes.Gray;

            Grid mGrid = new Grid();
            this.Content = mGrid;

            // Row 0 has zero height, so the toolbar placed in it takes no space. Row 1 gives 28
            // units to the search box, and row 2 gives the tree the rest; in a 400-unit-high
            // control, for example, the tree gets 372.
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(28) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });


            //mCIRToolBar
            mFlowCustomTreeToolBar = new FlowCustomTreeToolBar(mFlowCustomTree);

            mGrid.Children.Add(mFlowCustomTreeToolBar);
            Grid.SetRow(mFlowCustomTreeToolBar, 0);

            //搜索border
            Border border = new Border()
            {
                Background = new SolidColorBrush(PubBase.base_SystemButtonColor()),
                BorderThickness = new Thickness(0, 0, 0, 1),
                BorderBrush = Brushes.DarkGray,
            };
            mGrid.Children.Add(border);
            Grid.SetRow(border, 1);

            // No field keeps the searcher; it is reached only through the Searched subscription
            // made below.
            FlowCustomTreeSearcher tb = new FlowCustomTreeSearcher() { Margin = new Thickness(6, 4, 6, 3) };
            border.Child = tb;

            //tree
            mGrid.Children.Add(mFlowCustomTree);
            Grid.SetRow(mFlowCustomTree, 2);

            // Subscribed last, once the layout is built; since the searcher starts in prompt
            // state, no search can fire before the user types and presses Return.
            tb.Searched += new EventHandler(mFlowCustomTreeSearcher_Searched);
        }
    }
}
