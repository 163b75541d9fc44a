/*
 * Monitors jobs in a MoniWindowBase window. It builds a filter bar of combo boxes (project,
 * container type, container name, module, tag, run agent, job types, job states) above a
 * JobMoniPage grid. Selection handlers push each choice into the base class's filter properties
 * and rebind the boxes that depend on it. A project or container-type change rebinds container
 * names, and a container-name change rebinds modules and tags. The overriding property setters
 * work in the other direction and move the boxes to match values assigned from outside. Refresh
 * does nothing until the control has loaded, then passes the base data list to the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CIRUI;
using ZalteVex;
using FensaNia;

namespace Monitor.UI
{
    public class UserControlJobMoni : MoniWindowBase
    {
        private JobMoniPage mJobMoniPage;
        private StackPanel mStackPanel;
        private CIRGroupBox mGroupBoxModule;

        private MonitorComboBox runAgentComboBox;
        private MonitorComboBox appComboBox;
        private MonitorComboBox tccComboBox;
        private MonitorComboBox flowComboBox;
        private MonitorComboBox modulComboBox;
        private MonitorComboBox moniTitleComboBox;
        private CIRMultiSelectComboBox jobTypeComboBox;
        private CIRMultiSelectComboBox jobStateComboBox;

        private Grid mContentGrid = new Grid();

        /// <summary>
        /// InitLayout must run first because it creates every combo box. The handlers are attached
        /// before the lists are bound, so any selection change raised while binding also updates
        /// the base filters.
        /// </summary>
        public UserControlJobMoni()
            : base(EMoniWindowsType.MoniJob, Global.ZalteVex, "作业口径监控")
        {
            InitLayout();
            appComboBox.SelectionChanged += new SelectionChangedEventHandler(appComboBox_SelectionChanged);
            tccComboBox.SelectionChanged += new SelectionChangedEventHandler(tccComboBox_SelectionChanged);
            flowComboBox.SelectionChanged += new SelectionChangedEventHandler(flowComboBox_SelectionChanged);
            modulComboBox.SelectionChanged += new SelectionChangedEventHandler(modulComboBox_SelectionChanged);
            moniTitleComboBox.SelectionChanged += new SelectionChangedEventHandler(moniTitleComboBox_SelectionChanged);
            runAgentComboBox.SelectionChanged += new SelectionChangedEventHandler(runAgentComboBox_SelectionChanged);
            jobTypeComboBox.DropDownClosed += new EventHandler(jobTypeComboBox_DropDownClosed);
            jobStateComboBox.DropDownClosed += new EventHandler(jobStatusComboBox_DropDownClosed);
            tccComboBoxBind();
            jobTypeComboBoxBind();
            // Every job type is selected and then copied into base.JobTypeList, so the first query
            // starts with all types. The job states are set up the same way just below.
            jobTypeComboBox.SetAllSelected();
            SetJobType();
            jobStatusComboBoxBind();
            jobStateComboBox.SetAllSelected();
            SetJobState();
            appComboBoxBind();
            agentComboBoxBind();
            // Refresh returns early while IsLoaded is false, so the first real refresh happens
            // here.
            this.Loaded += new RoutedEventHandler(UserControlJobMoni_Loaded);
        }

        private void UserControlJobMoni_Loaded(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Builds a right-aligned horizontal panel as FilterArea. It holds a group box whose
        /// MonitorGrid receives the label and control pairs in the order they are added.
        /// JobMoniPage becomes MainArea.
        /// </summary>
        private void InitLayout()
        {
            mStackPanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 4),
                HorizontalAlignment = HorizontalAlignment.Right
            };
            this.FilterArea = new UserControl { Content = mStackPanel };

            mGroupBoxModule = new CIRGroupBox();
            mGroupBoxModule.Margin = new Thickness(4, 0, 0, 0);
            mGroupBoxModule.Padding = new Thickness(6, 0, 6, 0);
            mGroupBoxModule.Header = "范 围";
            mGroupBoxModule.FontFamily = new FontFamily("微软雅黑");
            mStackPanel.Children.Add(mGroupBoxModule);

            MonitorGrid mContentGrid = new MonitorGrid(2, 8);
            mGroupBoxModule.Content = mContentGrid;

            CIRTextBlock mAppTextBlock = new CIRTextBlock() { Text = "工程名称", VerticalAlignment = System.Windows.VerticalAlignment.Center };
            mContentGrid.Children.Add(mAppTextBlock);

            appComboBox = new MonitorComboBox();
            appComboBox.Margin = new Thickness(6, 0, 6, 2);
            mContentGrid.Children.Add(appComboBox);

            CIRTextBlock mTccTextBlock = new CIRTextBlock() { Text = "容器类型", VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) };
            mTccTextBlock.FontFamily = new FontFamily("微软雅黑");
            mContentGrid.Children.Add(mTccTextBlock);

            tccComboBox = new MonitorComboBox();
            tccComboBox.Margin = new Thickness(6, 0, 0, 2);
            tccComboBox.FontFamily = new FontFamily("微软雅黑");
            mContentGrid.Children.Add(tccComboBox);

            CIRTextBlock mMoniTitleTextBlock = new CIRTextBlock() { Text = "标签名称", VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) };
            mContentGrid.Children.Add(mMoniTitleTextBlock);

            moniTitleComboBox = new MonitorComboBox();
            moniTitleComboBox.Margin = new System.Windows.Thickness(6, 0, 6, 2);
            mContentGrid.Children.Add(moniTitleComboBox);

            CIRTextBlock mJobTypeTextBlock = new CIRTextBlock() { Text = "作业类型", VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) };
            mContentGrid.Children.Add(mJobTypeTextBlock);

            jobTypeComboBox = new CIRMultiSelectComboBox();
            jobTypeComboBox.Margin = new Thickness(6, 0, 6, 2);
            jobTypeComboBox.Width = 200;
            jobTypeComboBox.Height = 21;
            mContentGrid.Children.Add(jobTypeComboBox);

            CIRTextBlock mFlowTextBlock = new CIRTextBlock() { Text = "容器名称", VerticalAlignment = System.Windows.VerticalAlignment.Center };
            mContentGrid.Children.Add(mFlowTextBlock);

            flowComboBox = new MonitorComboBox();
            flowComboBox.Margin = new System.Windows.Thickness(6, 0, 6, 0);
            mContentGrid.Children.Add(flowComboBox);

            CIRTextBlock mModuleTextBlock = new CIRTextBlock() { Text = "模块名称", VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) };
            mContentGrid.Children.Add(mModuleTextBlock);

            modulComboBox = new MonitorComboBox();
            modulComboBox.Margin = new System.Windows.Thickness(6, 0, 6, 0);
            mContentGrid.Children.Add(modulComboBox);

            CIRTextBlock mAgentTextBlock = new CIRTextBlock() { Text = "运行代理", VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) };
            mContentGrid.Children.Add(mAgentTextBlock);

            runAgentComboBox = new MonitorComboBox();
            runAgentComboBox.Margin = new System.Windows.Thickness(6, 0, 6, 0);
            mContentGrid.Children.Add(runAgentComboBox);

            CIRTextBlock mJobStateTextBlock = new CIRTextBlock() { Text = "作业状态", VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(8, 0, 0, 0) };
            mContentGrid.Children.Add(mJobStateTextBlock);

            jobStateComboBox = new CIRMultiSelectComboBox();
            jobStateComboBox.Margin = new System.Windows.Thickness(6, 0, 6, 0);
            jobStateComboBox.Width = 200;
            jobStateComboBox.Height = 21;
            mContentGrid.Children.Add(jobStateComboBox);

            // The children are only added above, and their placement in the grid is left to
            // AutoHorizontal.
            mContentGrid.AutoHorizontal();

            mJobMoniPage = new JobMoniPage();
            this.MainArea = mJobMoniPage;
        }

        /// <summary>
        /// This setter and the similar ones below first move the combo box and then store the value
        /// in the base class. Reads always come from the base. Moving the box can raise
        /// SelectionChanged, whose handler writes the base again and rebinds any dependent boxes.
        /// </summary>
        public override string AppName
        {
            get
            {
                return base.AppName;
            }
            set
            {
                appComboBox.CurrentItem = value;
                base.AppName = value;
            }
        }

        public override ETCCType? TCCType
        {
            get
            {
                return base.TCCType;
            }
            set
            {
                tccComboBox.SelectedValue = value;
                base.TCCType = value;
            }
        }


        public override string FlowName
        {
            get
            {
                return base.FlowName;
            }
            set
            {
                flowComboBox.CurrentItem = value;
                base.FlowName = value;
            }
        }

        public override string ModulName
        {
            get
            {
                return base.ModulName;
            }
            set
            {
                modulComboBox.CurrentItem = value;
                base.ModulName = value;
            }
        }

        public override string MoniTitle
        {
            get
            {
                return base.MoniTitle;
            }
            set
            {
                moniTitleComboBox.CurrentItem = value;
                base.MoniTitle = value;
            }
        }

        public override string RunAgent
        {
            get
            {
                return base.RunAgent;
            }
            set
            {
                runAgentComboBox.CurrentItem = value;
                base.RunAgent = value;
            }
        }

        /// <summary>
        /// Returns the job page's selected row, or null when nothing is selected.
        /// </summary>
        public override object SelectedItem
        {
            get
            {
                return mJobMoniPage.SelectData;
            }
        }

        /// <summary>
        /// A null value is ignored and the previous filter stays in place. A list that contains
        /// AllState selects every state in the box but is stored exactly as given. Any other list
        /// is keyed by each state's description, so repeated states collapse to one entry before
        /// they are selected and stored.
        /// </summary>
        public override List<EMoniJobStateType> MoniJobStateList
        {
            get
            {
                return base.MoniJobStateList;
            }
            set
            {
                if (value == null) return;
                jobStateComboBox.ClearSelected();
                if (value.Exists(c => c == EMoniJobStateType.AllState))
                {
                    jobStateComboBox.SetAllSelected();
                    base.MoniJobStateList = value;
                    return;
                }
                var dict = new Dictionary<string, object>();
                foreach (EMoniJobStateType item in value)
                {
                    if (item == EMoniJobStateType.AllState)
                    {
                        // The indexer keeps one entry per key, so an input holding faildAll
                        // together with one of these states, or the same state twice, is taken once.
                        dict[EMoniJobStateType.IgnoreErr.GetDescription()] = EMoniJobStateType.IgnoreErr;
                        dict[EMoniJobStateType.DisTaskOk.GetDescription()] = EMoniJobStateType.DisTaskOk;
                        dict[EMoniJobStateType.ForceOk.GetDescription()] = EMoniJobStateType.ForceOk;
                        dict[EMoniJobStateType.WaitingUser.GetDescription()] = EMoniJobStateType.WaitingUser;
                        dict[EMoniJobStateType.Norun.GetDescription()] = EMoniJobStateType.Norun;
                        continue;
                    }
                    dict[item.GetDescription()] = item;
                }
                jobStateComboBox.SelectedItems = dict;
                var list = new List<EMoniJobStateType>();
                foreach (var item2 in dict.Distinct())
                {
                    list.Add((EMoniJobStateType)item2.Value);
                }
                base.MoniJobStateList = list;
            }
        }
        /// <summary>
        /// Only the exact NodeJobTypeList instance counts as "all types", because == compares
        /// references here. A different list with the same contents is selected item by item. Two
        /// items with the same TypeName make Dictionary.Add throw. The value is stored in the base
        /// unchanged in either case.
        /// </summary>
        public override List<CData_JobType> JobTypeList
        {
            get
            {
                return base.JobTypeList;
            }
            set
            {
                if (value == null) return;
                jobTypeComboBox.ClearSelected();
                if (value == Global.ZalteVex.DataContainer_JobType.NodeJobTypeList)
                {
                    jobTypeComboBox.SetAllSelected();
                }
                else
                {
                    var dict = new Dictionary<string, object>();
                    foreach (CData_JobType item in value)
                    {
                        dict.Add(item.TypeName, item);
                    }
                    jobTypeComboBox.SelectedItems = dict;
                }
                base.JobTypeList = value;
            }
        }

        /// <summary>
        /// The flow list is filtered by the project box's current item, so it is rebound for the
        /// new project.
        /// </summary>
        private void appComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.flowComboBoxBind();
            base.AppName = appComboBox.CurrentItem;
        }

        private void tccComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When "全部" is chosen, the null value gives a null TCCType, which means no
            // container-type filter. It is stored first, because flowComboBoxBind filters by it.
            base.TCCType = tccComboBox.SelectedValue as ETCCType?;
            this.flowComboBoxBind();
        }

        /// <summary>
        /// The module and tag lists both filter on the container box's current item, so both are
        /// rebound whenever it changes.
        /// </summary>
        private void flowComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.modulComboBoxBind();
            this.moniTitleComboBoxBind();
            base.FlowName = flowComboBox.CurrentItem;
        }

        private void modulComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            base.ModulName = modulComboBox.CurrentItem;
        }

        private void moniTitleComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            base.MoniTitle = moniTitleComboBox.CurrentItem;
        }

        private void runAgentComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            base.RunAgent = runAgentComboBox.CurrentItem;
        }

        /// <summary>
        /// Multi-select boxes commit only when the drop-down closes, not on every checkbox click,
        /// so the filter changes once per edit.
        /// </summary>
        private void jobTypeComboBox_DropDownClosed(object sender, EventArgs e)
        {
            SetJobType();
        }

        private void jobStatusComboBox_DropDownClosed(object sender, EventArgs e)
        {
            SetJobState();
        }

        /// <summary>
        /// Copies the selected dictionary values into a new list. When nothing is selected, the
        /// base receives an empty list, not null.
        /// </summary>
        private void SetJobType()
        {
            var list = new List<CData_JobType>();
            if (jobTypeComboBox.SelectedItems != null && jobTypeComboBox.SelectedItems.Count > 0)
            {
                foreach (var item in jobTypeComboBox.SelectedItems)
                {
                    list.Add(item.Value as CData_JobType);
                }
            }
            base.JobTypeList = list;
        }

        /// <summary>
        /// Same as SetJobType, but the values are unboxed to EMoniJobStateType, so every item in
        /// the box must hold that enum.
        /// </summary>
        private void SetJobState()
        {
            var list = new List<EMoniJobStateType>();
            if (jobStateComboBox.SelectedItems != null && jobStateComboBox.SelectedItems.Count > 0)
            {
                foreach (var item in jobStateComboBox.SelectedItems)
                {
                    list.Add((EMoniJobStateType)item.Value);
                }
            }
            base.MoniJobStateList = list;
        }

        #region 数据项绑定

        /// <summary>
        /// Lists the thirteen selectable states in display order, keyed by description. AllState is
        /// not one of them. Two states with the same description would make Add throw.
        /// </summary>
        private void jobStatusComboBoxBind()
        {
            var dict = new Dictionary<string, object>();
            dict.Add(EMoniJobStateType.Waiting.GetDescription(), EMoniJobStateType.Waiting);
            dict.Add(EMoniJobStateType.ConditionOk.GetDescription(), EMoniJobStateType.ConditionOk);
            dict.Add(EMoniJobStateType.Running.GetDescription(), EMoniJobStateType.Running);
            dict.Add(EMoniJobStateType.CycleBreakOk.GetDescription(), EMoniJobStateType.CycleBreakOk);
            dict.Add(EMoniJobStateType.Success.GetDescription(), EMoniJobStateType.Success);
            dict.Add(EMoniJobStateType.Error.GetDescription(), EMoniJobStateType.Error);
            dict.Add(EMoniJobStateType.Fail.GetDescription(), EMoniJobStateType.Fail); 
            dict.Add(EMoniJobStateType.OutOfPeriodOk.GetDescription(), EMoniJobStateType.OutOfPeriodOk);
            dict.Add(EMoniJobStateType.IgnoreErr.GetDescription(), EMoniJobStateType.IgnoreErr);
            dict.Add(EMoniJobStateType.DisTaskOk.GetDescription(), EMoniJobStateType.DisTaskOk);
            dict.Add(EMoniJobStateType.ForceOk.GetDescription(), EMoniJobStateType.ForceOk);
            dict.Add(EMoniJobStateType.WaitingUser.GetDescription(), EMoniJobStateType.WaitingUser);
            dict.Add(EMoniJobStateType.Norun.GetDescription(), EMoniJobStateType.Norun);
            jobStateComboBox.ItemsSource = dict;
        }

        private void jobTypeComboBoxBind()
        {
            // JobTypeList compares incoming lists against this same container list to decide
            // whether to select all types.
            jobTypeComboBox.DataBind(Global.ZalteVex.DataContainer_JobType.NodeJobTypeList, "TypeName");
        }

        private void moniTitleComboBoxBind()
        {
            // Keeps jobs in the selected container whose MoniTitle flag is vfSelf. Distinct then
            // removes repeated titles according to CAttrValue<string>'s own equality.
            var tempJobs = Global.ZalteVex.GetAllCData_Job().
                Where(c => c.FlowName == flowComboBox.CurrentItem).
                Where(c => c.MoniTitle.vflag == EValueFlag.vfSelf).
                ToList();
            List<CAttrValue<string>> jobMoniTitleList = new List<CAttrValue<string>>();
            tempJobs.ForEach(c => { jobMoniTitleList.Add(c.MoniTitle); });
            moniTitleComboBox.DataBindWithAllStruct(jobMoniTitleList.Distinct().ToList(), "value");
        }

        private void modulComboBoxBind()
        {
            var modulList = Global.ZalteVex.GetAllCData_Modul().
                Where(c => c.FlowName == flowComboBox.CurrentItem).
                ToList();
            modulComboBox.DataBindWithAll(modulList, "ModulName");
        }

        private void flowComboBoxBind()
        {
            // A null TCCType means the "全部" entry is selected, so flows of every type are kept.
            // Flows are also limited to the selected project.
            var flowList = Global.ZalteVex.GetAllCData_Flow().
                Where(c => this.TCCType == null || c.MFlowType == this.TCCType).
                Where(c => c.AppName == appComboBox.CurrentItem).
                ToList();
            flowComboBox.DataBindWithAll(flowList, "FlowName");
        }

        private void appComboBoxBind()
        {
            var appList = Global.ZalteVex.GetAllCData_App();
            appComboBox.DataBindWithAll(appList, "AppName");
        }

        private void agentComboBoxBind()
        {
            var agentList = Global.ZalteVex.DataContainer_CtlNode.CtlNodes;
            runAgentComboBox.DataBindWithAll(agentList, "Name");
        }

        private void tccComboBoxBind()
        {
            // "全部" maps to null, which tccComboBox_SelectionChanged turns into "no type filter".
            // With Key shown and Value selected, SelectedValue is either the enum value or null.
            var tccTypeList = new Dictionary<string, object>();
            tccTypeList.Add("全部", null);
            tccTypeList.Add(ETCCType.Flow.GetDescription(), ETCCType.Flow);
            tccTypeList.Add(ETCCType.Timer.GetDescription(), ETCCType.Timer);
            tccComboBox.DisplayMemberPath = "Key";
            tccComboBox.SelectedValuePath = "Value";
            tccComboBox.ItemsSource = tccTypeList;
            // Selecting index 0 starts the box on "全部", with no container-type filter.
            tccComboBox.SelectedIndex = 0;
        }
        public override void Refresh()
        {
            // Refreshes that arrive before Loaded are dropped. The Loaded handler calls Refresh
            // once the control is ready.
            if (!this.IsLoaded) return;
            base.Refresh();
            // mDataList is handed over with an as-cast. If it is not a List<CData_Job>, the page
            // receives null.
            mJobMoniPage.JobListSource = mDataList as List<CData_Job>;
        }

        #endregion

    }
}
