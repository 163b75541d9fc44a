/*
 * Context menu for the job-node tree on the graph monitoring page that is topmost in the MDI
 * container. Expand and collapse items handle their own clicks against that page's tree view,
 * while the module navigation, code, locate and attribute items are bound to shared commands. Each
 * time the menu opens, the Opened handler first disables the selection- and module-dependent
 * items, then re-enables them from the selected job and from whether the current module is the
 * start module. Handlers look the page up again through a property on every use instead of keeping
 * it.
 */
using CIRResources;
using CIRUI;

namespace Monitor.UI
{
    internal class ContextMenuDesignerTree : CommandContextMenu
    {
        #region 菜单项

        /// <summary>
        /// 主模块
        /// </summary>
        private CommandMenuItem itemMainModul;

        /// <summary>
        /// 上级模块
        /// </summary>
        private CommandMenuItem itemLastModul;

        /// <summary>
        /// 下级模块
        /// </summary>
        private CommandMenuItem itemNextModul;


        /// <summary>
        /// 展开所选节点
        /// </summary>
        private CommandMenuItem itemSelectedNodeExpand;

        /// <summary>
        /// 收缩所选节点
        /// </summary>
        private CommandMenuItem itemSelectedNodeCollapse;

        /// <summary>
        /// Reused holder for items that need no later state changes; only the module items and
        /// single-node items are kept as fields because Opened toggles them.
        /// </summary>
        private CommandMenuItem item;

        #endregion

        /// <summary>
        /// 当前选择模块绘图页
        /// </summary>
        private UserControlGraphMoni mCurrGraphMoni
        {
            get
            {
                // Looked up again on each access, so it yields null when no MDI child is open or
                // the top child's content is not a MoniWindowBase.
                WPF.MDI.MdiChild curr = Global.MainForm.MMdiManager.MMdiContainer.GetTopChild();
                if (curr == null)
                {
                    return null;
                }
                MoniWindowBase wind = curr.Content as MoniWindowBase;
                if (wind == null)
                {
                    return null;
                }

                // The as cast also yields null when the window is some other MoniWindowBase type.
                return wind as UserControlGraphMoni;
            }
        }

        #region 构造
        public ContextMenuDesignerTree()
        {
            #region 展开任务
            // Passing a null command means this item acts only through its Click handler, and its
            // enabled state comes solely from Opened.
            itemSelectedNodeExpand = new CommandMenuItem("展开选中节点", null, ECommonICON.BMNewItem);
            itemSelectedNodeExpand.Click += new System.Windows.RoutedEventHandler(itemExpand_Click);
            this.Items.Add(itemSelectedNodeExpand);
            #endregion

            #region 收缩任务
            itemSelectedNodeCollapse = new CommandMenuItem("收缩选中节点", null, ECommonICON.BMResourceRefresh);
            itemSelectedNodeCollapse.Click += new System.Windows.RoutedEventHandler(itemCollpse_Click);
            this.Items.Add(itemSelectedNodeCollapse);
            #endregion

            #region 分割线
            this.Items.Add(new CIRMenuSplider());
            #endregion

            item = new CommandMenuItem("展开所有节点", null, ECommonICON.BMFlowStart);
            item.Click += new System.Windows.RoutedEventHandler(itemExpandAll_Click);
            this.Items.Add(item);

            item = new CommandMenuItem("收缩所有节点", null, ECommonICON.BMFlowStart);
            item.Click += new System.Windows.RoutedEventHandler(itemCollpseAll_Click);
            this.Items.Add(item);

            #region 分割线
            this.Items.Add(new CIRMenuSplider());
            #endregion

            // These items act through their commands; the field reference exists so Opened can
            // enable or disable them.
            itemMainModul = new CommandMenuItem("主模块", Commands.CMDGraphMoniMainModul, ECommonICON.BMMainModule);
            this.Items.Add(itemMainModul);

            itemLastModul = new CommandMenuItem("上级模块", Commands.CMDGraphMoniLastModul, ECommonICON.BMLastModul);
            this.Items.Add(itemLastModul);

            itemNextModul = new CommandMenuItem("子模块", Commands.CMDGraphMoniNextModul, ECommonICON.BMFlowStart);
            this.Items.Add(itemNextModul);

            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("查看代码", Commands.CMDShowModulCode, ECommonICON.BMFlowStart);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());

