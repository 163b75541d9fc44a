/*
 * Builds the right-click menus for job nodes and for job history entries. JobCommandMenu chooses
 * its layout once, at construction, from the type of the flow that owns the job. When the menu
 * opens, HandleOpenMenu rebinds the job and rebuilds only two items: the event-relation submenu
 * and the referenced-done-job item. Every other item keeps the job parameter it was given at
 * construction. JobCommandContextMenu merges a JobCommandMenu into itself and calls HandleOpenMenu
 * on each Opened event. JobHisCommandContextMenu is a fixed menu for history rows and is never
 * refreshed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ZalteVex;
using FensaNia;
using CIRResources;
using CIRUI;

namespace Monitor.UI
{
    #region 作业节点命令菜单

    public class JobCommandMenu : CommandMenu
    {
        /// <summary>
        /// Read once, when the menu is created, from the server node data object; loadEventRef uses
        /// it to find the jobs paired with send/receive event jobs.
        /// </summary>
        private CDataContainer_EventInfo eventContainer = Global.ZalteVex
            .GetDataObject_SvrNode().DataContainer_EventInfo;

        /// <summary>
        /// Set by the job constructor and replaced by HandleOpenMenu; items built at construction
        /// keep whatever value this had then, null for the default constructor.
        /// </summary>
        private CData_Job mJob;
        /// <summary>
        /// Scratch reference reused for every static item; only the most recent item is left in it.
        /// </summary>
        private CommandMenuItem item;
        private CommandMenuItem itemEventRef;
        /// <summary>
        /// Created only by LoadFlowJobItem, so it stays null when the layout is common-only
        /// (undefined flow type or null job).
        /// </summary>
        private CommandMenuItem itemDoneJobRef;

        //构建已执行作业参照
        private void loadDoneJobRef()
        {
            // Guards the common-only layout, where this item was never created.
            if (itemDoneJobRef == null) return;
            // Hidden first so that a null job leaves the item hidden.
            itemDoneJobRef.Visibility = Visibility.Hidden;
            if (mJob == null) return;

            // The item is created without a job parameter, so the current job is supplied here on
            // every opening.
            itemDoneJobRef.CommandParameter = mJob;
            itemDoneJobRef.Visibility = Visibility.Visible;
        }

        //构建event参照
        private void loadEventRef()
        {
            // Cleared on every opening so entries from an earlier job do not pile up; itemEventRef
            // always exists because every InitMethod branch ends up calling InitCommon.
            itemEventRef.Items.Clear();
            itemEventRef.Visibility = Visibility.Hidden;
            if (mJob == null) return;

            // Compares the job's type name with the registered send-event and receive-event job
            // types; a job matching neither hides the item.
            bool sendfalg = mJob.TypeName.Equals(Global.ZalteVex.DataContainer_JobType.Sendevent.TypeName);
            bool recvfalg = mJob.TypeName.Equals(Global.ZalteVex.DataContainer_JobType.Recvevent.TypeName); ;
            if (!recvfalg && !sendfalg) return;

            itemEventRef.Visibility = Visibility.Visible;
            // Shown but disabled until a partner list is returned, so a null lookup leaves a grey
            // entry with no children.
            itemEventRef.IsEnabled = false;
            if (sendfalg)
            {
                // For a sending job, the submenu lists the jobs that receive its event.
                List<CData_Job> lst = eventContainer.GetReceiveJobs(mJob, ECIRSysType.Monitor);
                if (lst == null) return;

                itemEventRef.IsEnabled = true;
                lst.ForEach((j) =>
                {
                    CIRMenuItem i = new CIRMenuItem();
                    itemEventRef.Items.Add(i);
                    // Header reads flow, module and job name, e.g. "F1 -> M2 -> J3".
                    i.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                    // Each handler closes over its own j, so a click opens the graph view of
                    // exactly that partner job.
                    i.Click += (s, o) =>
                    {
                        Monitor.Commands.CMDJobToGraphMoni.RunWithReport(j);
                    };
                });
            }
            else if (recvfalg)
            {
                // For a receiving job, the submenu lists the jobs that send the event, built the
                // same way as the sending case.
                List<CData_Job> lst = eventContainer.GetSendJobs(mJob, ECIRSysType.Monitor);
                if (lst == null) return;

                itemEventRef.IsEnabled = true;
                lst.ForEach((j) =>
                {
                    CIRMenuItem i = new CIRMenuItem();
                    itemEventRef.Items.Add(i);
                    i.Header = j.FlowName + " -> " + j.ModulName + " -> " + j.Name;
                    i.Click += (s, o) =>
                    {
                        Monitor.Commands.CMDJobToGraphMoni.RunWithReport(j);
                    };
                });
            }
        }

        //构建流程作业菜单项
        private void LoadFlowJobItem()
        {
            // The common items come first; log, history, navigation and attribute items are
            // appended after them.
            InitCommon();
            this.Items.Add(new CIRMenuSplider());            
            // InputGestureText only shows the shortcut text beside the item; it does not bind the
            // key.
            item = new CommandMenuItem("查看作业日志", Commands.CMDShowJobLog, mJob, ECommonICON.BMJobLog) { InputGestureText = "Ctrl+O" };
            this.Items.Add(item);
            item = new CommandMenuItem("作业历史记录", Commands.CMDShowJobHistory, mJob, ECommonICON.BMHistory);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());           
            item = new CommandMenuItem("转到视图", Commands.CMDJobToGraphMoni, mJob, ECommonICON.BMRelationMonitor);
            this.Items.Add(item);
            // Built without a job parameter; loadDoneJobRef sets the parameter and makes the item
            // visible when the menu opens.
            itemDoneJobRef = new CommandMenuItem("转到引用作业", Commands.CMDDoneJobToGraphMoni, ECommonICON.BMHistory);
            this.Items.Add(itemDoneJobRef);
            item = new CommandMenuItem("作业属性", Commands.CMDShowJobAttribute, mJob, ECommonICON.BMJobAttribute);
            this.Items.Add(item);
        }

        //构建公共操作菜单
        private void InitCommon()
        {
            //诊断
            item = new CommandMenuItem("作业不运行原因分析",Commands.CMDJobAnalyse, mJob, ECommonICON.BMJobAnalyse) { InputGestureText = "Ctrl+Q" };
            this.Items.Add(item);
            item = new CommandMenuItem("作业血缘关系分析", Commands.CMDJobLineage, mJob, ECommonICON.BMHistory) { InputGestureText = "Ctrl+B" };
            this.Items.Add(item);
            // Starts empty; loadEventRef fills its submenu and sets its visibility each time the
            // menu opens.
            itemEventRef = new CommandMenuItem("运行时事件关联", Commands.CMDJobEventRelation, mJob);
            this.Items.Add(itemEventRef);
            //触发与通过
            this.Items.Add(new CIRMenuSplider());
            // Run, skip and break commands, each bound to the job known at construction.
            item = new CommandMenuItem("运行当前作业", Commands.CMDJobReRun, mJob, ECommonICON.BMJobReRun);
            this.Items.Add(item);
            item = new CommandMenuItem("运行依赖作业", Commands.CMDJobReRunForLean, mJob, ECommonICON.BMHistory);
            this.Items.Add(item);
            item = new CommandMenuItem("强制通过", Commands.CMDJobSkip, mJob, ECommonICON.BMJobSkip);
            this.Items.Add(item);
            item = new CommandMenuItem("作业中断", Commands.CMDJobBreak, mJob, ECommonICON.BMJobBreak);
            this.Items.Add(item);
            item = new CommandMenuItem("中断循环", Commands.CMDJobBreakCycle, mJob, ECommonICON.BMHistory);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            //优先级
            item = new CommandMenuItem("置顶优先级", Commands.CMDPriorityTop, mJob, ECommonICON.BMJobStickyPriority);
            this.Items.Add(item);
            item = new CommandMenuItem("修改优先级", Commands.CMDPriorityModify, mJob, ECommonICON.BMHistory);
            this.Items.Add(item);
            //控制符
            this.Items.Add(new CIRMenuSplider());
            // Lock and disable controls; the shortcut texts here are display only.
            item = new CommandMenuItem("作业锁定", Commands.CMDJobLock, mJob, ECommonICON.BMJobLock) { InputGestureText = "Ctrl+L" };
            this.Items.Add(item);
            item = new CommandMenuItem("取消锁定", Commands.CMDJobLockCancel, mJob, ECommonICON.BMJobLockCancel);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("禁用一次", Commands.CMDJobDisableOnce, mJob, ECommonICON.BMJobDisable);
            this.Items.Add(item);
            item = new CommandMenuItem("永久禁用", Commands.CMDJobDisable, mJob, ECommonICON.BMHistory) { InputGestureText = "Ctrl+D" };
            this.Items.Add(item);
            item = new CommandMenuItem("取消禁用", Commands.CMDJobEnable, mJob, ECommonICON.BMJobEnable);
            this.Items.Add(item);
            item = new CommandMenuItem("禁用日期判断", Commands.CMDJobPeriodDisable, mJob, ECommonICON.BMJobPeriodDisable);
            this.Items.Add(item);
            item = new CommandMenuItem("启用日期判断", Commands.CMDJobPeriodEnable, mJob, ECommonICON.BMJobPeriodEnable);
            this.Items.Add(item);
        }

        //构建定时器作业菜单
        private void LoadTimerJobItem()
        {
            //定时器作业，且作业类型为monitcc时，关联控制器操作
            if (mJob.TypeName == "monitcc")
            {
                // A monitcc timer job names its target flow in Para.value; the first flow whose
                // FlowName matches is used.
                CData_Flow flow_timer = Global.ZalteVex.GetAllCData_Flow().Find(c => c.FlowName == mJob.Para.value);
                // With no matching flow, no controller submenu is added and only the flow job
                // items follow.
                if (flow_timer != null)
                {
                    //添加控制器操作
                    item = new CommandMenuItem("控制器操作");
                    this.Items.Add(item);
                    // A full TccCommandMenu is built for the target flow so its items can become
                    // the children of "控制器操作".
                    TccCommandMenu menuflow = new TccCommandMenu(flow_timer);
                    // Each item is removed from menuflow before it is added here, because a WPF
                    // element can have only one logical parent and adding it while still attached
                    // would throw.
                    while (menuflow.Items.Count > 0)
                    {
                        object o = menuflow.Items[0];
                        menuflow.Items.RemoveAt(0);
                        item.Items.Add(o);
                    }
                    this.Items.Add(new CIRMenuSplider());
                }
            }
            //添加公共
            LoadFlowJobItem();
        }

        //私有方法
        private void InitMethod(ETCCType type)
        {
            // Flow gives the flow job layout, Timer gives the controller submenu plus the flow job
            // layout, and any other value gives only the common items.
            if (type == ETCCType.Flow)
            {
                LoadFlowJobItem();
            }
            else if (type == ETCCType.Timer)
            {
                LoadTimerJobItem();
            }
            else
            {
                InitCommon();
            }
        }

        /// <summary>
        /// Called on every opening; only the event-relation and done-job-reference items pick up
        /// the new job.
        /// </summary>
        public void HandleOpenMenu(CData_Job job)
        {
            this.mJob = job;
            loadEventRef();
            loadDoneJobRef();
        }

        //-----------------外部接口--------------
        public JobCommandMenu()
        {
            // Flow layout with a null job; the static items carry a null parameter, and the
            // dynamic items are filled later by HandleOpenMenu.
            InitMethod(ETCCType.Flow);
        }

        public JobCommandMenu(CData_Job job)
        {
            mJob = job;
            if (mJob != null)
            {
                // Walks four Parent levels up to the object whose MFlowType selects the layout;
                // every level must be non-null.
                InitMethod(job.Parent.Parent.Parent.Parent.MFlowType);
            }
            else
            {
                // A null job gets only the common items, so itemDoneJobRef is never created.
                InitMethod(ETCCType.Undefined);
            }
        }
    }

    #endregion

    #region 作业节点上下文菜单

    /// <summary>
    /// Context-menu wrapper that merges a JobCommandMenu and refreshes it whenever the menu opens.
    /// </summary>
    public class JobCommandContextMenu : CommandContextMenu
    {
        /// <summary>
        /// This initializer runs before either constructor body, so the job constructor first
        /// builds a default menu and then replaces it.
        /// </summary>
        private JobCommandMenu jobmenu = new JobCommandMenu();
        public JobCommandContextMenu()
        {
             Extensions.Merge(this, jobmenu);
            //动态更新
            this.Opened += (s, e) =>
            {
                // Reads the current selection at every opening, so one shared menu can serve
                // whichever job is selected.
                jobmenu.HandleOpenMenu(CommandBase.SelectedJob);
            };
        }

        public JobCommandContextMenu(CData_Job job)
        {
            // The merged menu is the jobmenu field, which Opened refreshes.
            jobmenu = new JobCommandMenu(job);
            Extensions.Merge(this, jobmenu);
            //动态更新
            this.Opened += (s, e) => 
            {
                // Always refreshes with the job given at construction, not the current selection.
                jobmenu.HandleOpenMenu(job);
            };
        }
    }

    #endregion

    #region 作业历史命令菜单

    /// <summary>
    /// Fixed four-item menu for job history entries; every item is bound to the job given at
    /// construction, or to null with the default constructor, and nothing is refreshed on opening.
    /// </summary>
    public class JobHisCommandContextMenu : CommandContextMenu
    {
        private CData_Job mJob;
        private CommandMenuItem item;

        public JobHisCommandContextMenu()
        {
            loadItem();
        }

        public JobHisCommandContextMenu(CData_Job Job)
        {
            mJob = Job;
            loadItem();
        }

        private void loadItem()
        {
            item = new CommandMenuItem("转到视图", Commands.CMDJobToGraphMoni, mJob, ECommonICON.BMRelationMonitor);
            this.Items.Add(item);
            item = new CommandMenuItem("节点日志", Commands.CMDShowJobLog, mJob, ECommonICON.BMJobLog) { InputGestureText = "Ctrl+O" };
            this.Items.Add(item);
            item = new CommandMenuItem("历史记录", Commands.CMDShowJobHistory, mJob, ECommonICON.BMHistory);
            this.Items.Add(item);
            this.Items.Add(new CIRMenuSplider());
            item = new CommandMenuItem("节点属性", Commands.CMDShowJobAttribute, mJob, ECommonICON.BMJobAttribute);
            this.Items.Add(item);
        }
    }

    #endregion
}
