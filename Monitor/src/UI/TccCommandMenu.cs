/*
 * Builds the command menu for a controller (TCC), whose labels and extra items depend on its type.
 * The constructors choose among three layouts. The generic layout has only start/stop,
 * reload/reset, pause and parallelism items. The timer and flow layouts add, through BaseMethod, a
 * graph view item, a "go to reference" submenu, a resource-tree position item, variables, the
 * dispatch log and attributes. Every command is bound to mTcc, which stays null unless a non-null
 * flow was passed in.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ZalteVex;
using CIRResources;
using CIRUI;

namespace Monitor.UI
{
    public class TccCommandMenu : CommandMenu
    {
        /// <summary>
        /// Null for the default and type-only constructors, so their items carry a null parameter
        /// and the reference lookup falls back to the selected flow.
        /// </summary>
        private CData_Flow mTcc;
        private CommandMenuItem item;

        //容器通用
        private void InitCommand()
        {
            // The generic layout does not call BaseMethod, so it has no view, reference or
            // variable items.
            item = new CommandMenuItem("启动控制器", Commands.CMDFlowStart, mTcc, ECommonICON.BMFlowStart)
            { InputGestureText = "Ctrl+R" };
            this.Items.Add(item);
            item = new CommandMenuItem("停止控制器", Commands.CMDFlowStop, mTcc, ECommonICON.BMFlowStop);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("重载控制器", Commands.CMDFlowReload, mTcc, ECommonICON.BMFlowReload);
            this.Items.Add(item);
            item = new CommandMenuItem("重置控制器", Commands.CMDFlowReset, mTcc, ECommonICON.BMFlowReset);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("暂停控制器", Commands.CMDFlowPause, mTcc, ECommonICON.BMFlowPause);
            this.Items.Add(item);
            item = new CommandMenuItem("取消暂停", Commands.CMDFlowUnPause, mTcc, ECommonICON.BMFlowUnPause);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("修改并行度", Commands.CMDFlowParallel, mTcc, ECommonICON.BMFlowParallel) { InputGestureText = "Ctrl+P" };
            this.Items.Add(item);
        }

        //定时器
        private void InitTimerCommand()
        {
            // Runs the same commands as the generic layout under timer labels, then appends the
            // shared items.
            item = new CommandMenuItem("启动定时器", Commands.CMDFlowStart, mTcc, ECommonICON.BMFlowStart)
            { InputGestureText = "Ctrl+R" };
            this.Items.Add(item);
            item = new CommandMenuItem("停止定时器", Commands.CMDFlowStop, mTcc, ECommonICON.BMFlowStop);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("重载定时器", Commands.CMDFlowReload, mTcc, ECommonICON.BMFlowReload);
            this.Items.Add(item);
            item = new CommandMenuItem("重置定时器", Commands.CMDFlowReset, mTcc, ECommonICON.BMFlowReset);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("暂停定时器", Commands.CMDFlowPause, mTcc, ECommonICON.BMFlowPause);
            this.Items.Add(item);
            item = new CommandMenuItem("取消暂停", Commands.CMDFlowUnPause, mTcc, ECommonICON.BMFlowUnPause);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("修改并行度", Commands.CMDFlowParallel, mTcc, ECommonICON.BMFlowParallel) { InputGestureText = "Ctrl+P" };
            this.Items.Add(item);
            BaseMethod();
        }

        //流程
        private void InitFlowCommand()
        {
            // Flow layout: the same commands under flow labels plus a flow customisation item,
            // then the shared items.
            item = new CommandMenuItem("启动流程", Commands.CMDFlowStart, mTcc, ECommonICON.BMFlowStart)
            { InputGestureText = "Ctrl+R" };
            this.Items.Add(item);
            item = new CommandMenuItem("停止流程", Commands.CMDFlowStop, mTcc, ECommonICON.BMFlowStop);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("重载流程", Commands.CMDFlowReload, mTcc, ECommonICON.BMFlowReload);
            this.Items.Add(item);
            item = new CommandMenuItem("重置流程", Commands.CMDFlowReset, mTcc, ECommonICON.BMFlowReset);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("暂停流程", Commands.CMDFlowPause, mTcc, ECommonICON.BMFlowPause);
            this.Items.Add(item);
            item = new CommandMenuItem("取消暂停", Commands.CMDFlowUnPause, mTcc, ECommonICON.BMFlowUnPause);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("修改并行度", Commands.CMDFlowParallel, mTcc, ECommonICON.BMFlowParallel) { InputGestureText = "Ctrl+P" };
            this.Items.Add(item);
            item = new CommandMenuItem("流程自定义", Commands.CMDShowFlowCustom, mTcc, ECommonICON.NULLICON);
            this.Items.Add(item);
            BaseMethod();
        }

        //公共
        private void BaseMethod()
        {
            // Appended after the type-specific items, starting with a separator.
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("视图监控", Commands.CMDNewGraphMoni, mTcc, ECommonICON.BMRelationMonitor);
            this.Items.Add(item);
            // The reference submenu is filled now, at construction, so it lists the jobs that
            // exist when the menu is built.
            CommandMenuItem itemref = new CommandMenuItem("转到引用");
            this.Items.Add(itemref);
            addRefTccItems(itemref);
            item = new CommandMenuItem("资源树位置", Commands.CMDModulToResourceTree, mTcc, ECommonICON.BMHistory);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("私有变量", Commands.CMDShowTccVariable, mTcc, ECommonICON.BMFlowVariable);
            this.Items.Add(item);
            item = new CommandMenuItem("调度日志", Commands.CMDShowDispatchingLog, mTcc, ECommonICON.BMHistory);
            this.Items.Add(item);
            item = new CommandMenuItem("容器属性", Commands.CMDShowTCCAttribute, mTcc, ECommonICON.BMHistory);
            this.Items.Add(item);
        }

        private void addRefTccItems(CommandMenuItem item)
        {
            // Starts disabled and is enabled only when at least one referencing job is found.
            item.IsEnabled = false;
            // Uses the bound flow if there is one, otherwise the flow selected when the menu is
            // built; with neither, the item stays disabled and empty.
            CData_Flow r_flow = mTcc ?? CommandBase.SelectedFlow;
            if (r_flow == null) return;

            //set items reftcc
            List<CData_Job> lst = Global.ZalteVex.GetAllCData_Job().FindAll(j => { return (j.TypeName == "flow" && j.ProgName == r_flow.FlowName) || (j.TypeName == "monitcc" && j.Para.value == r_flow.FlowName); });
            // Jobs count as references when they are of type "flow" with ProgName equal to the
            // flow name, or of type "monitcc" with Para.value equal to it. For flow "F1", a flow
            // job with ProgName "F1" and a timer job with Para.value "F1" are both listed.
            if (lst != null && lst.Count > 0)
            {
                item.IsEnabled = true;
                lst.ForEach(j =>
                {
                    // Each entry opens that job's graph view and is labelled flow -> module ->
                    // job.
                    CommandMenuItem ix = new CommandMenuItem(j.FlowName + " -> " + j.ModulName + " -> " + j.Name, Commands.CMDJobToGraphMoni, j);
                    item.Items.Add(ix);
                });
            }
        }

        private void addRefGraphItems(CommandMenuItem item)
        {
            CommandMenuItem itemvmain = new CommandMenuItem("主模块视图", Commands.CMDNewGraphMoni, mTcc, ECommonICON.BMRelationMonitor);
            item.Items.Add(itemvmain);
            CommandMenuItem itemvselected = new CommandMenuItem("到选中节点", Commands.CMDRelationAndTreeToSelected, ECommonICON.BMRelationCurrItem);
            item.Items.Add(itemvselected);
            CommandMenuItem itemvactivenext = new CommandMenuItem("到活动节点", Commands.CMDRelationAndTreeToNextActive, ECommonICON.BMRelationNextActive);
            item.Items.Add(itemvactivenext);
            CommandMenuItem itemverro = new CommandMenuItem("到错误节点", Commands.CMDRelationAndTreeToErroItem, ECommonICON.BMRelationErroItem);
            item.Items.Add(itemverro);
        }

        /// <summary>
        /// Flow layout with no bound flow.
        /// </summary>
        public TccCommandMenu()
        {
            InitFlowCommand();
        }

        /// <summary>
        /// Layout chosen by type alone; mTcc stays null.
        /// </summary>
        public TccCommandMenu(ETCCType type)
        {
            if (type == ETCCType.Flow)
            {
                InitFlowCommand();
            }
            else if (type == ETCCType.Timer)
            {
                InitTimerCommand();
            }
            else
            {
                InitCommand();
            }
        }

        public TccCommandMenu(CData_Flow tcc)
        {
            // A null flow gets the generic layout, with no shared items and no bound parameter.
            if (tcc == null)
            {
                InitCommand();
                return;
            }

            mTcc = tcc;
            // The flow's own type chooses the layout; types other than Flow and Timer fall back to
            // the generic layout.
            if (tcc.MFlowType == ETCCType.Flow)
            {
                InitFlowCommand();
            }
            else if (tcc.MFlowType == ETCCType.Timer)
            {
                InitTimerCommand();
            }
            else
            {
                InitCommand();
            }
        }
    }
}
