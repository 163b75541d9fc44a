/*
 * Builds the right-click menu for a timer's graphic designer. The constructor adds a fixed set of
 * items, and some of them run shared commands directly. Each time the menu opens, the Opened
 * handler reads the active designer document. It then resets which navigation items are enabled
 * and rebuilds the "go to reference" and "load archive" submenus from the flow that owns the
 * current module. The click handlers read the active document again and open other module
 * designers through MAvalonDockCtl, so every handler assumes the active document is a
 * DocumentContentModulDesigner.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRResources;
using CIRUI;
using FensaNia;

namespace Designer
{
    /// <summary>
    /// 定时器图形设计器上下文菜单
    /// </summary>
    public class ContextMenuDesignerGraphForTimer : CIRContextMenu
    {
        /// <summary>
        /// Items kept as fields because the Opened handler changes their enabled state or refills
        /// their submenus on every opening.
        /// </summary>
        CIRMenuItem itemMainModul;
        CIRMenuItem itemLastModul;
        CIRMenuItem itemNextModul;
        CIRMenuItem itemRefTcc;
        CIRMenuItem itemArchive;

        /// <summary>
        /// Scratch reference used only while the constructor builds command items; it is set to
        /// null at the end.
        /// </summary>
        CIRMenuItem item;

        public ContextMenuDesignerGraphForTimer()
        {
            //进入主模块
            itemMainModul = new CIRMenuItem("主模块", null, ECommonICON.BMMainModule);
            itemMainModul.Click += new RoutedEventHandler(itemMainModule_Click);
            base.Items.Add(itemMainModul);
            //进入上级模块
            itemLastModul = new CIRMenuItem("上级模块", null, ECommonICON.BMLastModul);
            itemLastModul.Click += new RoutedEventHandler(itemLastModule_Click);
            base.Items.Add(itemLastModul);
            //进入子模块
            itemNextModul = new CIRMenuItem("子模块", null, ECommonICON.BMRelationNextActive);
            itemNextModul.Click += new RoutedEventHandler(itemNextModul_Click);
            base.Items.Add(itemNextModul);
            //分隔符
            base.Items.Add(new CIRMenuSplider());
            //装载归档
            itemArchive = new CIRMenuItem("装载归档...", null, ECommonICON.BMArchive);
            // No click handler here: its submenu entries are created by loadItemArchive each time
            // the menu opens.
            base.Items.Add(itemArchive);

            //编译控制容器
            base.Items.Add(new CIRMenuItem("编译", Commands.CMDCompileFlow, ECommonICON.BMCompileFlow, MainWindowCommandBinding.Common));
            //发布控制容器
            base.Items.Add(new CIRMenuItem("发布", Commands.CMDPublishFlow, ECommonICON.BMPublishFlow, MainWindowCommandBinding.Common));
            //分隔符
            base.Items.Add(new CIRMenuSplider());

            //转到引用
            itemRefTcc = new CIRMenuItem("转到引用...");
            // Submenu is filled per opening by loadItemRefTcc; the item itself has no command.
            base.Items.Add(itemRefTcc);

            //转到当前项
            item = new CIRMenuItem("转到当前项", Commands.CMDRelationAndTreeToSelected, ECommonICON.BMRelationCurrItem);
            base.Items.Add(item);
            //转到资源树位置
            item = new CIRMenuItem("转到资源树位置", Commands.CMDModulToResourceTree);
            base.Items.Add(item);

            //分隔符
            base.Items.Add(new CIRMenuSplider());
            //图形和代码恢复
            item = new CIRMenuItem("切换代码", Commands.CMDShowModulXmlEditor,ECommonICON.BMModulCode);
            base.Items.Add(item);
            //分隔符
            base.Items.Add(new CIRMenuSplider());
            //属性一级菜单
            base.Items.Add(new CIRMenuItem("模块属性", Commands.CMDShowModulPropertyForm, ECommonICON.BMModulAttribute));
            base.Items.Add(new CIRMenuItem("定时器属性", Commands.CMDShowFlowPropertyForm, ECommonICON.BMFlowAttribute));

            item = null;
            // Enabled states depend on the current selection, so they are computed on each opening
            // rather than once here.
            this.Opened += new RoutedEventHandler(ContextMenuJobRelation_Opened);
        }

        private void ContextMenuJobRelation_Opened(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner de = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            // Starts disabled so it stays off when no job is selected.
            itemNextModul.IsEnabled = false;
            CData_Job job = de.MDataModul.DataContainer_Job.SelectedJob;
            if (job != null)
            {
                // Only a job node whose type is "include" names a child module that
                // itemNextModul_Click can open.
                itemNextModul.IsEnabled = job.NodeAttr == EJobNodeAttr.jnaJobNode && job.TypeName == "include";
            }
            // MDataModul.Parent is the module container and Parent.Parent the flow; both upward
            // items are disabled while the start module itself is shown.
            itemMainModul.IsEnabled = !(de.MDataModul == de.MDataModul.Parent.Parent.StartModul);
            itemLastModul.IsEnabled = !(de.MDataModul == de.MDataModul.Parent.Parent.StartModul);

            // Both submenus are rebuilt from the owning flow, so they reflect data as it is at
            // opening time.
            loadItemRefTcc(de.MDataModul.Parent.Parent);
            loadItemArchive(de.MDataModul.Parent.Parent);
        }

        private void loadItemRefTcc(CData_Flow flow)
        {
            // Cleared first so entries from an earlier opening do not pile up.
            itemRefTcc.Items.Clear();
            // && binds tighter than ||, so a job matches if it is a "flow" job whose ProgName
            // equals the flow name, or a "monitcc" job whose Para.value equals it.
            List<CData_Job> jobs = Global.ZalteVex.GetAllCData_Job(true).FindAll(j => { return j.TypeName == "flow" && j.ProgName == flow.FlowName || j.TypeName == "monitcc" && j.Para.value == flow.FlowName; });
            // With no referencing jobs the parent item is disabled and its submenu stays empty.
            itemRefTcc.IsEnabled = jobs != null && jobs.Count > 0;
            if (itemRefTcc.IsEnabled)
            {
                jobs.ForEach(delegate(CData_Job j)
                {
                    CIRMenuItem item_ = new CIRMenuItem();
                    item_.Tag = j;
                    // The header shows the path to the referencing job, e.g. flow F1, module M2,
                    // job J3 gives "F1 -> M2 -> J3"; the job goes in Tag for subItem_Click.
                    item_.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                    item_.Click += new RoutedEventHandler(subItem_Click);
                    itemRefTcc.Items.Add(item_);
                });
            }
        }

        private void loadItemArchive(CData_Flow flow)
        {
            itemArchive.Items.Clear();
            // Archives are offered only while the flow is checked out and lists at least one
            // archive.
            itemArchive.IsEnabled = flow.IsCheckOut && flow.Archives != null && flow.Archives.Length > 0;
            if (itemArchive.IsEnabled)
            {
                foreach (string archive in flow.Archives)
                {
                    CIRMenuItem item = new CIRMenuItem(archive);
                    itemArchive.Items.Add(item);
                    // The foreach variable is a fresh variable on each pass in C# 5 and later, so
                    // each entry's lambda loads its own archive name.
                    item.Click += (s, e) =>
                    {
                        Commands.CMDLoadArchive.Run(archive);
                    };
                }
            }
        }

        /// <summary>
        /// Builds the same reference list as loadItemRefTcc, but from the active document's flow
        /// name, and shows a disabled "not referenced" entry instead of disabling the parent.
        /// </summary>
        private void itemRefTcc_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner de = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            itemRefTcc.Items.Clear();
            string flowname = de.MDataModul.Parent.Parent.FlowName;
            List<CData_Job> jobs = Global.ZalteVex.GetAllCData_Job(true).FindAll(j => { return j.TypeName == "flow" && j.ProgName == flowname || j.TypeName == "monitcc" && j.Para.value == flowname; });
            if (jobs == null || jobs.Count == 0)
            {
                CIRMenuItem item_ = new CIRMenuItem();
                item_.Header = "该控制容器未被引用";
                item_.IsEnabled = false;
                itemRefTcc.Items.Add(item_);
                return;
            }
            jobs.ForEach(delegate(CData_Job j)
            {
                CIRMenuItem item_ = new CIRMenuItem();
                item_.Tag = j;
                item_.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                item_.Click += new RoutedEventHandler(subItem_Click);
                itemRefTcc.Items.Add(item_);
            });
        }

        private void subItem_Click(object sender, RoutedEventArgs e)
        {
            CIRMenuItem item_ = sender as CIRMenuItem;
            CData_Job j = item_.Tag as CData_Job;
            // j.Parent.Parent is the module that holds the referencing job; its designer is opened
            // or brought forward and returned.
            DocumentContentModulDesigner de = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(j.Parent.Parent);
            // The job is looked up by name in the opened designer's own job container, selected
            // there and then scrolled into view.
            de.MDataModul.DataContainer_Job.SelectedJob = de.MDataModul.DataContainer_Job.GetByName(j.Name);
            de.ModulDesigner.RelationForm.ScrollToSelected();
        }

        void itemMainModule_Click(object sender, RoutedEventArgs e)
        {
            CDataContainer_Modul dcModul = (Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).MDataModul.Parent;
            // Does nothing if the flow has no start module.
            if (dcModul.Parent.StartModul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(dcModul.Parent.StartModul);
            }
        }

        void itemLastModule_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner de = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            if (de.MDataModul.LastModul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(de.MDataModul.LastModul);
            }
        }

        private void itemNextModul_Click(object sender, RoutedEventArgs e)
        {
            DocumentContentModulDesigner de = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            ZalteVex.CData_Job job = de.MDataModul.DataContainer_Job.SelectedJob;
            // This repeats the Opened-time check, so a click only acts on an include job node.
            if (job.NodeAttr == ZalteVex.EJobNodeAttr.jnaJobNode && job.TypeName == "include")
            {
                // Climbs job, job container, module, module container, then finds the sibling
                // module whose name equals the job's name.
                ZalteVex.CData_Modul modul = job.Parent.Parent.Parent.GetByName(job.Name);
                if (modul == null)
                {
                    CIRMessageBox.ShowInfo("不存在模块" + job.Name);
                    return;
                }
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul);
            }
        }
    }
}
