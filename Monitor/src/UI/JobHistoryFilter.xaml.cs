/*
 * Holds the preset parameters and the WPF filter control used to query job run history.
 * UserControlJobHistoryPara carries a date range, a flow or a job, a state list and a one-shot
 * sort field. Assigning it to JobHistoryFilter.Para first resets every control to its default and
 * then applies the preset. On construction the control binds the flow, agent and run-state boxes
 * from Global.ZalteVex, and the job box's autocomplete is narrowed to jobs of the selected flow.
 * The current choices are exposed as Q_ string properties, and clicking submit only raises Submit
 * so that the handler can read them.
 */
using ZalteVex;
using FensaNia;
using CIRResources;
using CIRUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Monitor.UI
{
    /// <summary>
    /// Preset handed to JobHistoryFilter.Para; every property has a default, so a caller sets only
    /// what it needs.
    /// </summary>
    public class UserControlJobHistoryPara
    {
        /// <summary>
        /// UserControlJobHistory.DoSubmit compares SortFields with this value and, when they match,
        /// sorts the returned rows by CostTime descending.
        /// </summary>
        public const string SORT_FIELD_CostTime = "CostTime";
        public DateTime BeginTime { get; internal set; }
        public DateTime EndTime { get; internal set; }
        public CData_Flow CurrentTcc { get; internal set; }
        public CData_Job CurrentJob { get; internal set; }
        /// <summary>
        /// If AllState appears anywhere in the list, SetParam_JobState selects every state and
        /// ignores the other entries.
        /// </summary>
        public List<EMoniJobStateType> JobStateList { get; internal set; }//状态列表
        public string SortFields { get; internal set; }//null表示选择任务的时候使用数据库排序，C#排序字段目前只支持运行时间排序

        /// <summary>
        /// 初始状态
        /// </summary>
        public UserControlJobHistoryPara()
        {
            // At any time on day D, BeginTime is D-2 00:00:00 and EndTime is D 23:59:59, so the
            // default range covers three calendar days.
            BeginTime = DateTime.Now.AddDays(-2).Date;
            EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            JobStateList = new List<EMoniJobStateType>();
            // A new preset holds only AllState, so it selects every state.
            JobStateList.Add(EMoniJobStateType.AllState);
            CurrentTcc = null;
            CurrentJob = null;
        }
    }
}

namespace Monitor.UI { 
    /// <summary>
    /// JobHistoryFilter.xaml 的交互逻辑
    /// </summary>
    public partial class JobHistoryFilter : UserControl
    {
        public event EventHandler Submit;//查询事件

        //设置对象
        private UserControlJobHistoryPara mPara;
        /// <summary>
        /// Formats the picker value as 14 digits, yyyyMMddHHmmss; for example, a time of 13:05:09
        /// ends the string with 130509.
        /// </summary>
        public string Q_BeginTime
        {
            get
            {
                return txtBeginDate.SelectedDateTime.ToString("yyyyMMddHHmmss");
            }
        }
        public string Q_EndTime
        {
            get
            {
                return txtEndDate.SelectedDateTime.ToString("yyyyMMddHHmmss");
            }
        }
        public string Q_TccName
        {
            get
            {
                return cboTccName.SelectedCIRText;
            }
        }
        public string Q_JobName
        {
            get
            {
                return cboJobName.Text;
            }
        }
        public string Q_RunState
        {
            get
            {
                // Only the counts are compared, so an equal count stands for "all selected" and
                // yields an empty string, meaning no state restriction.
                if (cboRunState.SelectedItems.Count == cboRunState.ItemsSource.Count)
                {
                    return string.Empty;
                }
                else
                {
                    string retStr = string.Empty;
                    // Appends the GetCtlJobState code of each selected state, in selection order
                    // and with no separator.
                    foreach (KeyValuePair<string, object> item in cboRunState.SelectedItems)
                    {
                        retStr += MoniStateConvert.GetCtlJobState((EMoniJobStateType)item.Value);
                    }
                    return retStr;
                }
            }
        }
        /// <summary>
        /// Reading this consumes the value: the stored field is set to empty, so a second read
        /// returns an empty string. It returns null only while no Para has been assigned.
        /// </summary>
        public string Q_SortFields
        {
            get
            {
                if (mPara == null)
                {
                    return null;
                }
                //每次取出值后就清空！
                string retStr = mPara.SortFields;
                mPara.SortFields = string.Empty;
                return retStr;
            }
        }
        public string Q_AgentID
        {
            get
            {
                return cboAgentID.SelectedCIRText;
            }
        }

