/*
 * Builds the right-click menu for the module relation graph and refreshes it each time it opens,
 * using the module shown in the active designer document and the job selected in it. Navigation
 * items open another module designer through ShowModulDesignerJobRelation. The target can be the
 * flow's start module, the previous module, the module named by an include job, the start module
 * of a referenced flow, or a flow named by a monitcc job's parameter. The remaining items are
 * bound to shared commands. An event submenu is rebuilt on every opening to list the jobs linked
 * to a send or receive event job.
 */
using System;
using System.Collections.Generic;
using CIRUI;
using FensaNia;
using Designer;
using CIRResources;

namespace Designer
{
    /// <summary>
    /// 模块图 内容菜单
    /// </summary>
    class ContextMenuJobRelation : CIRContextMenu, IDisposable
    {
        /// <summary>
        /// Used as a temporary while the constructor adds command-bound items. Only the items whose
        /// state changes on opening keep their own fields.
        /// </summary>
        private CIRMenuItem item;
        private CIRMenuItem itemMainModul;
        private CIRMenuItem itemLastModul;
        private CIRMenuItem itemNextModul;
        private CIRMenuItem itemNextFlow;
        private CIRMenuItem itemNextTCC;

        private CIRMenuItem itemEventRef;

        /// <summary>
        /// Event container of the server node, read once when the menu is created. loadEventRef
        /// queries it for the jobs on the other side of an event.
        /// </summary>
        private ZalteVex.CDataContainer_EventInfo eventContainer = Global.ZalteVex.GetDataObject_SvrNode().DataContainer_EventInfo;

        public ContextMenuJobRelation()
        {
            // Items without a command get click handlers here. Their enabled and visible state is
            // set in ContextMenuJobRelation_Opened, not in the constructor.
            itemMainModul = new CIRMenuItem("主模块", null, ECommonICON.BMMainModule);
            this.Items.Add(itemMainModul);
            itemMainModul.Click += new System.Windows.RoutedEventHandler(itemMainModule_Click);

            itemLastModul = new CIRMenuItem("上级模块", null, ECommonICON.BMLastModul);
            this.Items.Add(itemLastModul);
            itemLastModul.Click += new System.Windows.RoutedEventHandler(itemLastModule_Click);

            itemNextModul = new CIRMenuItem("子模块", null, ECommonICON.NULLICON);
            this.Items.Add(itemNextModul);
            itemNextModul.Click += new System.Windows.RoutedEventHandler(itemNextModul_Click);

            itemNextFlow = new CIRMenuItem("子流程", null, ECommonICON.NULLICON);
            this.Items.Add(itemNextFlow);
            itemNextFlow.Click += new System.Windows.RoutedEventHandler(itemNextFlow_Click);

            itemNextTCC = new CIRMenuItem("模块视图", null, ECommonICON.NULLICON);
            this.Items.Add(itemNextTCC);
            itemNextTCC.Click += new System.Windows.RoutedEventHandler(itemNextTCC_Click);

            this.Items.Add(new CIRMenuSplider());

            // These items carry a command from Commands, so their action comes from that command
            // rather than from a handler in this class.
            item = new CIRMenuItem("运行作业", Commands.CMDShowRunTaskForm, ECommonICON.NULLICON, MainWindowCommandBinding.Common);
            this.Items.Add(item);

            item = new CIRMenuItem("到当前项", Commands.CMDRelationAndTreeToSelected, ECommonICON.BMRelationCurrItem);
            this.Items.Add(item);

            item = new CIRMenuItem("转到引用作业", Commands.CMDRelationGraphToDoneJobRef, ECommonICON.NULLICON);
            this.Items.Add(item);

            // Its children are filled in at open time by loadEventRef, which also decides whether
            // it is visible and enabled.
            itemEventRef = new CIRMenuItem("事件关联");
            this.Items.Add(itemEventRef);

            this.Items.Add(new CIRMenuSplider());

            item = new CIRMenuItem("删除节点", Commands.CMDDeleteOneJobWithEmptyGroup, ECommonICON.NULLICON, MainWindowCommandBinding.Common);
            this.Items.Add(item);

            item = new CIRMenuItem("切换代码", Commands.CMDShowModulXmlEditor, ECommonICON.BMModulCode);
            this.Items.Add(item);

            this.Items.Add(new CIRMenuSplider());

            item = new CIRMenuItem("当前节点属性", Commands.CMDShowPropertyForm, ECommonICON.BMJobAttribute);
            this.Items.Add(item);

            // State is recomputed on every opening because the active document and the selected
            // job can change between openings.
            this.Opened += new System.Windows.RoutedEventHandler(ContextMenuJobRelation_Opened);
        }

        void ContextMenuJobRelation_Opened(object sender, System.Windows.RoutedEventArgs e)
        {
            // The active document and its selected job are read afresh each time, so the menu
            // reflects what is selected when it pops up.
            var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;

            var job = document.MDataModul.DataContainer_Job.SelectedJob;

            // Sub-module navigation applies only to an include job, whose name is the name of the
            // target module.
            this.itemNextModul.IsEnabled = job.TypeName == "include";

            // The main-module and previous-module entries are disabled when the shown module is
            // already the flow's start module.
            this.itemMainModul.IsEnabled = document.MDataModul != document.MDataModul.Parent.Parent.StartModul;

            this.itemLastModul.IsEnabled = document.MDataModul != document.MDataModul.Parent.Parent.StartModul;

            // Unlike the module items, which are only disabled, the sub-flow item is hidden for
            // any job type other than flow.
            this.itemNextFlow.Visibility = job.TypeName == "flow" ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // Module view needs both a timer and a "monitcc" job; either alone hides it.
            this.itemNextTCC.Visibility = (document.MDataModul.Parent.Parent.MFlowType == ZalteVex.ETCCType.Timer && job.TypeName == "monitcc") ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            loadEventRef(job);
        }

