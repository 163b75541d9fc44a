/*
 * Represents one flow or timer of an application: its name, description, run state, limits, date
 * parameter choice, control batch text, and ownership and privilege strings, plus the module and
 * parameter containers it owns. Most setters record old and new values in an
 * EventFlowFieldValueChangeArgs and raise FlowChanged, but only while IsFlowChangeEventActive is
 * true, which the container turns on after construction. The parent CDataContainer_Flow supplies
 * the application name and the name-uniqueness check. RunCtlBatch reaches through the parent chain
 * to the control node's parameters. Job lookups walk the modules in order and ask each module's
 * job container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FensaNia;
using System.Text.RegularExpressions;
using FensaNia.Validation;

namespace ZalteVex
{
    [Serializable]
	public class CData_Flow 
	{
		private string mFlowName;
        /// <summary>
        /// AppName uses this only while the flow has no parent, e.g. after Delete clears Parent.
        /// </summary>
        public string InitAppName { get; set; }
        public string AppName { get { return mParent == null ? InitAppName : mParent.AppName; } }
        private int mFlowID;
        private CDataContainer_Flow mParent = null;
        private CDataContainer_Para mDataContainer_FlowPara;
        private CDataContainer_Modul mDataContainer_Modul;
        private EFlowState mState = EFlowState.fstQuit;
        private ETCCType mFlowType ;
        private string mDesc = string.Empty;
        /// <summary>
        /// Both default to 5, and their setters keep them at 1 or more.
        /// </summary>
        private int mMaxJob = 5;
        private int mLogSaveDays = 5;
        private string mCtlBatch = string.Empty;
        /// <summary>
        /// Cache of the expanded batch text; empty means RunCtlBatch rebuilds it on the next read.
        /// </summary>
        private string mRunCtlBatch = string.Empty;
        /// <summary>
        /// Off by default, so a newly constructed flow raises no FlowChanged until a container
        /// turns this on.
        /// </summary>
        private bool mIsFlowChangeEventActive;

        /// <summary>
        /// Holds a parameter name, not an index; DateType maps it to and from its position in
        /// DateParaList.
        /// </summary>
        private string mDateType;
        /// <summary>
        /// May point to a module that is no longer in this flow, so StartModul checks it before
        /// returning it.
        /// </summary>
        private CData_Modul mStartModul ;//first sel
        private bool  mIsCheckOut;
        /// <summary>
        /// MoniRunState reads this as an EFlowRunMode.
        /// </summary>
        private int mRunMode;
        private bool mIsSubFlow;
        private string mCreateUser;
        private string mUserGroups;
        private string mOwners;
        private string mCreateTime;
        private string mPrivilege;

        public string[] Archives;
        public int FlowID
        {
            get { return mFlowID; }
            set { mFlowID = value; }
        }
        public bool IsCheckOut 
        {
            get
            {
                return mIsCheckOut;
            }
            set
            {
                mIsCheckOut = value;
            }
        }

        [MaxLength(40)]
        [CustomInput(EInputMode.NAME)]
        [NotNull]
        public string FlowName
        {
            get { return mFlowName;}
            set
            {
                // Setting the same value returns early, with no duplicate check, validation or
                // event.
                string tOldString = mFlowName;
                if (tOldString == value)
                    return;
                // A name already used by another flow in the same container is refused with an
                // alert and the old name is kept. The check comes before assignment, so the
                // container never ends up holding two flows with one name here.
                if ((mParent != null) && (mParent.GetByName(value) != null))
                {
                    CIRMessageBox.ShowAlert("所属工程内已有重名控制器");
                    return;
                }
                mFlowName = value;
                try
                {
                    // Validation runs after the field is set. Any exception puts the old name back
                    // and shows the message instead of passing the exception on.
                    this.ValidateProperty("FlowName");
                }
                catch (Exception ex)
                {
                    mFlowName = tOldString ;
                    CIRMessageBox.ShowError(ex.Message);
                    return;
                }
                // Fires only for an accepted change, carrying the old and new name.
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                    tEventArgs.FlowFieldID = EFlowFieldID.FlowName;
                    tEventArgs.NewValue = value;
                    tEventArgs.OldValue = tOldString;
                    FlowChanged(this, tEventArgs);
                }
            }
        }
        /// <summary>
        /// /定时器调度器
        /// </summary>
        public ETCCType MFlowType 
        {
            get
            {
                return mFlowType;
            }
            set { mFlowType = value; }
        }

        [MaxLength(100)]
        public string Desc
        {
            get { return mDesc; }
            set
            {
                string tOldString = mDesc;
                // Unlike FlowName, the value is assigned before looking for a change, and the
                // event is skipped when the text stays the same.
                mDesc = value;
                try
                {
                    this.ValidateProperty("Desc");
                }
                catch (Exception ex)
                {
                    mDesc = tOldString;
                    CIRMessageBox.ShowError(ex.Message);
                    return;
                }
                if (tOldString != value)
                {
                    if (mIsFlowChangeEventActive && FlowChanged != null)
                    {
                        EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                        tEventArgs.OldValue = tOldString;
                        tEventArgs.NewValue = mDesc;
                        tEventArgs.FlowFieldID = EFlowFieldID.Desc;
                        FlowChanged(this, tEventArgs);
                    }

                }
            }
        }
        public bool IsInContainer
        {
            get {
                // False for a detached flow; otherwise true only if the parent's list holds this
                // exact instance.
                if (Parent == null)
                    return false;
                else
                    return (Parent.List.IndexOf(this) >= 0);
            }
        }
        public EFlowState State
        {
            get
            {
                return mState;
            }
            set
            {
                // While events are on, this fires on every set, even when the state does not
                // change.
                EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                tEventArgs.FlowFieldID = EFlowFieldID.State;
                tEventArgs.NewValue = value;
                tEventArgs.OldValue = mState;
                mState = value;
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    FlowChanged(this, tEventArgs);
                }
            }
        }

        public string MoniRunState 
        {
            get {
                // A flow that is not quit also shows its run mode, formatted as "state 【mode】"
                // from the two enum descriptions. Timers and quit flows show the state alone.
                if ((mFlowType == ETCCType.Flow) && (State != EFlowState.fstQuit))
                {
                    return string.Format("{0} 【{1}】", mState.GetDescription(), ((EFlowRunMode)mRunMode).GetDescription());
                }
                else
                    return State.GetDescription() ;
            }
        }
        public string MoniFlowType 
        {
            get {
                // Timers get the timer label first; other flows are labelled by IsSubFlow.
                if (mFlowType == ETCCType.Timer)
                    return "定时器";
                else
                {
                    if (IsSubFlow)
                        return "子流程";
                    else
                        return "主流程";
                }
            }
        }
        /// <summary>
        /// 计算参数堆栈压成字符，返回
        /// </summary>
        public string RunCtlBatch 
        {
            get {
                // Computed once and cached. Setting CtlBatch does not clear the cache, so assign
                // an empty string here to force a rebuild.
                if (string.IsNullOrEmpty(mRunCtlBatch))
                {
                    string curstr = mCtlBatch;
                    // For each parameter, only the first match of the pattern built from its name
                    // is replaced with its value. Flow parameters are applied before the control
                    // node's, so text a flow parameter has already replaced is no longer there for
                    // a node parameter of the same name.
                    foreach (CData_Para para in this.mDataContainer_FlowPara.List)
                    {
                        Regex r = new Regex(string.Format(@"\$\(\*{0}\)\*", para.ParaName));
                        curstr = r.Replace(curstr, para.ParaValue, 1);
                    }
                    // Requires Parent, its application and that application's CtlNode to be
                    // non-null whenever the cache is empty.
                    foreach (CData_Para para in this.Parent.Parent.CtlNode.DataContainer_CtlNodePara.List)
                    {
                        Regex r = new Regex(string.Format(@"\$\(\*{0}\)\*", para.ParaName));
                        curstr = r.Replace(curstr, para.ParaValue, 1);
                    }
                    mRunCtlBatch = curstr;
                }
                return mRunCtlBatch;
            }
            set {
                mRunCtlBatch = value;
            }
        }
        public int MaxJob
        {
            get { return mMaxJob; }
            set
            {
                // Values below 1 and unchanged values are ignored silently, with no event; e.g.
                // setting 0 keeps 5.
                if ((value != mMaxJob) && (value >= 1))
                {
                    EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                    tEventArgs.FlowFieldID = EFlowFieldID.MaxJob;
                    tEventArgs.NewValue = value;
                    tEventArgs.OldValue = mMaxJob;
                    mMaxJob = value;
                    if (FlowChanged != null && mIsFlowChangeEventActive)
                    {
                        FlowChanged(this, tEventArgs);
                    }
                }
            }
        }

        public int LogSaveDays
        {
            get { return mLogSaveDays; }
            set
            {
                // Same rule as MaxJob: only a changed value of 1 or more is stored and announced.
                if ((value != mLogSaveDays) && (value >= 1))
                {
                    EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                    tEventArgs.FlowFieldID = EFlowFieldID.LogSaveDays;
                    tEventArgs.NewValue = value;
                    tEventArgs.OldValue = mLogSaveDays;
                    mLogSaveDays = value;
                    if (FlowChanged != null && mIsFlowChangeEventActive)
                    {
                        FlowChanged(this, tEventArgs);
                    }
                }
            }
        }
        public bool IsFlowChangeEventActive
        {
            get
            {
                return mIsFlowChangeEventActive;
            }
            set
            {
                mIsFlowChangeEventActive = value;
            }
        }
        public event EventHandler FlowChanged;
        public CDataContainer_Flow Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }
        public CData_Modul StartModul
        {
            get 
            {
                // A stored module that still belongs to this flow wins. Otherwise a flow with
                // exactly one module adopts that module as its start, and any other module count
                // gives null.
                if (mDataContainer_Modul.IsThisFlow(mStartModul))
                    return mStartModul;
                if (mDataContainer_Modul.List.Count == 1)
                {
                    mStartModul = mDataContainer_Modul.List[0];
                    return mStartModul;
                }
                else
                    return null;
            }
            set
            {
                // Only a module of this flow that differs from the current one is accepted;
                // anything else is ignored, with no event.
                if (mDataContainer_Modul.IsThisFlow(value) && mStartModul != value)
                {
                    EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                    tEventArgs.FlowFieldID = EFlowFieldID.StartModul;
                    tEventArgs.NewValue = value;
                    tEventArgs.OldValue = mStartModul;
                    mStartModul = value;
                    if (FlowChanged != null && mIsFlowChangeEventActive)
                    {
                        FlowChanged(this, tEventArgs);
                    }
                }
            }
        }
        /// <summary>
        /// 流程日期型参
        /// </summary>
        public int DateType
        {
            get
            {
                int tIndex;
                // If the stored name is not among the date parameters, it is reset to the first
                // one and 0 is returned, which needs at least one date parameter. For example,
                // list ["d1","d2"] with stored "d2" gives 1.
                tIndex = DateParaList.IndexOf(mDateType);
                if (tIndex < 0)
                {
                    tIndex = 0;
                    mDateType = DateParaList[0];
                }
                return tIndex;
            }
            set
            {
                // The index goes straight into DateParaList, so it must be in range. The event
                // fires only when the chosen name differs from the stored one.
                string tValue = DateParaList[value];
                if (DateParaList == null)
                    tValue = DateParaList[0];
                if (mDateType != tValue)
                {
                    EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                    tEventArgs.FlowFieldID = EFlowFieldID.DateType;
                    tEventArgs.NewValue = tValue;
                    tEventArgs.OldValue = mDateType;
                    mDateType = tValue;
                    if (FlowChanged != null && mIsFlowChangeEventActive)
                    {
                        FlowChanged(this, tEventArgs);
                    }
                }
            }
        }
        public string WorkDateParaName
        {
            get
            {
                // Unlike DateType, a stored name that is not a date parameter falls back to
                // "msystime" rather than to the first entry. The setter stores any string and
                // raises no event.
                for (int i = 0; i < DateParaList.Count;i++ )
                {
                    if (DateParaList[i] == mDateType)
                        return mDateType;
                }
                mDateType = "msystime";
                return mDateType ;
            }
            set { mDateType = value; }
        }
        /// <summary>
        /// 标志控制器在模块中的体现
        ///        当为子控制器是，可以添加为另外控制器的子定义
        /// </summary>
        public bool IsSubFlow
        {
            get
            {
                // A timer is never a sub-flow, and reading this property on a timer also clears
                // the stored flag.
                if (mFlowType == ETCCType.Timer)
                {
                    mIsSubFlow = false;     //定时器不能添加为子控制器
                }
                return mIsSubFlow;
            }
            set
            {
                if (value != mIsSubFlow)
                {
                    EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                    tEventArgs.FlowFieldID = EFlowFieldID.IsSubFlow;
                    tEventArgs.NewValue = value;
                    tEventArgs.OldValue = mIsSubFlow;
                    mIsSubFlow = value;
                    if (FlowChanged != null && mIsFlowChangeEventActive)
                    {
                        FlowChanged(this, tEventArgs);
                    }
                }
            }
        }
        public List<string> DateParaList
        {
            get
            {
                // Built anew on every read from the flow's date-type parameters in container
                // order, so the indexes used by DateType depend on that order.
                return mDataContainer_FlowPara.List.Where<CData_Para>(c => c.Type == ParaType.date).Select<CData_Para, string>(c => c.ParaName).ToList();
            }
        }

        public CDataContainer_Modul DataContainer_Modul
        {
            get { return mDataContainer_Modul; }
        }
        public CDataContainer_Para DataContainer_FlowPara
        {
            get { return mDataContainer_FlowPara; }
        }
        public int RunMode
        {
            get { return mRunMode;}
            set
            {
                // Like CtlBatch, CreateUser, UserGroups, Owners, CreateTime and Privilege, this
                // fires on every set while events are on, even when unchanged.
                EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                tEventArgs.FlowFieldID = EFlowFieldID.RunMode;
                tEventArgs.NewValue = value;
                tEventArgs.OldValue = mRunMode;
                mRunMode = value;
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    FlowChanged(this, tEventArgs);
                }
            }
        }
        public string CtlBatch
        {
            get { return mCtlBatch; }
            set
            {
                EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                tEventArgs.FlowFieldID = EFlowFieldID.CtlBatch ;
                tEventArgs.NewValue = value;
                tEventArgs.OldValue = mCtlBatch;
                mCtlBatch = value;
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    FlowChanged(this, tEventArgs);
                }
            }
        }
        public string CreateUser
        {
            get { return mCreateUser; }
            set
            {
                EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                tEventArgs.FlowFieldID = EFlowFieldID.CreateUser;
                tEventArgs.NewValue = value;
                tEventArgs.OldValue = mCreateUser;
                mCreateUser = value;
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    FlowChanged(this, tEventArgs);
                }
            }
        }
        public string UserGroups
        {
            get { return mUserGroups; }
            set
            {
                EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                tEventArgs.FlowFieldID = EFlowFieldID.UserGroups;
                tEventArgs.NewValue = value;
                tEventArgs.OldValue = mUserGroups ;
                mUserGroups = value;
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    FlowChanged(this, tEventArgs);
                }
            }
        }
        public string Owners
        {
            get { return mOwners; }
            set
            {
                EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                tEventArgs.FlowFieldID = EFlowFieldID.Owners;
                tEventArgs.NewValue = value;
                tEventArgs.OldValue = mOwners;
                mOwners = value;
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    FlowChanged(this, tEventArgs);
                }
            }
        }
        public string CreateTime
        {
            get
            {
                // Returns the stored text reformatted as a DateTime string when
                // PubBase.base_GetSvrDateTime can parse it, otherwise the raw stored text.
                DateTime tDate = new DateTime();
                if (PubBase.base_GetSvrDateTime(mCreateTime, out tDate))
                    return tDate.ToString();
                else
                    return mCreateTime;
            }
            set
            {
                EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                tEventArgs.FlowFieldID = EFlowFieldID.CreateTime;
                tEventArgs.NewValue = value;
                tEventArgs.OldValue = mCreateTime;
                mCreateTime = value;
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    FlowChanged(this, tEventArgs);
                }
            }
        }
        public string Privilege
        {
            get { return mPrivilege; }
            set
            {
                EventFlowFieldValueChangeArgs tEventArgs = new EventFlowFieldValueChangeArgs();
                tEventArgs.FlowFieldID = EFlowFieldID.Privilege;
                tEventArgs.NewValue = value;
                tEventArgs.OldValue = mPrivilege;
                mPrivilege = value;
                if (FlowChanged != null && mIsFlowChangeEventActive)
                {
                    FlowChanged(this, tEventArgs);
                }
            }
        }
        public bool IsCompiledForModulsXmlCode { get; set; }
        public int CompileCount = 1;
        public List<CData_Job> MoniNodes = new List<CData_Job>();
        public CData_Flow(CDataContainer_Flow parent, string name,string createuser,string usergroups,ETCCType flowType)
        {
            mParent = parent;
            mFlowName = name;
            mFlowType = flowType; 
            mDataContainer_Modul = new CDataContainer_Modul(this);
            mDataContainer_FlowPara = new CDataContainer_Para(this);
            mDateType = "msystime";
			// Stored as yyyyMMddHHmmss text in local time; the CreateTime getter reformats it for
			// display.
			mCreateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            mCtlBatch = "$(msystime)";
            mCreateUser = createuser;
            // The owners list is comma-terminated; e.g. creator "u1" gives "u1,".
            mOwners = string.Format("{0},", createuser);
            // The "admin" creator always gets the admin group and the "rwxrwxrwx" privilege
            // string, whatever usergroups says. Other creators keep usergroups and get
            // "rwxrwxr--".
            if (createuser == "admin")
            {
                mUserGroups = "admin,";
                mPrivilege = "rwxrwxrwx";
            }
            else
            {
                mUserGroups = usergroups;
                mPrivilege = "rwxrwxr--";
            }
            // These go through the setters, but with events still off nothing is raised. IsSubFlow
            // becomes true, though a timer still reads false.
            this.IsSubFlow = true;
            this.State = EFlowState.fstQuit;
        }
        /// <summary>
        /// Leaves name, parent, creator, creation time and date parameter name unset (null).
        /// </summary>
        public CData_Flow()
        {
            mDataContainer_Modul = new CDataContainer_Modul(this);
            mDataContainer_FlowPara = new CDataContainer_Para(this);
            this.IsSubFlow = true;
            this.State = EFlowState.fstQuit;
        }
        public CData_Job GetJobByID(int jobid)
        {
            // Searches modules in list order and returns the first job with the ID, or null.
            if (DataContainer_Modul.List == null)
                return null;
            foreach (CData_Modul tModul in DataContainer_Modul.List)
            {
                CData_Job tJob = tModul.DataContainer_Job.GetByID(jobid);
                if (tJob != null)
                {
                    return tJob;
                }
            }
            return null ;
        }
        public CData_Job GetJobByName(string jobname)
        {
            if (DataContainer_Modul.List == null)
                return null;
            foreach (CData_Modul tModul in DataContainer_Modul.List)
            {
                CData_Job tJob = tModul.DataContainer_Job.GetByName(jobname);
                if (tJob != null)
                {
                    return tJob;
                }
            }
            return null;
        }
        public List<CData_Job> GetAllJob()
        {
            // Returns null only when the module list itself is null; a module whose job list is
            // null adds nothing.
            if (DataContainer_Modul.List == null)
                return null;
            List<CData_Job> tReturn = new List<CData_Job>();
            foreach (CData_Modul tModul in DataContainer_Modul.List)
            {
                List<CData_Job> tList = tModul.DataContainer_Job.AllNodes();
                if (tList != null)
                    tReturn.AddRange(tList);
            }
            return tReturn ;
        }

	}
}
