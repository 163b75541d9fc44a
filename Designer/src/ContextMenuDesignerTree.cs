/*
 * Builds the context menu for a module's job node tree. It has items that expand or collapse the
 * selected node or the whole tree, the same module navigation items as the graph menu, and a few
 * items bound to shared Commands. The Opened handler enables items according to the active
 * DocumentContentModulDesigner's selected job and module. Each click handler looks up the active
 * document again when it runs, so the enabled flags are the only state kept between opening and
 * clicking.
 */
using ZalteVex;
using CIRUI;
using CIRResources;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace Designer
{
    internal class ContextMenuDesignerTree : CIRContextMenu
    {
        CIRUI.CIRMenuItem itemMainModul;
        CIRUI.CIRMenuItem itemLastModul;
        CIRUI.CIRMenuItem itemNextModul;

        /// <summary>
        /// Kept as fields because the Opened handler toggles them; the expand-all and collapse-all
        /// items are always enabled.
        /// </summary>
        CIRUI.CIRMenuItem itemSelectedNodeExpand;
        CIRUI.CIRMenuItem itemSelectedNodeCollapse;
        CIRUI.CIRMenuItem item;


        public ContextMenuDesignerTree()
            : base()
        {

            itemSelectedNodeExpand = new CIRUI.CIRMenuItem("展开选中节点", null, ECommonICON.BMResourceExpand);
            itemSelectedNodeExpand.Click += new RoutedEventHandler(itemExpand_Click);
            Items.Add(itemSelectedNodeExpand);

            itemSelectedNodeCollapse = new CIRUI.CIRMenuItem("收缩选中节点", null, ECommonICON.BMResourceCollapse);
            itemSelectedNodeCollapse.Click += new RoutedEventHandler(itemCollpse_Click   );
            Items.Add(itemSelectedNodeCollapse);
            Items.Add(new CIRUI.CIRMenuSplider());

            item = new CIRUI.CIRMenuItem("展开所有节点", null, ECommonICON.Refresh);
            item.Click += new RoutedEventHandler(itemExpandAll_Click);
            Items.Add(item);

            item = new CIRUI.CIRMenuItem("收缩所有节点", null, ECommonICON.Refresh);
            item.Click += new RoutedEventHandler(itemCollpseAll_Click);
            Items.Add(item);
            Items.Add(new CIRUI.CIRMenuSplider());

            itemMainModul = new CIRUI.CIRMenuItem("主模块", null, ECommonICON.BMMainModule);
            itemMainModul.Click += new RoutedEventHandler(itemMainModule_Click);
            Items.Add(itemMainModul);

            itemLastModul = new CIRUI.CIRMenuItem("上级模块", null, ECommonICON.BMLastModul);
            itemLastModul.Click += new RoutedEventHandler(itemLastModule_Click);
            Items.Add(itemLastModul);

            itemNextModul = new CIRUI.CIRMenuItem("子模块", null, ECommonICON.Refresh);
            itemNextModul.Click += new RoutedEventHandler(itemNextModul_Click);  
            Items.Add(itemNextModul);

            Items.Add(new CIRUI.CIRMenuSplider());

            item = new CIRUI.CIRMenuItem("切换代码", Commands.CMDShowModulXmlEditor, ECommonICON.BMModulCode);
            Items.Add(item);
            Items.Add(new CIRUI.CIRMenuSplider()); 

            item = new CIRUI.CIRMenuItem("到当前项", Commands.CMDRelationAndTreeToSelected, ECommonICON.BMRelationCurrItem);
            Items.Add(item);
            item = new CIRUI.CIRMenuItem("当前节点属性", Commands.CMDShowPropertyForm, ECommonICON.BMProperty);
            Items.Add(item);
    
            item = null;
            this.Opened += new RoutedEventHandler(ContextMenuJobRelation_Opened);
        }

        /// <summary>
        /// All three selection-dependent items start disabled and stay that way when nothing is
        /// selected. Expanding and collapsing the selected node are allowed only for nodes that are
        /// not job nodes. itemNextModul needs the opposite, a job node of type include. The main
        /// and last module items are disabled on the flow's start module.
        /// </summary>
        void ContextMenuJobRelation_Opened(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner form = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner);
            itemSelectedNodeExpand.IsEnabled = false;
            itemSelectedNodeCollapse.IsEnabled = false;
            itemNextModul.IsEnabled = false;

            CData_Job job = form.MDataModul.DataContainer_Job.SelectedJob;
            if (job != null)
            {
                itemSelectedNodeExpand.IsEnabled = job.NodeAttr != EJobNodeAttr.jnaJobNode;
                itemSelectedNodeCollapse.IsEnabled = job.NodeAttr != EJobNodeAttr.jnaJobNode;
                itemNextModul.IsEnabled = job.NodeAttr == EJobNodeAttr.jnaJobNode && job.TypeName == "include";
            }
            itemMainModul.IsEnabled = form.MDataModul != form.MDataModul.Parent.Parent.StartModul; 
            itemLastModul.IsEnabled = form.MDataModul != form.MDataModul.Parent.Parent.StartModul; 
        }

        /// <summary>
        /// Selecting the root first makes CollapseSelectedItemSubtree act on the whole tree. The
        /// two steps must stay in this order, and the root remains selected afterwards.
        /// </summary>
        void itemCollpseAll_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner form = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            form.ModulDesigner.TreeForm.MTreeView.RootNode.IsSelected = true;
            form.ModulDesigner.TreeForm.MTreeView.CollapseSelectedItemSubtree();
        }

        /// <summary>
        /// Uses the same root-then-subtree order as collapse all, expanding every node beneath the
        /// root.
        /// </summary>
        void itemExpandAll_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner form = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            form.ModulDesigner.TreeForm.MTreeView.RootNode.IsSelected = true;
            form.ModulDesigner.TreeForm.MTreeView.ExpandSelectedItemSubtree();
        }
        /// <summary>
        /// Acts on the current tree selection; the menu enables this item only for nodes that are
        /// not job nodes.
        /// </summary>
        void itemCollpse_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner form = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            form.ModulDesigner.TreeForm.MTreeView.CollapseSelectedItemSubtree();
        }
        void itemExpand_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner form = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            form.ModulDesigner.TreeForm.MTreeView.ExpandSelectedItemSubtree();
        }
        /// <summary>
        /// Opens the flow's start module when one is set.
        /// </summary>
        void itemMainModule_Click(object sender, RoutedEventArgs e)
        {
            CDataContainer_Modul parent = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).MDataModul.Parent;
            if (parent.Parent.StartModul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(parent.Parent.StartModul);
            }
        }
        /// <summary>
        /// Opens the current module's LastModul when it is not null.
        /// </summary>
        void itemLastModule_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner form = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            CData_Modul lastmodul = form.MDataModul.LastModul;
            if (lastmodul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(lastmodul);
            }
        }

        void itemNextModul_Click(object sender, RoutedEventArgs e)
        {
            // The include check is repeated on the selection at click time before the module is
            // resolved.
            CData_Job mJob = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).MDataModul.DataContainer_Job.SelectedJob;
            if (mJob.NodeAttr == EJobNodeAttr.jnaJobNode && mJob.TypeName == "include")
            {
                // The module is found by the job's Name in the module container, reached through
                // the job container and then the module.
                CData_Modul md = mJob.Parent.Parent.Parent.GetByName(mJob.Name);
                // The message is shown and ShowModulDesignerJobRelation is not called with the
                // null module.
                if (md == null)
                {
                    FensaNia.CIRMessageBox.ShowInfo("不存在模块" + mJob.Name);
                    return;
                }
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(md);
            }
        }

    }
}
