/*
 * Builds the context menu for a module's job relation graph and refreshes it each time it opens.
 * The constructor adds fixed items, some wired to local click handlers and some bound to shared
 * Commands. The Opened handler reads the active DocumentContentModulDesigner, sets which module
 * navigation items are enabled, and rebuilds two submenus: jobs elsewhere that reference this
 * flow, and the flow's archives. Each click handler reads the active document again when it runs
 * instead of keeping state from the moment the menu opened.
 */
using System;
using System.Collections.Generic;
using ZalteVex;
using CIRUI;
using CIRResources;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace Designer
{
    public class ContextMenuDesignerGraph : CIRContextMenu
    {
        /// <summary>
        /// These are kept as fields because the Opened handler changes their enabled state or
        /// rebuilds their children; the other items are only added to Items.
        /// </summary>
        CIRUI.CIRMenuItem itemMainModul;
        CIRUI.CIRMenuItem itemLastModul;
        CIRUI.CIRMenuItem itemNextModul;
        CIRUI.CIRMenuItem itemRefTcc;
        CIRUI.CIRMenuItem itemArchive;
        /// <summary>
        /// A scratch reference reused while several items are built in the constructor and set to
        /// null at its end; those items stay reachable through Items.
        /// </summary>
        CIRUI.CIRMenuItem item;

        public ContextMenuDesignerGraph()
            : base()
        {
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

            // Has no click handler of its own; loadItemArchive creates its children on every
            // opening.
            itemArchive = new CIRUI.CIRMenuItem("装载归档...", null, ECommonICON.BMArchive);
            Items.Add(itemArchive);
            Items.Add(new CIRUI.CIRMenuItem("编译", Commands.CMDCompileFlow, ECommonICON.BMCompileFlow, MainWindowCommandBinding.Common));
            Items.Add(new CIRUI.CIRMenuItem("发布", Commands.CMDPublishFlow, ECommonICON.BMPublishFlow, MainWindowCommandBinding.Common));
            Items.Add(new CIRUI.CIRMenuSplider());
            Items.Add(new CIRUI.CIRMenuItem("签入", Commands.CMDFlowCheckInFromRelation, ECommonICON.BMFlowCheckIn, MainWindowCommandBinding.Common));
            Items.Add(new CIRUI.CIRMenuItem("签出", Commands.CMDFlowCheckOutFromRelation, ECommonICON.BMFlowCheckOut, MainWindowCommandBinding.Common));
            Items.Add(new CIRUI.CIRMenuSplider());

            itemRefTcc = new CIRUI.CIRMenuItem("转到引用...");
            Items.Add(itemRefTcc);
            item = new CIRUI.CIRMenuItem("转到当前项", Commands.CMDRelationAndTreeToSelected, ECommonICON.BMRelationCurrItem);
            Items.Add(item);
            // The cast makes null bind to a CommandBinding-typed third parameter, so this item
            // gets neither an icon nor a binding, unlike its neighbours.
            item = new CIRUI.CIRMenuItem("转到资源树位置", Commands.CMDModulToResourceTree, (System.Windows.Input.CommandBinding)null);
            Items.Add(item);
            Items.Add(new CIRUI.CIRMenuSplider());

            item = new CIRUI.CIRMenuItem("切换代码", Commands.CMDShowModulXmlEditor, ECommonICON.BMModulCode);
            Items.Add(item);
            Items.Add(new CIRUI.CIRMenuSplider()); 
            Items.Add(new CIRUI.CIRMenuItem("模块属性", Commands.CMDShowModulPropertyForm, ECommonICON.BMModulAttribute));
            Items.Add(new CIRUI.CIRMenuItem("流程属性", Commands.CMDShowFlowPropertyForm, ECommonICON.BMFlowAttribute)); 
            item = null;
            this.Opened += new RoutedEventHandler(ContextMenuJobRelation_Opened);
        }

        /// <summary>
        /// itemNextModul starts disabled and is enabled only for a selected job node of type
        /// include, so it stays off when nothing is selected. The main and last module items are
        /// disabled while the open module is its flow's start module. MDataModul.Parent is the
        /// module container, and its Parent is the flow.
        /// </summary>
        void ContextMenuJobRelation_Opened(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner form = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner);
            itemNextModul.IsEnabled = false;
            CData_Job job = form.MDataModul.DataContainer_Job.SelectedJob;
            if (job != null)
            {
                itemNextModul.IsEnabled = job.NodeAttr == EJobNodeAttr.jnaJobNode && job.TypeName == "include";
            }
            itemMainModul.IsEnabled = form.MDataModul != form.MDataModul.Parent.Parent.StartModul;
            itemLastModul.IsEnabled = form.MDataModul != form.MDataModul.Parent.Parent.StartModul;   
            
            // Both submenus are rebuilt from the open module's flow on every opening, so they
            // follow changes made since the last one.
            loadItemRefTcc(form.MDataModul.Parent.Parent);
            loadItemArchive(form.MDataModul.Parent.Parent);
        }

        private void loadItemRefTcc(CData_Flow flow)
        {
            // Clearing first keeps repeated openings from stacking duplicate children.
            this.itemRefTcc.Items.Clear();
            // Two kinds of reference match. One is a flow job whose ProgName names this flow. The
            // other is a monitcc job whose Para.value names it. For flow A, a flow job with
            // ProgName A in any module is listed, and so is a monitcc job whose parameter value is
            // A.
            List<CData_Job> mFind = Global.ZalteVex.GetAllCData_Job(true).FindAll(
                delegate(CData_Job j)
                {
                    return (j.TypeName == "flow" && j.ProgName == flow.FlowName) ||
                        (j.TypeName == "monitcc" && j.Para.value == flow.FlowName);
                });
            // The parent item is disabled when nothing matches, so an empty submenu is never
            // offered.
            itemRefTcc.IsEnabled = (mFind != null && mFind.Count > 0);
            if (itemRefTcc.IsEnabled)
            {
                mFind.ForEach(
                    delegate(CData_Job j)
                    {
                        CIRMenuItem item = new CIRMenuItem();
                        // The job goes into Tag so subItem_Click can get it back without parsing
                        // the header.
                        item.Tag = j;
                        item.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                        item.Click += new RoutedEventHandler(subItem_Click);
                        this.itemRefTcc.Items.Add(item); 
                    }
                    );
            }
        }
        private void loadItemArchive(CData_Flow flow)
        {
            this.itemArchive.Items.Clear();
            // Archives are offered only while the flow is checked out and has at least one entry;
            // a null or empty array disables the item.
            this.itemArchive.IsEnabled = flow.IsCheckOut && flow.Archives != null && flow.Archives.Length!=0;
            if (this.itemArchive.IsEnabled)
            {
                foreach (String archive in flow.Archives)
                {
                    CIRMenuItem item = new CIRMenuItem(archive);
                    this.itemArchive.Items.Add(item);
                    // The lambda captures the per-iteration foreach variable, so each child runs
                    // CMDLoadArchive with its own archive string.
                    item.Click += new RoutedEventHandler(
                        (object s, RoutedEventArgs e) =>
                        {
                            Commands.CMDLoadArchive.Run(archive);
                        });
                }
            }

        }
        /// <summary>
        /// Opens the designer for the referencing job's module (job.Parent.Parent). It then looks
        /// the job up by name in the returned document's job container instead of reusing the
        /// tagged object, and selects it. The selection has to be in place before ScrollToSelected
        /// runs.
        /// </summary>
        void subItem_Click(object sender, RoutedEventArgs e)
        {
            CData_Job job = (sender as CIRMenuItem).Tag as CData_Job;
            DocumentContentModulDesigner form = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(job.Parent.Parent);
            form.MDataModul.DataContainer_Job.SelectedJob =form.MDataModul.DataContainer_Job.GetByName(job.Name);
            form.ModulDesigner.RelationForm.ScrollToSelected();
        }
        /// <summary>
        /// Opens the flow's start module; does nothing when the flow has none.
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
        /// Opens the current module's LastModul, or does nothing when it is null.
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
        /// <summary>
        /// 子模块跳转
        /// </summary>
        void itemNextModul_Click(object sender, RoutedEventArgs e)
        {
            // The include check from the Opened handler is repeated on the selection current at
            // click time.
            CData_Job mJob = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).MDataModul.DataContainer_Job.SelectedJob;
            if (mJob.NodeAttr == EJobNodeAttr.jnaJobNode && mJob.TypeName == "include")
            {
                // The job's Name is the target module's name. It is looked up three Parent steps
                // up: job container, then module, then module container.
                CData_Modul md = mJob.Parent.Parent.Parent.GetByName(mJob.Name);
                // The missing module is reported, and null is not passed on.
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
