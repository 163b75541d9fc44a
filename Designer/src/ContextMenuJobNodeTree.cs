/*
 * Builds the right-click menu for a module designer's job node tree and refreshes which entries
 * apply each time the menu opens. The constructor creates the entries: expand or collapse the
 * selected node or the whole tree, jump to the start module, the previous module or an included
 * sub-module, an event-link submenu, and entries bound to commands. On each open, the handler
 * reads the active DocumentContentModulDesigner and its selected job to enable entries, then
 * rebuilds the event-link submenu from the shared event container. Each click handler looks up the
 * active document again, so it acts on whichever designer document is active at click time.
 */
using System.Collections.Generic;
using System.Windows;
using ZalteVex;
using FensaNia;
using CIRUI;
using CIRResources;

namespace Designer
{
    class ContextMenuJobNodeTree : CIRContextMenu
    {
        /// <summary>
        /// Reused as a scratch reference for entries that need no later state changes; after the
        /// constructor it holds only the last one built.
        /// </summary>
        private CIRMenuItem item;
        private CIRMenuItem itemMainModul;
        private CIRMenuItem itemLastModul;
        private CIRMenuItem itemNextModul;
        private CIRMenuItem itemSelectedNodeExpand;
        private CIRMenuItem itemSelectedNodeCollapse;
        private CIRMenuItem itemEventRef;

        /// <summary>
        /// Read once when the menu is constructed; it is the source of send/receive event links
        /// that loadEventRef turns into submenu entries.
        /// </summary>
        private CDataContainer_EventInfo eventContainer = Global.ZalteVex.GetDataObject_SvrNode().DataContainer_EventInfo;
        public ContextMenuJobNodeTree()
        {
            this.itemSelectedNodeExpand = new CIRMenuItem("展开选中节点", null, ECommonICON.BMResourceExpand);
            this.itemSelectedNodeExpand.Click += itemExpand_Click;
            Items.Add(this.itemSelectedNodeExpand);

            this.itemSelectedNodeCollapse = new CIRMenuItem("收缩选中节点", null, ECommonICON.BMResourceCollapse);
            this.itemSelectedNodeCollapse.Click += itemCollpse_Click;
            Items.Add(this.itemSelectedNodeCollapse);

            this.Items.Add(new CIRMenuSplider());

            this.item = new CIRMenuItem("展开所有节点", null, ECommonICON.Refresh);
            this.item.Click += itemExpandAll_Click;
            this.Items.Add(this.item);

            this.item = new CIRMenuItem("收缩所有节点", null, ECommonICON.Refresh);
            this.item.Click += itemCollpseAll_Click;
            this.Items.Add(this.item);

            this.Items.Add(new CIRMenuSplider());

            this.itemMainModul = new CIRMenuItem("主模块", null, ECommonICON.BMMainModule);
            this.itemMainModul.Click += itemMainModule_Click;
            this.Items.Add(this.itemMainModul);

            this.itemLastModul = new CIRMenuItem("上级模块", null, ECommonICON.BMLastModul);
            this.itemLastModul.Click += itemLastModule_Click;
            this.Items.Add(this.itemLastModul);

            // Has no click handler of its own: it is a parent whose children are rebuilt by
            // loadEventRef on every open.
            this.itemEventRef = new CIRMenuItem("事件关联");
            this.Items.Add(this.itemEventRef);

            this.Items.Add(new CIRMenuSplider());

            // Entries created with a command rely on the command's own handling instead of a Click
            // handler; only the delete entry also passes MainWindowCommandBinding.Common.
            this.item = new CIRMenuItem("删除节点", Commands.CMDDeleteOneJob, ECommonICON.Refresh, MainWindowCommandBinding.Common);
            this.Items.Add(this.item);

            this.item = new CIRMenuItem("切换代码", Commands.CMDShowModulXmlEditor, ECommonICON.BMModulCode);
            this.Items.Add(this.item);

            this.Items.Add(new CIRMenuSplider());

            this.itemNextModul = new CIRMenuItem("子模块", null, ECommonICON.Refresh);
            this.itemNextModul.Click += itemNextModul_Click;
            this.Items.Add(this.itemNextModul);

            this.item = new CIRMenuItem("当前节点属性", Commands.CMDShowPropertyForm, ECommonICON.BMProperty);
            this.Items.Add(this.item);

            // The enabling logic runs on Opened, not in the constructor, so it reflects the
            // selection at the moment the menu is shown.
            this.Opened += ContextMenuJobNodeTree_Opened;
        }

        void ContextMenuJobNodeTree_Opened(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            // Both module-navigation entries are disabled when the open module is the start module
            // of the container above its parent.
            this.itemMainModul.IsEnabled = (doc.MDataModul != doc.MDataModul.Parent.Parent.StartModul);
            this.itemLastModul.IsEnabled = (doc.MDataModul != doc.MDataModul.Parent.Parent.StartModul);
            // The selection-dependent entries are switched off first, so they stay off when no job
            // is selected.
            this.itemSelectedNodeExpand.IsEnabled = false;
            this.itemSelectedNodeCollapse.IsEnabled = false;
            this.itemNextModul.IsEnabled = false;
            CData_Job job = doc.MDataModul.DataContainer_Job.SelectedJob;
            if (job != null)
            {
                // Expand and collapse apply only to nodes whose NodeAttr is not jnaJobNode; the
                // sub-module entry needs a jnaJobNode of type "include", the same test
                // itemNextModul_Click repeats.
                this.itemSelectedNodeExpand.IsEnabled = job.NodeAttr != EJobNodeAttr.jnaJobNode;
                this.itemSelectedNodeCollapse.IsEnabled = job.NodeAttr != EJobNodeAttr.jnaJobNode;
                this.itemNextModul.IsEnabled = job.NodeAttr == EJobNodeAttr.jnaJobNode && job.TypeName == "include";
            }
            // Called even with a null job, so the submenu from the previous open is cleared and
            // hidden.
            loadEventRef(job);
        }