        /// <summary>
        /// 加载事件关联作业
        /// </summary>
        private void loadEventRef(ZalteVex.CData_Job job)
        {
            // Cleared first so entries from a previous opening do not pile up.
            itemEventRef.Items.Clear();
            bool sendeventjob = job.TypeName.Equals(Global.ZalteVex.DataContainer_JobType.Sendevent.TypeName);
            bool receiveeventjob = job.TypeName.Equals(Global.ZalteVex.DataContainer_JobType.Recvevent.TypeName);

            // Only send and receive event jobs show the submenu. For any other job type it is
            // collapsed and left empty.
            if(!receiveeventjob && !sendeventjob)
            {
                this.itemEventRef.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }
            else
            {
                this.itemEventRef.Visibility = System.Windows.Visibility.Visible;
            }

            // Starts disabled and is enabled only when the lookup returns a list. A null list
            // keeps it disabled, while an empty list enables it with no entries.
            this.itemEventRef.IsEnabled = false;
            if(sendeventjob)
            {
                // A send job lists the jobs that receive its event.
                List<ZalteVex.CData_Job> list = eventContainer.GetReceiveJobs(job, FensaNia.ECIRSysType.Designer);
                if (list == null)
                {
                    return;
                }
                this.itemEventRef.IsEnabled = true;
                list.ForEach(j=> {
                    CIRMenuItem item = new CIRMenuItem();
                    itemEventRef.Items.Add(item);
                    // The header reads flow -> module -> job. For example, job J3 in module M2 of
                    // flow F1 shows "F1 -> M2 -> J3".
                    item.Header = string.Format(@"{0} -> {1} -> {2}",j.FlowName,j.ModulName,j.Name);
                    // Each click handler captures its own job j, so the entry opens the relation
                    // view for that job.
                    item.Click += (object s, System.Windows.RoutedEventArgs o) => {
                        Commands.CMDShowModulJobRelation.Run(j);
                    };
                });
            }
            else if(receiveeventjob)
            {
                // A receive job lists the jobs that send to it, with entries built the same way as
                // in the send branch.
                List<ZalteVex.CData_Job> list = eventContainer.GetSendJobs(job, FensaNia.ECIRSysType.Designer);
                if (list == null)
                {
                    return;
                }
                this.itemEventRef.IsEnabled = true;
                list.ForEach(j => {
                    CIRMenuItem item = new CIRMenuItem();
                    itemEventRef.Items.Add(item);
                    item.Header = string.Format(@"{0} -> {1} -> {2}", j.FlowName, j.ModulName, j.Name);
                    item.Click += (object s, System.Windows.RoutedEventArgs o) => {
                        Commands.CMDShowModulJobRelation.Run(j);
                    };
                });
            }
        }

        #region 内容菜单 主模块 上级模块 下级模块 下级流程 下级TCC
        void itemMainModule_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            var container = document.MDataModul.Parent;
            // Opens the start module of the flow that owns the shown module. Nothing happens if
            // the flow has none.
            if (container.Parent.StartModul!=null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(container.Parent.StartModul);
            }
        }

        void itemLastModule_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            // LastModul is the module to step back to. When it is null the click does nothing.
            var modul = document.MDataModul.LastModul;
            if (modul != null)
            {
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul);
            }
        }

        void itemNextModul_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            var job = document.MDataModul.DataContainer_Job.SelectedJob;
            // Repeats the type check made at opening time and also requires a plain job node.
            if (job.NodeAttr == ZalteVex.EJobNodeAttr.jnaJobNode && job.TypeName == "include")
            {
                // The job's grandparent is its module, and one level higher is the flow's module
                // container. The lookup therefore finds the module in the same flow whose name
                // equals the include job's name.
                var modul = job.Parent.Parent.Parent.GetByName(job.Name);
                if (modul == null)
                {
                    FensaNia.CIRMessageBox.ShowInfo("不存在模块" + job.Name);
                    return;
                }
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(modul);
            }
        }

        void itemNextFlow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            var job = document.MDataModul.DataContainer_Job.SelectedJob;
            if (job.NodeAttr == ZalteVex.EJobNodeAttr.jnaJobNode && job.TypeName == "flow")
            {
                // Walks five levels up, past the module and the flow, and looks up the flow named
                // by ProgName there. This search covers only that parent, unlike
                // itemNextTCC_Click, which searches all flows.
                var flow = job.Parent.Parent.Parent.Parent.Parent.GetByName(job.ProgName);
                if (flow == null)
                {
                    FensaNia.CIRMessageBox.ShowInfo("不存在引用容器: " + job.ProgName);
                    return;
                }
                Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(flow.StartModul);
            }
        }

        void itemNextTCC_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            var job = document.MDataModul.DataContainer_Job.SelectedJob;
            // Takes the first flow whose FlowName equals the job's parameter value, across every
            // flow returned by GetAllCData_Flow.
            var flow = Global.ZalteVex.GetAllCData_Flow().Find(c => { return c.FlowName == job.Para.value; });
            if (flow == null)
            {
                FensaNia.CIRMessageBox.ShowInfo("不存在流程" + job.Para.value);
                return;
            }
            Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(flow.StartModul);
        }
        #endregion

        #region IDisposable 成员

        public void Dispose()
        {
            this.itemMainModul = null;
            this.itemLastModul = null;
            this.item = null;
        }
        #endregion
    }
}
