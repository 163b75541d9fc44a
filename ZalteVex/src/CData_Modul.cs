/*
 * Represents one module held in a CDataContainer_Modul: its name, description, XML text and a job
 * container created in the constructor. Property setters assign the new value and check it with
 * ValidateProperty against the property's attributes. On failure they restore the old value and
 * show a message box. They raise ModulChanged with the old and new values only while
 * IsModulChangeEventActive is set. The XML text is tracked for edits: mOldXMLString keeps the
 * saved copy, mIsXMLChanged marks edits, and IsSave either commits or rolls back. TotalJobRunState
 * recounts the jobs' monitor states and raises a Total change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using FensaNia.Validation;
using FensaNia;

namespace ZalteVex
{
    [Serializable]
    public class CData_Modul : IDisposable
    {
        /// <summary>
        /// Starts false, so no ModulChanged event is raised until a caller turns it on.
        /// </summary>
        bool mIsModulChangeEventActive;

        /// <summary>
        /// Raises ModulChanged with field ID Total and no old or new value, to signal that the
        /// run-state counts were recomputed.
        /// </summary>
        private void DoTotalChange()
        {
            EventModulFieldValueChangeArgs e = new EventModulFieldValueChangeArgs();
            e.ModulFieldID = EModulFieldID.Total;
            if (ModulChanged != null && mIsModulChangeEventActive) ModulChanged(this, e);

        }
        public event EventHandler ModulChanged;

        /// <summary>
        /// Modul Change Evnet 是否激活
        /// </summary>
        public bool IsModulChangeEventActive
        {
            get
            {
                return mIsModulChangeEventActive;
            }
            set
            {
                mIsModulChangeEventActive = value;
            }
        }

        CData_Modul mLastModul;

        public CData_Modul LastModul { 
            get
            {
                // Returns the stored module only while the parent container reports it as part of
                // this flow; otherwise it returns null, even though the field still holds the
                // module.
                if ((mLastModul != null) && (Parent != null) && (Parent.IsThisFlow(mLastModul)))
                return mLastModul; 
                else 
                    return null;
            }
            set 
            {
                mLastModul = value;
            }
        }



        string mModulName;
        /// <summary>
        /// 模塊名稱
        /// </summary>
        [MaxLength(30)]
        [CustomInput(EInputMode.NAME)]
        [NotNull]
        public string ModulName
        {
            get
            {
                return mModulName;
            }
            set
            {
                var tValue = mModulName;
                if (tValue != value)
                {
                    // A name already used by another module in the same container is refused with
                    // an alert, and the current name is kept.
                    if ((mParent != null) && (mParent.GetByName(value) != null))
                    {
                        //有相同的模塊名，就不要修改了

                        CIRMessageBox.ShowAlert("所属控制容器内已有重名模块");
                        return;
                    }
                    mModulName = value;

                    try
                    {
                        // Validation runs after the new name is assigned, so the attributes check
                        // the new value. A failure restores the previous name and skips the event.
                        this.ValidateProperty("ModulName");
                    }
                    catch (Exception mError)
                    {
                        mModulName = tValue;
                        CIRMessageBox.ShowError(mError.Message);
                        return;
                    }

                    if (ModulChanged != null && mIsModulChangeEventActive)
                    {
                        EventModulFieldValueChangeArgs mEvent = new EventModulFieldValueChangeArgs();
                        mEvent.ModulFieldID = EModulFieldID.ModulName;
                        mEvent.NewValue = value;
                        mEvent.OldValue = tValue;
                        ModulChanged(this, mEvent);
                    }
                }

            }
        }

        /// <summary>
        /// 模塊描述
        /// </summary>
        [MaxLength(100)]
        public string Desc
        {
            get
            {
                return mDesc;
            }
            set
            {
                // Unlike ModulName, Desc is assigned and validated even when the value is
                // unchanged; the event is raised only for a real change.
                var tValue = mDesc;
                mDesc = value;

                try
                {
                    this.ValidateProperty("Desc");
                }
                catch (Exception mError)
                {
                    mDesc = tValue;
                    CIRMessageBox.ShowError(mError.Message);
                    return;
                }

                if ((tValue != value) && (mIsModulChangeEventActive))
                {
                    if (ModulChanged != null)
                    {
                        EventModulFieldValueChangeArgs mEvent = new EventModulFieldValueChangeArgs();
                        mEvent.OldValue = tValue;
                        mEvent.NewValue = mDesc;
                        mEvent.ModulFieldID = EModulFieldID.Desc;
                        ModulChanged(this, mEvent);
                    }
                }
            }
        }

        string mDesc = string.Empty;

        /// <summary>
        /// 应用类名称
        /// </summary>
        public string AppName
        {
            get
            {
                if (mParent == null) return null;
                return mParent.AppName;
            }
        }

        /// <summary>
        /// 流程类名称
        /// </summary>
        public string FlowName
        {
            get
            {
                if (mParent == null) return null;
                return mParent.FlowName;
            }
        }

        /// <summary>
        /// 与容器是否有关系
        /// </summary>
        public bool IsInContainer
        {
            get
            {
                // Having a parent is not enough: the module counts as inside only while the
                // parent's List still contains this instance.
                if (Parent == null) return false;
                //不在容器内部。
                if (Parent.List.IndexOf(this) < 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 是否起始模块
        /// </summary>
        public ECtlBool IsStartModul
        {
            get
            {
                // Compares by reference with the StartModul of the parent's parent, so both parent
                // links must be set.
                if (Parent.Parent.StartModul != this)
                {
                    return ECtlBool.False;
                }
                return ECtlBool.True;
            }
        }

        /// <summary>
        /// XML串
        /// </summary>
        public string XMLString { 
            get
            {
                return mXMLString;
            }
            set
            {
                // A change counts as an edit only if XML text already existed or an edit was
                // already recorded. Assigning onto empty XML counts as loading and becomes the
                // saved copy. Example: starting empty, setting A stores A as both current and
                // saved text; then setting B marks the module changed and reports old value A.
                if (!value.Equals(mXMLString))
                {
                    if (!String.IsNullOrEmpty(mXMLString) || mIsXMLChanged)
                    {
                        EventModulFieldValueChangeArgs mEvent = new EventModulFieldValueChangeArgs();
                        mEvent.ModulFieldID = EModulFieldID.XMLString;
                        mEvent.NewValue = value;
                        mEvent.OldValue = mXMLString;
                        // The event arguments capture the old text before mXMLString is
                        // overwritten.
                        mXMLString = value;
                        mIsXMLChanged = true;
                        if ((ModulChanged != null) && (mIsModulChangeEventActive))
                        {
                            ModulChanged(this, mEvent);
                        }
                    }
                    else
                    {
                        mXMLString = value;
                        mOldXMLString = value;
                    }
                }
            }
        }

        /// <summary>
        /// 模块XML串
        /// </summary>
        string mXMLString = string.Empty;

        /// <summary>
        /// Sets the XML info.
        /// </summary>
        /// <param name="xmlinfo">The XMLInfo</param>
        public void SetXMLInfo(string xmlinfo)
        {
            // Loads XML as the clean saved copy: no event is raised and the changed flag is
            // cleared.
            mXMLString = xmlinfo;
            mOldXMLString = xmlinfo;
            mIsXMLChanged = false;
        }

        bool mIsXMLChanged;
        /// <summary>
        /// 是否XML有修改
        /// </summary>
        public bool IsXMLChanged
        {
            get
            {
                return mIsXMLChanged;
            }
        }


        /// <summary>
        /// 设置保存标志位，true时，将脏状态重置，false时则不能保存，将脏状态还原(仅限手动编辑时)
        /// </summary>
        public bool IsSave
        {
            set
            {
                // True commits the current XML as the saved copy; false restores the saved copy
                // and discards the edits. Either way the changed flag is cleared.
                if (value)
                    mOldXMLString = mXMLString;
                else
                    mXMLString = mOldXMLString;
                mIsXMLChanged = false;
            }
        }

        string mOldXMLString = string.Empty;
        /// <summary>
        /// 模块变动不被记录的XML串
        /// </summary>
        public string OldXMLString { get { return mOldXMLString; } }

        /// <summary>
        /// 模块是否已经编译成可以生成GX和POS选择项
        /// </summary>
        public bool IsCompiledForGXAndPos { get; set; }



        #region Num
        #region JopNum
        /// <summary>
        /// 未运行Job数
        /// </summary>
        public int NorunCount { get; private set; }

        /// <summary>
        /// 等待操作员数
        /// </summary>
        public int WaitingUserCount { get; private set; }
        /// <summary>
        /// 等待条件数
        /// </summary>
        public int WaitingCount { get; private set; }
        /// <summary>
        /// 运行中
        /// </summary>
        public int RunningCount { get; private set; }
        ///<summary>
        ///错误数
        ///</summary>
        public int ErrorCount { get; private set; }

        /// <summary>
        /// 返回失败数
        /// </summary>
        public int FailCount { get; private set; }

        /// <summary>
        /// 成功数
        /// </summary>
        public int SuccessCount { get; private set; }

        /// <summary>
        /// 忽略错误数
        /// </summary>
        public int IgnoreErrCount { get; private set; }

        /// <summary>
        /// Job总数
        /// </summary>
        public int TotalCount { get; private set; }

        /// <summary>
        /// Sum of the ForceOk, DisTaskOk, ConditionOk, OutOfPeriodOk and CycleBreakOk jobs, filled
        /// in by TotalJobRunState.
        /// </summary>
        public int OtherCount { get; private set; }

        #endregion



        #endregion

        private CDataContainer_Modul mParent;
        /// <summary>
        /// 父對象，歸屬的任務集合
        /// </summary>
        public CDataContainer_Modul Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        CDataContainer_Job mDataContainer_Job;

        /// <summary>
        /// 模塊Job管理類
        /// </summary>
        public CDataContainer_Job DataContainer_Job
        {
            get
            {
                return mDataContainer_Job;
            }
        }
        public void TotalJobRunState()
        {
            // For timer flows, the begin and end jobs are left out of every count.
            var mRunItems = mDataContainer_Job.JobNodes();
            if (mRunItems != null && Parent.Parent.MFlowType == ETCCType.Timer)
            {
                mRunItems = mDataContainer_Job.JobNodes().FindAll(c => (c.TypeName != "begin" && c.TypeName != "end"));
            }
            // The timer filter is skipped for a null list, which is then caught here.
            if(mRunItems==null)
            {
                return;
            }

            // Each count maps every job's RunState through MoniStateConvert and counts one monitor
            // state, making one pass per state. Example: jobs in jrsSUCCESS, jrsERR and jrsBRKERR
            // give SuccessCount 1 and ErrorCount 2.
            NorunCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.Norun)).Count();
            WaitingUserCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.WaitingUser)).Count();

            WaitingCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.Waiting)).Count();
            RunningCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.Running)).Count();
            ErrorCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.Error)).Count();

            FailCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.Fail)).Count();
            SuccessCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.Success)).Count();

            IgnoreErrCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.IgnoreErr)).Count();

            OtherCount = (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.ForceOk)).Count();
            OtherCount += (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.DisTaskOk)).Count();
            OtherCount += (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.ConditionOk)).Count();
            OtherCount += (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.OutOfPeriodOk)).Count();
            OtherCount += (mRunItems.Where(c => MoniStateConvert.ConvertJobStateToMoniState(c.RunState) == EMoniJobStateType.CycleBreakOk)).Count();


            // ConvertJobStateToMoniState only returns states that are counted above, so TotalCount
            // equals the sum of the other counts.
            TotalCount = mRunItems.Count();

            // Fires the Total change only after every count is set, so handlers read a consistent
            // set of values.
            DoTotalChange();
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="parent">父对象</param>
        /// <param name="name">模块名称</param>
        /// <param name="xmlstring">模块XML串</param>
        public CData_Modul(CDataContainer_Modul parent, string name, string xmlstring)
        {
            // Fields are set directly, bypassing the setters' duplicate-name check, validation and
            // events. The given XML becomes both the current and the saved text, so IsXMLChanged
            // starts false.
            mParent = parent;
            mModulName = name;
            mXMLString = xmlstring;
            mOldXMLString = xmlstring;
            // Each module gets its own job container, created with this module as its parent.
            mDataContainer_Job = new CDataContainer_Job(this);
            IsCompiledForGXAndPos = false;
        }

        public void Dispose()
        {

        }
    }
}