        /// <summary>
        /// Clears and hides the submenu first, so it stays hidden unless the job's TypeName equals
        /// the send-event or receive-event type name. A send job lists its receiving jobs and a
        /// receive job its sending jobs, each as "flow -&gt; module -&gt; job"; for example a
        /// sender with FlowName F1, ModulName M1 and Name J1 gives "F1 -&gt; M1 -&gt; J1". Clicking
        /// a child runs CMDShowModulJobRelation with that job.
        /// </summary>
        private void loadEventRef(CData_Job job)
        {
            this.itemEventRef.Items.Clear();
            this.itemEventRef.Visibility = Visibility.Collapsed;

            if (job == null) return;

            bool IsSendEvent = job.TypeName.Equals(Global.ZalteVex.DataContainer_JobType.Sendevent.TypeName);
            bool IsRecvEvent = job.TypeName.Equals(Global.ZalteVex.DataContainer_JobType.Recvevent.TypeName);

            if (!IsRecvEvent && !IsSendEvent) return;

            this.itemEventRef.Visibility = Visibility.Visible;
            // Shown but greyed until a lookup returns a list; a null result leaves it greyed with
            // no children, while an empty list enables it with nothing under it.
            this.itemEventRef.IsEnabled = false;

            if (IsSendEvent)
            {
                List<CData_Job> resJobs = eventContainer.GetReceiveJobs(job, ECIRSysType.Designer);
                if (resJobs == null)
                {
                    return;
                }
                this.itemEventRef.IsEnabled = true;
                resJobs.ForEach(j =>
                {
                    CIRMenuItem m = new CIRMenuItem();
                    this.itemEventRef.Items.Add(m);
                    m.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                    // The lambda captures the ForEach parameter, so each child opens its own job
                    // rather than the last one in the list.
                    m.Click += (s, o) => { Commands.CMDShowModulJobRelation.Run(j); };
                });

            }
            else if (IsRecvEvent)
            {
                List<CData_Job> SourceJobs = eventContainer.GetSendJobs(job, ECIRSysType.Designer);
                if (SourceJobs == null)
                {
                    return;
                }
                this.itemEventRef.IsEnabled = true;
                SourceJobs.ForEach(j =>
                {
                    CIRMenuItem m = new CIRMenuItem();
                    this.itemEventRef.Items.Add(m);
                    m.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                    m.Click += (s, o) => { Commands.CMDShowModulJobRelation.Run(j); };
                });
            }
        }

        /// <summary>
        /// Climbs from the module to its container and then to that container's parent to find the
        /// start module; nothing opens when no start module is set.
        /// </summary>
        private void itemMainModule_Click(object sender, RoutedEventArgs e)
        {
            CDataContainer_Modul modul = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).MDataModul.Parent;
            if (modul.Parent.StartModul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul.Parent.StartModul);
            }
        }

        /// <summary>
        /// Opens the module recorded as LastModul of the current module, if there is one.
        /// </summary>
        private void itemLastModule_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            if (doc.MDataModul.LastModul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(doc.MDataModul.LastModul);
            }
        }

        /// <summary>
        /// Re-reads the selected job and repeats the include test from the open handler. The target
        /// module is looked up by the job's Name in the container three Parent levels above the
        /// job; if none matches, an info box naming the missing module is shown and nothing opens.
        /// </summary>
        private void itemNextModul_Click(object sender, RoutedEventArgs e)
        {
            CData_Job job = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).MDataModul.DataContainer_Job.SelectedJob;
            if (job.NodeAttr == EJobNodeAttr.jnaJobNode && job.TypeName == "include")
            {
                CData_Modul mod = job.Parent.Parent.Parent.GetByName(job.Name);
                if (mod == null)
                {
                    FensaNia.CIRMessageBox.ShowInfo("不存在模块" + job.Name);
                    return;
                }
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(mod);
            }
        }

        /// <summary>
        /// Selecting the root node first makes the subtree command cover the whole tree; as a side
        /// effect the tree selection moves to the root.
        /// </summary>
        private void itemCollpseAll_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            doc.ModulDesigner.TreeForm.MTreeView.RootNode.IsSelected = true;
            doc.ModulDesigner.TreeForm.MTreeView.CollapseSelectedItemSubtree();
        }

        /// <summary>
        /// Same root-selection step as collapse-all, so expanding covers the whole tree and leaves
        /// the root selected.
        /// </summary>
        private void itemExpandAll_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            doc.ModulDesigner.TreeForm.MTreeView.RootNode.IsSelected = true;
            doc.ModulDesigner.TreeForm.MTreeView.ExpandSelectedItemSubtree();
        }

        /// <summary>
        /// Acts only on the node currently selected in the tree, without changing the selection.
        /// </summary>
        private void itemCollpse_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            doc.ModulDesigner.TreeForm.MTreeView.CollapseSelectedItemSubtree();
        }

        private void itemExpand_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            doc.ModulDesigner.TreeForm.MTreeView.ExpandSelectedItemSubtree();
        }
    }
}