        private CData_Job mSelectedJob;
        /// <summary>
        /// The setter pushes the job's flow name and job name into the two boxes through
        /// SetControlValue.
        /// </summary>
        public CData_Job SelectedJob
        {
            get
            {
                return mSelectedJob;
            }
            set
            {
                mSelectedJob = value;
                SetControlValue();
            }
        }

        /// <summary>
        /// Write-only. Defaults are restored first so that a preset leaving a field unset does not
        /// inherit values from the previous query. A null value leaves only the defaults and keeps
        /// the earlier mPara.
        /// </summary>
        public UserControlJobHistoryPara Para
        {
            set
            {
                //默认值
                cboTccName.SelectedIndex = 0;
                cboJobName.Text = string.Empty;
                cboRunState.SetAllSelected();
                txtBeginDate.SelectedDateTime = DateTime.Now.Date.AddDays(-2);
                txtEndDate.SelectedDateTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

                if (value == null)
                {
                    return;
                }
                // Kept so that Q_SortFields can read and clear its SortFields later.
                mPara = value;
                //传进来的值
                if (value.CurrentJob != null)
                {
                    SetParam_Job(mPara.CurrentJob);
                }
                else if (value.CurrentTcc != null)
                {
                    SetParam_Tcc(mPara.CurrentTcc);
                }

                if (value.BeginTime != null)
                {
                    SetParam_BeginTime(mPara.BeginTime);
                }
                if (value.EndTime != null)
                {
                    SetParam_EndTime(mPara.EndTime);
                }
                if (value.JobStateList != null)
                {
                    SetParam_JobState(mPara.JobStateList);
                }
            }
        }
        private void SetParam_BeginTime(DateTime beginTime)
        {
            txtBeginDate.SelectedDateTime = beginTime;
        }
        private void SetParam_EndTime(DateTime endTime)
        {
            txtEndDate.SelectedDateTime = endTime;
        }
        private void SetParam_Tcc(CData_Flow flow)
        {
            cboTccName.SelectedCIRItem = flow;
        }
        /// <summary>
        /// Selects the object four Parent levels above the job in the flow box, so every level of
        /// that chain must be non-null.
        /// </summary>
        private void SetParam_Job(CData_Job job)
        {
            //Tccbox
            cboTccName.SelectedCIRItem = job.Parent.Parent.Parent.Parent;//区域
            //jobbox
            cboJobName.Text = job.Name;
        }
        private void SetParam_JobState(List<EMoniJobStateType> stateType)
        {
            // Cleared first so that states from an earlier preset do not remain selected.
            cboRunState.ClearSelected();
            //全部
            if (stateType.Exists(c => c == EMoniJobStateType.AllState))
            {
                cboRunState.SetAllSelected();
                return;
            }
            //选中的项
            Dictionary<string, object> dicChoosen = new Dictionary<string, object>();
            // Keys are the states' descriptions, the same keys runStateComboBoxBind uses, so the
            // selection matches the bound items. A duplicate state in the list makes
            // Dictionary.Add throw ArgumentException.
            foreach (EMoniJobStateType item in stateType)
            {
                dicChoosen.Add(item.GetDescription(), item);
            }
            cboRunState.SelectedItems = dicChoosen;
        }
        private void flowComboBoxBind() {
            var ds = Global.ZalteVex.GetAllCData_Flow().ToList();
            // Para later resets this box to index 0.
            cboTccName.DataBindWithAll(ds, "FlowName");
        }
        private void agentComboBoxBind()
        {
            var ds = Global.ZalteVex.DataContainer_CtlNode.CtlNodes;
            cboAgentID.DataBindWithAll(ds, "Name");
        }
        private void runStateComboBoxBind()
        {
            // Insertion order is display order for the thirteen states. AllState is not an item;
            // "all" is represented by selecting every item. Two states sharing a description would
            // make Add throw.
            var ds = new Dictionary<string, object>();
            ds.Add(EMoniJobStateType.Waiting.GetDescription(), EMoniJobStateType.Waiting);
            ds.Add(EMoniJobStateType.Norun.GetDescription(), EMoniJobStateType.Norun);
            ds.Add(EMoniJobStateType.Running.GetDescription(), EMoniJobStateType.Running);
            ds.Add(EMoniJobStateType.Error.GetDescription(), EMoniJobStateType.Error);
            ds.Add(EMoniJobStateType.Success.GetDescription(), EMoniJobStateType.Success);
            ds.Add(EMoniJobStateType.ForceOk.GetDescription(), EMoniJobStateType.ForceOk);
            ds.Add(EMoniJobStateType.WaitingUser.GetDescription(), EMoniJobStateType.WaitingUser);
            ds.Add(EMoniJobStateType.CycleBreakOk.GetDescription(), EMoniJobStateType.CycleBreakOk);
            ds.Add(EMoniJobStateType.Fail.GetDescription(), EMoniJobStateType.Fail);
            ds.Add(EMoniJobStateType.ConditionOk.GetDescription(), EMoniJobStateType.ConditionOk);
            ds.Add(EMoniJobStateType.OutOfPeriodOk.GetDescription(), EMoniJobStateType.OutOfPeriodOk);
            ds.Add(EMoniJobStateType.IgnoreErr.GetDescription(), EMoniJobStateType.IgnoreErr);
            ds.Add(EMoniJobStateType.DisTaskOk.GetDescription(), EMoniJobStateType.DisTaskOk);

            cboRunState.ItemsSource = ds;
            // Starting with every state selected makes Q_RunState return an empty string until the
            // user deselects something.
            cboRunState.SetAllSelected();
        }
        /// <summary>
        /// 控制台双击设置到查询条件
        /// </summary>
        private void SetControlValue()
        {
            //Tccbox
            cboTccName.SelectedValue = mSelectedJob.FlowName;//区域
            //jobbox
            cboJobName.SelectedValue = mSelectedJob.Name;
        }
        /// <summary>
        /// EventArgs are passed as null; with no subscriber the click has no effect.
        /// </summary>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (Submit != null)
            {
                Submit(this, null);
            }
        }
        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            CIRToolBarComboBox box = (CIRToolBarComboBox)sender;//sender始终是jobbox
            // Nothing is looked up while the job box has no selection.
            if (box == null || box.SelectedItem == null)
            {
                return;
            }
            string jobName = cboJobName.Text;
            string tccName = cboTccName.SelectedCIRText;
            //Area
            mSelectedJob = Global.ZalteVex.GetDataObject_Job(tccName, jobName);
        }

        protected void CIRComboBox_PatternChanged(object sender, CIRToolBarComboBox.AutoCompleteArgs args)
        {
            if (string.IsNullOrEmpty(args.Pattern))//空的搜索没有意义
            {
                args.CancelBinding = true;
                return;
            }
            // The matching jobs become the dropdown's items for this pattern.
            args.DataSource = GetSearchResult(args.Pattern);
        }
        void CboTccName_SelectionChanged(object sender, SelectionChangedEventArgs e)//区域值改的话应该清空任务框的树信息
        {
            // Dropping the old suggestions means the next pattern change rebinds against the newly
            // chosen flow.
            cboJobName.ItemsSource = null;//这里还会触发jobbox的DropDownClosed
        }

        /// <summary>
        /// Job控件需要的搜索方法
        /// </summary>
        private List<CData_Job> GetSearchResult(string Pattern)
        {
            // If the selected flow item is not a CData_Flow, for example when nothing is selected,
            // the search yields an empty list.
            CData_Flow targetCdf = (cboTccName.SelectedCIRItem as CData_Flow);
            //返回Jobs
            if (targetCdf != null)
            {
                // Case-insensitive substring match on job names; for example, the pattern "LOAD"
                // matches "daily_load".
                return targetCdf.MoniNodes.FindAll(c => c.Name.ToLower().Contains(Pattern.ToLower()));
            }
            else
            {
                return new List<CData_Job>();
            }
        }


        /// <summary>
        /// The handlers are attached only after binding and setting defaults, so the initial setup
        /// does not reach CboTccName_SelectionChanged or the other handlers.
        /// </summary>
        public JobHistoryFilter()
        {
            InitializeComponent();
            flowComboBoxBind();
            runStateComboBoxBind();
            agentComboBoxBind();
            //默认值
            txtBeginDate.SelectedDateTime = DateTime.Now.Date.AddDays(-2);
            txtEndDate.SelectedDateTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            cboJobName.Width = 314;
            //事件
            cboTccName.SelectionChanged += CboTccName_SelectionChanged;//CIRComboBox本身的这个事件是selecindex改变了才触发，所以只有item数量大于1才有可能触发
            cboJobName.DropDownClosed += comboBox_DropDownClosed;
            cboJobName.PatternChanged += CIRComboBox_PatternChanged;
            btnSubmit.Click += btnSubmit_Click;
        }
    }
}