            item = new CommandMenuItem("到当前项", Commands.CMDRelationAndTreeToSelected, ECommonICON.BMRelationCurrItem);
            this.Items.Add(item);
            item = new CommandMenuItem("当前节点属性", Commands.CMDShowJobAttribute, ECommonICON.BMFlowStart);
            this.Items.Add(item);

            // Items stay owned by the Items collection, so dropping the holder does not remove
            // them.
            item = null;
            // Opened runs on every showing, so item states follow the current selection and module
            // rather than those at construction.
            this.Opened += ContextMenuJobRelation_Opened;
        }

        /// <summary>
        /// 菜单打开事件
        /// </summary>
        private void ContextMenuJobRelation_Opened(object sender, System.Windows.RoutedEventArgs e)
        {
            // Everything starts disabled so that the early returns below, with no graph page or no
            // module, leave these items off.
            itemNextModul.IsEnabled = false;
            itemMainModul.IsEnabled = false;
            itemLastModul.IsEnabled = false;

            itemSelectedNodeExpand.IsEnabled = false;
            itemSelectedNodeCollapse.IsEnabled = false;
            itemNextModul.IsEnabled = false;

            if (mCurrGraphMoni == null)
            {
                return;
            }

            if (mCurrGraphMoni.MModul == null)
            {
                return;
            }

            // With no selected job the single-node and sub-module items stay disabled, but the
            // main and parent module items are still evaluated.
            ZalteVex.CData_Job job = mCurrGraphMoni.MModul.DataContainer_Job.SelectedJob;
            if (job != null)
            {
                // Only non-job nodes can be expanded or collapsed; a job node whose TypeName is
                // "include" instead enables the sub-module item, e.g. such a node disables expand
                // and collapse and enables sub-module.
                itemSelectedNodeExpand.IsEnabled = job.NodeAttr != ZalteVex.EJobNodeAttr.jnaJobNode;
                itemSelectedNodeCollapse.IsEnabled = job.NodeAttr != ZalteVex.EJobNodeAttr.jnaJobNode;
                itemNextModul.IsEnabled = job.NodeAttr == ZalteVex.EJobNodeAttr.jnaJobNode && job.TypeName == "include";
            }

            // Both items use the same test, so on the start module of its Parent.Parent both are
            // off and elsewhere both are on.
            itemMainModul.IsEnabled = (mCurrGraphMoni.MModul != mCurrGraphMoni.MModul.Parent.Parent.StartModul);
            itemLastModul.IsEnabled = (mCurrGraphMoni.MModul != mCurrGraphMoni.MModul.Parent.Parent.StartModul);
        }

        #endregion

        #region 展开、收缩所有节点

        private void itemCollpseAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Selecting the root first makes the subtree collapse cover the whole tree; it also
            // leaves the root as the selection afterwards.
            this.mCurrGraphMoni.MGraphMoniPage.MJobNodeTree.MTreeView.RootNode.IsSelected = true;
            this.mCurrGraphMoni.MGraphMoniPage.MJobNodeTree.MTreeView.CollapseSelectedItemSubtree();
        }

        private void itemExpandAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same order as collapse-all: the root must be selected before expanding, since the
            // expand acts on the selected item.
            this.mCurrGraphMoni.MGraphMoniPage.MJobNodeTree.MTreeView.RootNode.IsSelected = true;
            this.mCurrGraphMoni.MGraphMoniPage.MJobNodeTree.MTreeView.ExpandSelectedItemSubtree();
        }
        #endregion

        #region 单个节点
        //收缩节点
        private void itemCollpse_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Acts on whichever tree item is selected; Opened enables this item only when a
            // selected non-job node exists.
            this.mCurrGraphMoni.MGraphMoniPage.MJobNodeTree.MTreeView.CollapseSelectedItemSubtree();
        }

        /// <summary>
        /// 展开节点
        /// </summary>
        private void itemExpand_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.mCurrGraphMoni.MGraphMoniPage.MJobNodeTree.MTreeView.ExpandSelectedItemSubtree();
        }
        #endregion
    }
}
