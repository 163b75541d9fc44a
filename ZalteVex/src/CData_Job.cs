/*
 * Holds one job of a flow as an editable, observable record: plain fields for identity and layout,
 * trimmed and length-checked string settings, and CAttrValue settings whose vflag marks the value
 * as the job's own, a default, or taken from the parent job that the owning container reports.
 * Most setters follow one path: normalise the input, compare it with the stored value, resolve any
 * default or inheritance, store the result, then fill the shared args object and call
 * OnJobChanged. Subscribers hear of a change only when IsJobChangeEventActive is true and a
 * container is set. Inherit builds a child template, and the Moni properties format run state for
 * display.
 */
using System;
using FensaNia;
using FensaNia.Validation;

namespace ZalteVex
{
    /// <summary>
    /// 作业数据类，程序控制过程经常会使用此类
    /// </summary>
    [Serializable]
    public class CData_Job : IDisposable
    {
        /// <summary>
        /// 作业被修改通知事件
        /// </summary>
        public event System.EventHandler JobChanged;

        /// <summary>
        /// One argument object is reused for every notification this job raises. Each setter
        /// overwrites OldValue, NewValue and JobFieldID before calling OnJobChanged, so a handler
        /// that keeps the reference will see it change on the next edit.
        /// </summary>
        private EventJobFieldValueChangeArgs args = new EventJobFieldValueChangeArgs();

        /// <summary>
        /// 所属模块对象
        /// </summary>
        public CData_Modul ModulObject;

        /// <summary>
        /// Starts false, so a newly built job stores every setter value without notifying anyone.
        /// The setters check this flag before touching args, and OnJobChanged checks it again.
        /// </summary>
        private bool mIsJobChangeEventActive;
        /// <summary>
        /// 获取或设置一个值表示作业修改事件是否响应
        /// </summary>
        public bool IsJobChangeEventActive
        {
            get { return mIsJobChangeEventActive; }
            set { mIsJobChangeEventActive = value; }
        }

        /// <summary>
        /// 触发作业被修改通知事件
        /// </summary>
        /// <param name="args">作业修改事件参数</param>
        void OnJobChanged(EventJobFieldValueChangeArgs args)
        {
            //没有模块的作业无需通知
            if (mParent == null)            
                return;            

            // Reached only for jobs that sit in a container. The handler runs synchronously after
            // the setter has stored the new value, so reading the property from inside the handler
            // returns the new value, while the previous one is in OldValue.
            if (JobChanged != null && mIsJobChangeEventActive)
                JobChanged(this, args);
        }

        #region 作业字段属性同数据库字段属性
        /// <summary>
        /// 获取应用名称
        /// </summary>
        public string AppName
        {
            get
            {
                // AppName, FlowName and ModulName are read from the parent container, and each
                // returns null for a job that has no container.
                if (mParent == null)
                    return null;

                return mParent.AppName;
            }
        }

        /// <summary>
        /// 获取作业流名称
        /// </summary>
        public string FlowName
        {
            get
            {
                if (mParent == null)
                    return null;

                return mParent.FlowName;
            }
        }

        /// <summary>
        /// 获取模块名称
        /// </summary>
        public string ModulName
        {
            get
            {
                if (mParent == null)
                    return null;
                return mParent.ModulName;
            }
        }

        //节点ID
        private int mNodeID;
        /// <summary>
        /// 获取或设置作业的ID
        /// </summary>
        public int NodeID
        {
            get { return mNodeID; }
            set { mNodeID = value; }
        }

        private int mJobType;
        /// <summary>
        /// 获取或设置注册表主键，仅用于数据库
        /// </summary>
        public int JobType
        {
            get { return mJobType; }
            set { mJobType = value; }
        }

        /// <summary>
        /// Short type key that also drives NodeAttr and RunAttr. The values serial, parallel,
        /// include, begin and end are compared as literal strings here and in VirResource.
        /// </summary>
        private string mTypeName;
        /// <summary>
        /// 获取或设置作业类型名称
        /// </summary>
        public string TypeName
        {
            get
            {
                return mTypeName;
            }
            set
            {
                string strtemp;
                // Non-empty input is trimmed, and anything longer than 10 characters after
                // trimming is dropped, leaving the old type in place. Null and empty values pass
                // through untrimmed.
                if (!string.IsNullOrEmpty(value))
                {
                    strtemp = value.Trim();
                    if (strtemp.Length > 10)
                        return;
                }
                else
                    strtemp = value;

                // A change is accepted only when the value differs and the current type is not
                // begin or end. Begin and end can themselves be assigned only while the current
                // type is null or empty. For example, null to begin is accepted, a job typed copy
                // changed to begin is rejected, and begin changed to anything is rejected, so
                // those two types are fixed once set.
                if (mTypeName != strtemp && mTypeName != "begin" && mTypeName != "end" && (string.IsNullOrEmpty(mTypeName) || (!string.IsNullOrEmpty(mTypeName) && strtemp != "begin" && strtemp != "end")))
                {
                    //设置type，同时改变CData_Job内部作业属性                    
                    if (strtemp == "serial")
                    {
                        // serial and parallel make the job a group node with the matching run
                        // mode. Every other type, including null or empty, makes it a plain job
                        // node. These fields are written directly, so no RunAttr or NodeAttr
                        // notification is raised, only the TypeName one below.
                        mNodeAttr = EJobNodeAttr.jnaGroupNode;
                        mRunAttr = EJobRunAttr.jraSerial;
                    }
                    else if (strtemp == "parallel")
                    {
                        mNodeAttr = EJobNodeAttr.jnaGroupNode;
                        mRunAttr = EJobRunAttr.jraParallel;
                    }
                    else
                    {
                        mNodeAttr = EJobNodeAttr.jnaJobNode;
                        mRunAttr = EJobRunAttr.jraJobNode;
                    }
                    // With events off, only the type field is stored here; the node and run
                    // attributes above are updated in either case.
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mTypeName;
                        args.NewValue = strtemp;
                        args.JobFieldID = EJobAttribute.TypeName;
                        // The field is updated before OnJobChanged, so handlers that read TypeName
                        // see the new value.
                        mTypeName = strtemp;
                        OnJobChanged(args);
                    }
                    else
                        mTypeName = strtemp;
                }
            }
        }

        /// <summary>
        /// The setter keeps this name unique among the jobs of the parent container through the
        /// GetByName check.
        /// </summary>
        private string mName;
        /// <summary>
        /// 获取或设置作业名称
        /// </summary>
        [MaxLength(60)]
        [CustomInput()]
        [NotNull]
        public string Name
        {
            get { return mName; }
            set
            {
                string oldVal = mName;
                // Assigning the current name does nothing and raises no event.
                if (oldVal == value)
                    return;

                //如果上级模块已存在同名作业，作业名称无法修改
                if (mParent != null && mParent.GetByName(value) != null)
                    return;

                //赋值
                mName = value;

                //针对此属性进行合法性校验
                try
                {
                    // ValidateProperty receives only the property name, so the candidate is stored
                    // first for it to inspect. If it throws anything, the catch restores the
                    // previous name and returns without notifying.
                    this.ValidateProperty("Name");
                }
                catch (Exception)
                {                    
                    mName = oldVal;
                    return;
                }

                // oldVal != value is always true at this point because equal values returned
                // earlier, so only the event flag decides whether to notify.
                if (oldVal != value && mIsJobChangeEventActive)
                {
                    args.OldValue = oldVal;
                    args.NewValue = mName;
                    args.JobFieldID = EJobAttribute.name;
                    OnJobChanged(args);
                }
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, as PrevShell and NextShell do.
        /// </summary>
        private string mProgName = string.Empty;
        /// <summary>
        /// 获取或设置作业程序名称
        /// </summary>
        public string ProgName
        {
            get { return mProgName; }
            set
            {
                string strtemp;
                // The setter trims the input, drops values longer than 200 characters without
                // notice, and then notifies only on a real change. PrevShell and NextShell repeat
                // this sequence with their own fields and IDs.
                if (!string.IsNullOrEmpty(value))
                {
                    strtemp = value.Trim();
                    if (strtemp.Length > 200)                    
                        return;
                }                
                else                
                    strtemp = value;

                // Null and empty strings are stored untrimmed and compare as different, so
                // switching between them counts as a change and notifies.
                if (mProgName != strtemp)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mProgName;
                        args.NewValue = strtemp;
                        args.JobFieldID = EJobAttribute.progname;
                        mProgName = strtemp;
                        OnJobChanged(args);
                    }
                    else                    
                        mProgName = strtemp;
                }
            }
        }

        private string mAutoRun;
        /// <summary>
        /// 获取或设置自动运行标志
        /// </summary>
        [MaxLength(10)]
        public string AutoRun
        {
            get { return mAutoRun; }
            set
            {
                string strtemp;
                // The value is trimmed but not length-checked. Unlike Name and Desc, this setter
                // does not call ValidateProperty, so the MaxLength(10) attribute is not applied
                // here.
                if (!string.IsNullOrEmpty(value))
                    strtemp = value.Trim();
                else
                    strtemp = value;

                if (mAutoRun != strtemp)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mAutoRun;
                        args.NewValue = strtemp;
                        args.JobFieldID = EJobAttribute.autorun;
                        mAutoRun = strtemp;
                        OnJobChanged(args);
                    }
                    else
                        mAutoRun = strtemp;
                }
            }
        }

        private string mPrevShell = string.Empty;
        /// <summary>
        /// 获取或设置执行前Shell名
        /// </summary>
        public string PrevShell
        {
            get { return mPrevShell; }
            set
            {
                string strtemp;
                if (!string.IsNullOrEmpty(value))
                {
                    strtemp = value.Trim();
                    if (strtemp.Length > 200)
                        return;
                }
                else
                    strtemp = value;

                if (mPrevShell != strtemp)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mPrevShell;
                        args.NewValue = strtemp;
                        args.JobFieldID = EJobAttribute.prevshell;
                        mPrevShell = strtemp;
                        OnJobChanged(args);
                    }
                    else
                        mPrevShell = strtemp;
                }
            }
        }

        /// <summary>
        /// NextShell is backed by mBackShell and reports itself as EJobAttribute.nextshell.
        /// </summary>
        private string mBackShell = string.Empty;
        /// <summary>
        /// 获取或设置执行后Shell名
        /// </summary>
        public string NextShell
        {
            get { return mBackShell; }
            set
            {
                string strtemp;
                if (!string.IsNullOrEmpty(value))
                {
                    strtemp = value.Trim();
                    if (strtemp.Length > 200)
                        return;
                }
                else
                    strtemp = value;

                if (mBackShell != strtemp)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mBackShell;
                        args.NewValue = strtemp;
                        args.JobFieldID = EJobAttribute.nextshell;
                        mBackShell = strtemp;
                        OnJobChanged(args);
                    }
                    else
                        mBackShell = strtemp;
                }
            }
        }


        /// <summary>
        /// 作业执行返回值
        /// </summary>
        public int RunResult { get; set; }

        /// <summary>
        /// 作业成功运行次数
        /// </summary>
        public int OkNum { get; set; }
        

        /// <summary>
        /// Resource count paired with a vflag. Depending on the job type and the parent job, the
        /// setter may rewrite both the number and the flag.
        /// </summary>
        private CAttrValue<int> mVirResource;
        /// <summary>
        /// 获取或设置系统资源
        /// </summary>
        public CAttrValue<int> VirResource
        {
            get { return mVirResource; }
            set
            {
                // A vfSelf value is kept only when it is in range: serial, parallel and include
                // accept 0 and up, and other types need at least 1. Out-of-range input is flagged
                // vfDefault and fed back through this setter, which then takes the parent-job
                // branch, so the recursion stops after one step. Example: a plain job set to
                // {vfSelf, 0} is re-entered as {vfDefault, 0}.
                CAttrValue<int> tempVal = value;
                //对系统资源赋值初始化
                if (tempVal.vflag == EValueFlag.vfSelf)
                {
                    if (this.TypeName == "serial" || this.TypeName == "parallel" || this.TypeName == "include")
                    { if (tempVal.value < 0) { tempVal.vflag = EValueFlag.vfDefault; VirResource = tempVal; return; } }
                    else
                    { if (tempVal.value < 1) { tempVal.vflag = EValueFlag.vfDefault; VirResource = tempVal; return; } }
                }
                else
                {
                    // For vfDefault and vfInherit requests, the parent job decides the flag. If
                    // the parent's resource value is 0 and a container exists, the job takes
                    // vfDefault and its type's Defaultvirres. For any other parent value it takes
                    // vfInherit and copies that value. Example: with a parent at 4, a request of
                    // {vfDefault, 0} is stored as {vfInherit, 4}. Without a parent job, the
                    // request is kept as given.
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                    {
                        //判断当前作业资源数是否= 0 及是否有模块
                        if (pjob.VirResource.value==0 && this.Parent != null)
                        {
                            tempVal.vflag = EValueFlag.vfDefault;
                            // Walks eight Parent links up from the container to reach
                            // DataContainer_JobType, then looks up this job's type by mTypeName.
                            // If no type matches, the flag is already vfDefault but the number
                            // stays as requested.
                            CData_JobType objtmp = this.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent.DataContainer_JobType.GetByName(mTypeName);
                            if (objtmp != null)                           
                                tempVal.value = objtmp.Defaultvirres;                            
                        }
                        else
                        {
                            tempVal.vflag = EValueFlag.vfInherit;
                            tempVal.value = pjob.VirResource.value;
                        }
                    }
                }

                // The comparison uses the resolved tempVal, so a change in the flag alone, such as
                // vfDefault to vfInherit with the same number, still notifies.
                if (mVirResource.value != tempVal.value || mVirResource.vflag != tempVal.vflag)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mVirResource;
                        args.NewValue = tempVal;
                        args.JobFieldID = EJobAttribute.virresource;
                        mVirResource = tempVal;
                        OnJobChanged(args);
                    }
                    else                    
                        mVirResource = tempVal;
                    
                }
            }
        }

        /// <summary>
        /// 获取或设置作业重启次数
        /// </summary>
        public int ReNum { get; set; }
        

        private string mDesc;
        /// <summary>
        /// 获取或设置作业描述
        /// </summary>
        [MaxLength(100)]        
        public string Desc
        {
            get { return this.mDesc; }
            set
            {
                // Unlike Name, there is no early return for an equal value: validation always
                // runs, and only the notification depends on the value having changed.
                string oldVal = mDesc;
                //赋值
                mDesc = value;

                //针对此属性进行合法性校验
                try
                {
                    // If ValidateProperty throws anything, the previous description is restored
                    // and nothing is raised.
                    this.ValidateProperty("Desc");
                }
                catch (Exception)
                {                    
                    mDesc = oldVal;
                    return;
                }

                if (oldVal != value && mIsJobChangeEventActive)
                {
                    args.OldValue = oldVal;
                    args.NewValue = mDesc;
                    args.JobFieldID = EJobAttribute.jobdesc;
                    OnJobChanged(args);
                }
            }
        }

        /// <summary>
        /// The getter refreshes this field for inherited and default flags, so simply reading
        /// AgentID can change mAgentID.
        /// </summary>
        private CAttrValue<string> mAgentID;
        /// <summary>
        /// 获取或设置代理名称
        /// </summary>
        public CAttrValue<string> AgentID
        {
            get
            {
                // An inherited agent is re-read from the parent job's AgentID getter on every
                // access, so a chain of inheriting jobs resolves up to the nearest ancestor that
                // does not inherit. With no parent job, the last stored value is returned.
                if (mAgentID.vflag == EValueFlag.vfInherit)
                {
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                        mAgentID.value = pjob.AgentID.value;
                }
                else if (mAgentID.vflag == EValueFlag.vfDefault)
                {
                    // The default agent is the CtlNode name of the object six Parent links above
                    // the container. Any exception while walking that chain, for example for a job
                    // with no container, is swallowed and the previously stored value is returned.
                    try
                    {
                        //运行宿主默认为控制节点
                        CData_App objApp = this.Parent.Parent.Parent.Parent.Parent.Parent;
                        mAgentID.value = objApp.CtlNode.Name;
                    }
                    catch (Exception)
                    {
                    }
                }
                return mAgentID;
            }
            set
            {
                // The setter compares the raw request and then resolves it. vfDefault stores an
                // empty string, which the getter later replaces with the control node name.
                // vfInherit copies the parent job's current agent. vfSelf keeps the given text.
                if (mAgentID.value != value.value || mAgentID.vflag != value.vflag)
                {
                    CAttrValue<string> tempVal = value;
                    if (tempVal.vflag == EValueFlag.vfDefault)                    
                        tempVal.value = "";                    
                    else if (tempVal.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)
                            tempVal.value = pjob.AgentID.value;
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mAgentID;
                        args.NewValue = tempVal;
                        args.JobFieldID = EJobAttribute.agentid;
                        mAgentID = tempVal;
                        OnJobChanged(args);
                    }
                    else
                        mAgentID = tempVal;
                }
            }
        }

        /// <summary>
        /// Not among the attributes that Inherit marks as inherited.
        /// </summary>
        private CAttrValue<string> mHostUser;
        /// <summary>
        /// 获取或设置宿主用户
        /// </summary>
        public CAttrValue<string> HostUser
        {
            get
            {
                // Uses the same inherit refresh as AgentID, but a default host user is always the
                // empty string.
                if (mHostUser.vflag == EValueFlag.vfInherit)
                {
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                        mHostUser.value = pjob.HostUser.value;
                }
                else if (mHostUser.vflag == EValueFlag.vfDefault)
                {
                    try
                    {
                        mHostUser.value = "";
                    }
                    catch (Exception)
                    {
                    }
                }
                return mHostUser;
            }
            set
            {
                // Resolution mirrors AgentID: a default becomes the empty string, an inherited
                // value is copied from the parent job, and any other value is kept as given.
                if (mHostUser.value != value.value || mHostUser.vflag != value.vflag)
                {
                    CAttrValue<string> tempVal = value;
                    if (tempVal.vflag == EValueFlag.vfDefault)                    
                        tempVal.value = "";                    
                    else if (tempVal.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)
                            tempVal.value = pjob.HostUser.value;
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mHostUser;
                        args.NewValue = tempVal;
                        args.JobFieldID = EJobAttribute.hostuser;
                        mHostUser = tempVal;
                        OnJobChanged(args);
                    }
                    else
                        mHostUser = tempVal;
                }
            }
        }

        private CAttrValue<string> mMoniTitle;
        /// <summary>
        /// 获取或设置作业监控任务标题
        /// </summary>
        public CAttrValue<string> MoniTitle
        {
            get { return mMoniTitle; }
            set
            {
                CAttrValue<string> tempVal;
                // Non-empty titles are trimmed, and titles over 50 characters are dropped without
                // notice. Condition, TimingPlan, Period and IgnoreErr follow the same pattern with
                // limits of 300, 50, 50 and 200.
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 50)
                        return;
                }
                else
                    tempVal = value;

                // The change test uses the trimmed request. Resolution then turns vfDefault into
                // an empty title and vfInherit into the parent job's title at this moment. The
                // getter returns the field as stored, so that copy is not refreshed later.
                if (mMoniTitle.value != tempVal.value || mMoniTitle.vflag != tempVal.vflag)
                {
                    CAttrValue<string> tempVal2 = tempVal;
                    if (tempVal2.vflag == EValueFlag.vfDefault)                    
                        tempVal2.value = "";                    
                    else if (tempVal2.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal2.value = pjob.MoniTitle.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mMoniTitle;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.monititle;
                        mMoniTitle = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mMoniTitle = tempVal2;                    
                }
            }
        }

        private CAttrValue<string> mPara;
        /// <summary>
        /// 获取或设置作业参数
        /// </summary>
        public CAttrValue<string> Para
        {
            get { return mPara; }
            set
            {
                CAttrValue<string> tempVal;
                // Non-empty parameters are trimmed, and anything longer than 1000 characters is
                // dropped without notice.
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 1000)
                        return;
                }
                else
                    tempVal = value;
                
                CAttrValue<string> tempVal2 = tempVal;
                // If a vfSelf request changes the parameters to empty, it is flagged vfDefault and
                // re-applied, so clearing a job's own parameters falls back to the branch below.
                // An empty vfSelf request that equals the current value stays vfSelf.
                if (tempVal2.vflag == EValueFlag.vfSelf)
                {
                    if (mPara.value != tempVal.value)
                    {
                        if (string.IsNullOrEmpty(tempVal2.value))
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            // The recursive call cannot repeat, because it arrives flagged
                            // vfDefault and skips the vfSelf branch.
                            this.Para = tempVal2;
                            return;
                        }
                    }
                }
                else
                {
                    // Requests that are not vfSelf follow the parent job. If the parent's Para is
                    // empty, the job type's DefaultPara is used with vfDefault; otherwise the
                    // parent's text is copied with vfInherit. Without a parent job, the trimmed
                    // request is stored as given.
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                    {
                        if (string.IsNullOrEmpty(pjob.Para.value) && this.Parent != null)
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            CData_JobType objtmp = this.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent.DataContainer_JobType.GetByName(mTypeName);
                            if (objtmp != null)                            
                                tempVal2.value = objtmp.DefaultPara;                            
                        }
                        else
                        {
                            tempVal2.vflag = EValueFlag.vfInherit;
                            tempVal2.value = pjob.Para.value;
                        }
                    }
                }

                // The change test compares the stored field with tempVal, the trimmed request,
                // while tempVal2, the resolved value, is what gets stored and sent as NewValue.
                // ExpPara, SuccessV, ErrorV, FailedV and WarnningV follow the same sequence.
                if (mPara.value != tempVal.value || mPara.vflag != tempVal.vflag)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mPara;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.para;
                        mPara = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mPara = tempVal2;
                }
            }
        }

        private CAttrValue<string> mExpPara;
        /// <summary>
        /// 获取或设置作业外置参数
        /// </summary>
        public CAttrValue<string> ExpPara
        {
            get { return mExpPara; }
            set
            {
                CAttrValue<string> tempVal;
                // Works the same way as Para, with a 500-character limit and the job type's
                // DefaultExpPara as the default.
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 500)
                        return;
                }
                else
                    tempVal = value;

                CAttrValue<string> tempVal2 = tempVal;
                if (tempVal2.vflag == EValueFlag.vfSelf)
                {
                    if (mExpPara.value != tempVal.value)
                    {
                        if (string.IsNullOrEmpty(tempVal2.value))
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            this.ExpPara = tempVal2;
                            return;
                        }
                    }
                }
                else
                {
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                    {
                        if (string.IsNullOrEmpty(pjob.ExpPara.value) && this.Parent != null)
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            CData_JobType objtmp = this.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent.DataContainer_JobType.GetByName(mTypeName);
                            if (objtmp != null)                            
                                tempVal2.value = objtmp.DefaultExpPara;                            
                        }
                        else
                        {
                            tempVal2.vflag = EValueFlag.vfInherit;
                            tempVal2.value = pjob.ExpPara.value;
                        }
                    }
                }

                if (mExpPara.value != tempVal.value || mExpPara.vflag != tempVal.vflag)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mExpPara;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.exppara;
                        mExpPara = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mExpPara = tempVal2;                    
                }
            }
        }

        private CAttrValue<string> mCondition;
        /// <summary>
        /// 获取或设置作业启动条件
        /// </summary>
        public CAttrValue<string> Condition
        {
            get { return mCondition; }
            set
            {
                CAttrValue<string> tempVal;
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 300)
                        return;
                }
                else
                    tempVal = value;

                // A default start condition is the empty string. An inherited condition is copied
                // from the parent job once, at assignment.
                if (mCondition.value != tempVal.value || mCondition.vflag != tempVal.vflag)
                {
                    CAttrValue<string> tempVal2 = tempVal;
                    if (tempVal2.vflag == EValueFlag.vfDefault)
                        tempVal2.value = "";
                    else if (tempVal2.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal2.value = pjob.Condition.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mCondition;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.condition;
                        mCondition = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mCondition = tempVal2;                    
                }
            }
        }

        private CAttrValue<string> mTimingPlan;
        /// <summary>
        /// 获取或设置时间计划
        /// </summary>
        public CAttrValue<string> TimingPlan
        {
            get { return mTimingPlan; }
            set
            {
                CAttrValue<string> tempVal;
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 50)
                        return;
                }
                else
                    tempVal = value;

                // A default time plan is the empty string. An inherited plan is the parent job's
                // plan copied at assignment.
                if (mTimingPlan.value != tempVal.value || mTimingPlan.vflag != tempVal.vflag)
                {
                    CAttrValue<string> tempVal2 = tempVal;
                    if (tempVal2.vflag == EValueFlag.vfDefault)
                        tempVal2.value = "";
                    else if (tempVal2.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal2.value = pjob.TimingPlan.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mTimingPlan;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.timingplan;
                        mTimingPlan = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mTimingPlan = tempVal2;                    
                }
            }
        }

        /// <summary>
        /// TypeName normally sets this field as a side effect and writes it directly; assigning
        /// through this property is the path that notifies.
        /// </summary>
        private EJobRunAttr mRunAttr;
        /// <summary>
        /// 获取或设置作业运行属性
        /// </summary>
        public EJobRunAttr RunAttr
        {
            get { return mRunAttr; }
            set
            {
                if (mRunAttr != value)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mRunAttr;
                        args.NewValue = value;
                        args.JobFieldID = EJobAttribute.RunAttr;
                        mRunAttr = value;
                        OnJobChanged(args);
                    }
                    else                    
                        mRunAttr = value;                    
                }
            }
        }

        private EJobNodeAttr mNodeAttr;
        /// <summary>
        /// 获取或设置作业节点属性
        /// </summary>
        public EJobNodeAttr NodeAttr
        {
            get { return mNodeAttr; }
            set
            {
                // Unlike RunAttr, there is no equality check, so with events active every
                // assignment notifies, even when the value is unchanged.
                if (mIsJobChangeEventActive)
                {
                    args.OldValue = mNodeAttr;
                    args.NewValue = value;
                    args.JobFieldID = EJobAttribute.NodeAttr;
                    mNodeAttr = value;
                    OnJobChanged(args);
                }
                else                
                    mNodeAttr = value;                
            }
        }

        private CAttrValue<int> mPriority;
        /// <summary>
        /// 获取或设置作业优先级
        /// </summary>
        public CAttrValue<int> Priority
        {
            get { return mPriority; }
            set
            {
                // The raw request is compared first, then vfDefault resolves to 1 and vfInherit to
                // the parent job's priority. InitJob seeds a new job with 10 directly, without
                // going through this setter.
                if (mPriority.value != value.value || mPriority.vflag != value.vflag)
                {
                    CAttrValue<int> tempVal = value;
                    if (tempVal.vflag == EValueFlag.vfDefault)                    
                        tempVal.value = 1;                    
                    else if (tempVal.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal.value = pjob.Priority.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mPriority;
                        args.NewValue = tempVal;
                        args.JobFieldID = EJobAttribute.priority;
                        mPriority = tempVal;
                        OnJobChanged(args);
                    }
                    else                    
                        mPriority = tempVal;
                }
            }
        }

        private CAttrValue<int> mMaxNum;
        /// <summary>
        /// 获取或设置最大实例数
        /// </summary>
        public CAttrValue<int> MaxNum
        {
            get { return mMaxNum; }
            set
            {
                // Resolves the same way as Priority; a default maximum instance count is 1, which
                // matches what InitJob seeds.
                if (mMaxNum.value != value.value || mMaxNum.vflag != value.vflag)
                {
                    CAttrValue<int> tempVal = value;
                    if (tempVal.vflag == EValueFlag.vfDefault)                    
                        tempVal.value = 1;                    
                    else if (tempVal.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal.value = pjob.MaxNum.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mMaxNum;
                        args.NewValue = tempVal;
                        args.JobFieldID = EJobAttribute.maxnum;
                        mMaxNum = tempVal;
                        OnJobChanged(args);
                    }
                    else                    
                        mMaxNum = tempVal;
                }
            }
        }

        private CAttrValue<int> mErrDelay;
        /// <summary>
        /// 获取或设置失败重试间隔
        /// </summary>
        public CAttrValue<int> ErrDelay
        {
            get { return mErrDelay; }
            set
            {
                // Resolves the same way as Priority. vfDefault gives 1 here, while InitJob seeds
                // 30 directly into the field.
                if (mErrDelay.value != value.value || mErrDelay.vflag != value.vflag)
                {
                    CAttrValue<int> tempVal = value;
                    if (tempVal.vflag == EValueFlag.vfDefault)                    
                        tempVal.value = 1;                    
                    else if (tempVal.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal.value = pjob.ErrDelay.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mErrDelay;
                        args.NewValue = tempVal;
                        args.JobFieldID = EJobAttribute.errdelay;
                        mErrDelay = tempVal;
                        OnJobChanged(args);
                    }
                    else                    
                        mErrDelay = tempVal;                    
                }
            }
        }

        private int mCycleCount = 1;
        /// <summary>
        /// 获取或设置周期循环数
        /// </summary>
        public int CycleCount
        {
            get { return mCycleCount; }
            set
            {
                // Negative counts and unchanged values are ignored, so 0 is the lowest accepted
                // value. Timeout and CycleInterval apply the same rule.
                if (value != mCycleCount && value >= 0)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mCycleCount;
                        args.NewValue = value;
                        mCycleCount = value;
                        args.JobFieldID = EJobAttribute.cyclecount;                        
                        OnJobChanged(args);
                    }
                    else                    
                        mCycleCount = value;                    
                }
            }
        }

        /// <summary>
        /// 作业超时时间
        /// </summary>
        private int mTimeout = 0;
        /// <summary>
        /// Starts at 0. The setter ignores negative and unchanged values and, when events are
        /// active, reports EJobAttribute.timeout.
        /// </summary>
        public int Timeout
        {
            get { return mTimeout; }
            set
            {
                if (value != mTimeout && value >= 0)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mTimeout;
                        args.NewValue = value;
                        mTimeout = value;
                        args.JobFieldID = EJobAttribute.timeout;
                        OnJobChanged(args);
                    }
                    else
                        mTimeout = value;
                }
            }
        }

        private int mCycleInterval = 0;
        /// <summary>
        /// 获取或设置周期循环间隔
        /// </summary>
        public int CycleInterval
        {
            get { return mCycleInterval; }
            set
            {
                if (value != mCycleInterval && value >= 0)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mCycleInterval;
                        args.NewValue = value;
                        mCycleInterval = value;
                        args.JobFieldID = EJobAttribute.cycleinterval;
                        OnJobChanged(args);
                    }
                    else                    
                        mCycleInterval = value;                    
                }
            }
        }

        private string mCycleBreak;
        /// <summary>
        /// 获取或设置作业循环中止条件
        /// </summary>
        [MaxLength(200)]
        public string CycleBreak
        {
            get { return mCycleBreak; }
            set
            {
                string strtemp;
                // The value is trimmed only. The MaxLength(200) attribute is not applied, because
                // this setter does not call ValidateProperty.
                if (!string.IsNullOrEmpty(value))
                    strtemp = value.Trim();
                else
                    strtemp = value;
                
                if (mCycleBreak != strtemp)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mCycleBreak;
                        args.NewValue = strtemp;
                        args.JobFieldID = EJobAttribute.cyclebreak;
                        mCycleBreak = strtemp;
                        OnJobChanged(args);
                    }
                    else                    
                        mCycleBreak = strtemp;                    
                }
            }
        }

        private string mIsSplit;
        /// <summary>
        /// 获取或设置是否可拆分
        /// </summary>

        [MaxLength(10)]
        public string IsSplit
        {
            get { return mIsSplit; }
            set
            {
                string strtemp;
                // Stores trimmed text with the same pattern as CycleBreak, so MaxLength(10) is not
                // applied by the setter.
                if (!string.IsNullOrEmpty(value))
                    strtemp = value.Trim();
                else
                    strtemp = value;

                if (mIsSplit != strtemp)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mIsSplit;
                        args.NewValue = strtemp;
                        args.JobFieldID = EJobAttribute.issplit;
                        mIsSplit = strtemp;
                        OnJobChanged(args);
                    }
                    else                    
                        mIsSplit = strtemp;                    
                }
            }
        }

        private string mSplitCount;
        /// <summary>
        /// 获取或设置拆分个数表达式
        /// </summary>
        [MaxLength(50)]
        public string SplitCount
        {
            get { return mSplitCount; }
            set
            {
                string strtemp;
                // Stores the trimmed expression without calling ValidateProperty, so MaxLength(50)
                // is not applied here.
                if (!string.IsNullOrEmpty(value))
                    strtemp = value.Trim();
                else
                    strtemp = value;

                if (mSplitCount != strtemp)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mSplitCount;
                        args.NewValue = strtemp;
                        args.JobFieldID = EJobAttribute.splitcount;
                        mSplitCount = strtemp;
                        OnJobChanged(args);
                    }
                    else                    
                        mSplitCount = strtemp;                    
                }
            }
        }

        private CAttrValue<string> mIgnoreErr;
        /// <summary>
        /// 获取或设置忽略错误检测
        /// </summary>
        public CAttrValue<string> IgnoreErr
        {
            get
            {
                // The refresh reads the parent's mIgnoreErr field directly rather than its
                // IgnoreErr property. A parent that itself inherits therefore contributes its last
                // stored value, without resolving any further up the chain.
                if (mIgnoreErr.vflag == EValueFlag.vfInherit)
                {
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                        mIgnoreErr.value = pjob.mIgnoreErr.value;
                }
                else if (mIgnoreErr.vflag == EValueFlag.vfDefault)
                {
                    try
                    {
                        mIgnoreErr.value = "";
                    }
                    catch (Exception)
                    {
                    }
                }
                return mIgnoreErr;
            }
            set
            {
                CAttrValue<string> tempVal;
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 200)
                        return;
                }
                else
                    tempVal = value;

                // Resolves as MoniTitle does, with the empty string as the default.
                if (mIgnoreErr.value != tempVal.value || mIgnoreErr.vflag != tempVal.vflag)
                {
                    CAttrValue<string> tempVal2 = tempVal;
                    if (tempVal2.vflag == EValueFlag.vfDefault)
                        tempVal2.value = "";
                    else if (tempVal2.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal2.value = pjob.IgnoreErr.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mIgnoreErr;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.ignoreerr;
                        mIgnoreErr = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mIgnoreErr = tempVal2;                    
                }
            }
        }

        private string mLean;
        /// <summary>
        /// 获取或设置引用表达式
        /// </summary>
        public string Lean
        {
            get { return mLean; }
            set
            {
                // Lean and Ostr store the value as given, with no trimming or length check. They
                // notify on any difference, including a change to or from null.
                if (value != mLean)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mLean;
                        args.NewValue = value;
                        mLean = value;
                        args.JobFieldID = EJobAttribute.lean;
                        OnJobChanged(args);
                    }
                    else
                        mLean = value;
                }
            }
        }

        private string mOstr;
        /// <summary>
        /// 获取或设置输出表达式
        /// </summary>
        public string Ostr
        {
            get { return mOstr; }
            set
            {
                if (value != mOstr)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mOstr;
                        args.NewValue = value;
                        mOstr = value;
                        args.JobFieldID = EJobAttribute.ostr;
                        OnJobChanged(args);
                    }
                    else
                        mOstr = value;
                }
            }
        }

        private CAttrValue<string> mPeriod;
        /// <summary>
        /// 获取或设置运行周期 
        /// </summary>
        public CAttrValue<string> Period
        {
            get { return mPeriod; }
            set
            {
                CAttrValue<string> tempVal;
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 50)
                        return;
                }
                else
                    tempVal = value;

                // Period text is trimmed and capped at 50 characters; vfDefault resolves to an
                // empty period.
                if (mPeriod.value != tempVal.value || mPeriod.vflag != tempVal.vflag)
                {
                    CAttrValue<string> tempVal2 = tempVal;
                    if (tempVal2.vflag == EValueFlag.vfDefault)
                        tempVal2.value = "";
                    else if (tempVal2.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal2.value = pjob.Period.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mPeriod;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.period;
                        mPeriod = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mPeriod = tempVal2;                    
                }
            }
        }

        private CAttrValue<string> mDateType;
        /// <summary>
        /// 获取或设置日期类型
        /// </summary>
        public CAttrValue<string> DateType
        {
            get { return mDateType; }
            set
            {
                // vfDefault resolves to the literal msystime, the same one InitJob seeds, and
                // vfInherit copies the parent job's value. The input is not trimmed or
                // length-checked.
                if (mDateType.value != value.value || mDateType.vflag != value.vflag)
                {
                    CAttrValue<string> tempVal = value;
                    if (tempVal.vflag == EValueFlag.vfDefault)                    
                        tempVal.value = "msystime";                    
                    else if (tempVal.vflag == EValueFlag.vfInherit)
                    {
                        CData_Job pjob = ParentJob;
                        if (pjob != null)                        
                            tempVal.value = pjob.DateType.value;                        
                    }

                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mDateType;
                        args.NewValue = tempVal;
                        args.JobFieldID = EJobAttribute.datetype;
                        mDateType = tempVal;
                        OnJobChanged(args);
                    }
                    else                    
                        mDateType = tempVal;                    
                }
            }
        }

        private CAttrValue<string> mSuccessV;
        /// <summary>
        /// 获取或设置成功返回值
        /// </summary>
        public CAttrValue<string> SuccessV
        {
            get { return mSuccessV; }
            set
            {
                CAttrValue<string> tempVal;
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 100)
                        return;
                }
                else
                    tempVal = value;

                CAttrValue<string> tempVal2 = tempVal;
                // If a vfSelf request clears the value, it is re-entered as vfDefault. Default and
                // inherit requests then take their value from the parent job or from the job
                // type's SuccessV, as described for Para.
                if (tempVal2.vflag == EValueFlag.vfSelf)
                {
                    if (mSuccessV.value != tempVal.value)
                    {
                        if (string.IsNullOrEmpty(tempVal2.value))
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            this.SuccessV = tempVal2;
                            return;
                        }
                    }
                }
                else
                {
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                    {
                        if (string.IsNullOrEmpty(pjob.SuccessV.value) && this.Parent != null)
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            CData_JobType objtmp = this.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent.DataContainer_JobType.GetByName(mTypeName);
                            if (objtmp != null)                            
                                tempVal2.value = objtmp.SuccessV;                            
                        }
                        else
                        {
                            tempVal2.vflag = EValueFlag.vfInherit;
                            tempVal2.value = pjob.SuccessV.value;
                        }
                    }
                }

                if (mSuccessV.value != tempVal.value || mSuccessV.vflag != tempVal.vflag)
                {
                    // Reads the property instead of the field, which returns the same flag.
                    if (this.IsJobChangeEventActive)
                    {
                        args.OldValue = mSuccessV;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.successv;
                        mSuccessV = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mSuccessV = tempVal2;                    
                }
            }
        }

        /// <summary>
        /// Follows the Para pattern with a 100-character limit, taking its default from the job
        /// type's ErrorV.
        /// </summary>
        private CAttrValue<string> mErrorV;
        /// <summary>
        /// 获取或设置错误返回值
        /// </summary>
        public CAttrValue<string> ErrorV
        {
            get { return mErrorV; }
            set
            {
                CAttrValue<string> tempVal;
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 100)
                        return;
                }
                else
                    tempVal = value;

                CAttrValue<string> tempVal2 = tempVal;
                if (tempVal2.vflag == EValueFlag.vfSelf)
                {
                    if (mErrorV.value != tempVal.value)
                    {
                        if (string.IsNullOrEmpty(tempVal2.value))
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            this.ErrorV = tempVal2;
                            return;
                        }
                    }
                }
                else
                {
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                    {
                        if (string.IsNullOrEmpty(pjob.ErrorV.value) && this.Parent != null)
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            CData_JobType objtmp = this.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent.DataContainer_JobType.GetByName(mTypeName);
                            if (objtmp != null)                            
                                tempVal2.value = objtmp.ErrorV;                            
                        }
                        else
                        {
                            tempVal2.vflag = EValueFlag.vfInherit;
                            tempVal2.value = pjob.ErrorV.value;
                        }
                    }
                }

                if (mErrorV.value != tempVal.value || mErrorV.vflag != tempVal.vflag)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mErrorV;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.errorv;
                        mErrorV = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mErrorV = tempVal2;                    
                }
            }
        }

        /// <summary>
        /// Follows the Para pattern with a 100-character limit, taking its default from the job
        /// type's FailedV.
        /// </summary>
        private CAttrValue<string> mFailedV;
        /// <summary>
        /// 获取或设置失败返回值
        /// </summary>
        public CAttrValue<string> FailedV
        {
            get { return mFailedV; }
            set
            {
                CAttrValue<string> tempVal;
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 100)
                        return;
                }
                else
                    tempVal = value;

                CAttrValue<string> tempVal2 = tempVal;
                if (tempVal2.vflag == EValueFlag.vfSelf)
                {
                    if (mFailedV.value != tempVal.value)
                    {
                        if (string.IsNullOrEmpty(tempVal2.value))
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            this.FailedV = tempVal2;
                            return;
                        }
                    }
                }
                else
                {
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                    {
                        if (string.IsNullOrEmpty(pjob.FailedV.value) && this.Parent != null)
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            CData_JobType objtmp = this.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent.DataContainer_JobType.GetByName(mTypeName);
                            if (objtmp != null)                            
                                tempVal2.value = objtmp.FailedV;                            
                        }
                        else
                        {
                            tempVal2.vflag = EValueFlag.vfInherit;
                            tempVal2.value = pjob.FailedV.value;
                        }
                    }
                }

                if (mFailedV.value != tempVal.value || mFailedV.vflag != tempVal.vflag)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mFailedV;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.failedv;
                        mFailedV = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mFailedV = tempVal2;
                }
            }
        }

        /// <summary>
        /// Follows the Para pattern with a 100-character limit, taking its default from the job
        /// type's WarnningV.
        /// </summary>
        private CAttrValue<string> mWarnningV;
        /// <summary>
        /// 获取或设置警告返回值
        /// </summary>
        public CAttrValue<string> WarnningV
        {
            get { return mWarnningV; }
            set
            {
                CAttrValue<string> tempVal;
                if (!string.IsNullOrEmpty(value.value))
                {
                    tempVal = value;
                    tempVal.value = value.value.Trim();
                    if (tempVal.value.Length > 100)
                        return;
                }
                else
                    tempVal = value;

                CAttrValue<string> tempVal2 = tempVal;
                if (tempVal2.vflag == EValueFlag.vfSelf)
                {
                    if (mWarnningV.value != tempVal.value)
                    {
                        if (string.IsNullOrEmpty(tempVal2.value))
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            this.WarnningV = tempVal2;
                            return;
                        }
                    }
                }
                else
                {
                    CData_Job pjob = ParentJob;
                    if (pjob != null)
                    {
                        if (string.IsNullOrEmpty(pjob.WarnningV.value) && this.Parent != null)
                        {
                            tempVal2.vflag = EValueFlag.vfDefault;
                            CData_JobType objtmp = this.Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent.DataContainer_JobType.GetByName(mTypeName);
                            if (objtmp != null)                            
                                tempVal2.value = objtmp.WarnningV;                            
                        }
                        else
                        {
                            tempVal2.vflag = EValueFlag.vfInherit;
                            tempVal2.value = pjob.WarnningV.value;
                        }
                    }
                }

                if (mWarnningV.value != tempVal.value || mWarnningV.vflag != tempVal.vflag)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mWarnningV;
                        args.NewValue = tempVal2;
                        args.JobFieldID = EJobAttribute.warnningv;
                        mWarnningV = tempVal2;
                        OnJobChanged(args);
                    }
                    else                    
                        mWarnningV = tempVal2;                    
                }
            }
        }
        #endregion

        #region 作业字段属性用于监控

        //运行状态
        private EJobRunState mRunState = EJobRunState.jrsINIT;
        /// <summary>
        /// 获取或设置作业运行状态
        /// </summary>
        public EJobRunState RunState
        {
            get { return mRunState; }
            set
            {
                // The run-time fields in this region notify on any change, with no trimming or
                // validation, in the same way as RunState.
                if (mRunState != value)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mRunState;
                        args.NewValue = value;
                        args.JobFieldID = EJobAttribute.RunState;
                        mRunState = value;
                        OnJobChanged(args);
                    }
                    else                    
                        mRunState = value;                    
                }
            }
        }

        //上次运行状态
        private EJobRunState mLastRunState = EJobRunState.jrsINIT;
        /// <summary>
        /// 获取或设置作业最终运行状态
        /// </summary>
        public EJobRunState LastRunState
        {
            get { return mLastRunState; }
            set
            {
                if (mLastRunState != value)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mLastRunState;
                        args.NewValue = value;
                        args.JobFieldID = EJobAttribute.LastRunState;
                        mLastRunState = value;
                        OnJobChanged(args);
                    }
                    else                    
                        mLastRunState = value;                    
                }
            }
        }

        //运行消息
        private string mRunMsg = string.Empty;
        /// <summary>
        /// 获取或设置最新运行消息
        /// </summary>
        public string RunMsg
        {
            get { return mRunMsg; }
            set
            {
                // Starts as an empty string. Null is accepted and counts as a change from empty.
                if (mRunMsg != value)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mRunMsg;
                        args.NewValue = value;
                        args.JobFieldID = EJobAttribute.RunMsg;
                        mRunMsg = value;
                        OnJobChanged(args);
                    }
                    else                    
                        mRunMsg = value;                    
                }
            }
        }

        private string mCtlBatch;
        /// <summary>
        /// 获取或设置当前批号
        /// </summary>
        public string CtlBatch
        {
            get { return mCtlBatch; }
            set
            {
                if (mCtlBatch != value)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mCtlBatch;
                        args.NewValue = value;
                        args.JobFieldID = EJobAttribute.CtlBatch;
                        mCtlBatch = value;
                        OnJobChanged(args);
                    }
                    else                    
                        mCtlBatch = value;                    
                }
            }
        }

        private string mRunAgent;
        /// <summary>
        /// 获取或设置运行宿主
        /// </summary>
        public string RunAgent
        {
            get { return mRunAgent; }
            set
            {
                if (mRunAgent != value)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mRunAgent;
                        args.NewValue = value;
                        args.JobFieldID = EJobAttribute.RunAgent;
                        mRunAgent = value;
                        OnJobChanged(args);
                    }
                    else                    
                        mRunAgent = value;                    
                }
            }
        }

        /// <summary>
        /// StartTime, EndTime and InQueTime raise no notification. DateTime.MinValue is the unset
        /// state that CurrCostTime and the Moni time properties check for.
        /// </summary>
        private DateTime mStartTime;
        /// <summary>
        /// 获取或设置开始时间
        /// </summary>
        public DateTime StartTime
        {
            get { return mStartTime; }
            set { mStartTime = value; }
        }

        private DateTime mEndTime;
        /// <summary>
        /// 获取或设置结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return mEndTime; }
            set { mEndTime = value; }
        }

        private DateTime mInQueTime;
        /// <summary>
        /// 获取或设置入队时间
        /// </summary>
        public DateTime InQueTime
        {
            get { return mInQueTime; }
            set { mInQueTime = value; }
        }

        /// <summary>
        /// The initializer already holds Enabled, so the IsEnable assignment in InitJob finds no
        /// change and raises nothing.
        /// </summary>
        private EJobEnable mIsEnable = EJobEnable.Enabled;
        /// <summary>
        /// 获取或设置是否启用
        /// </summary>
        public EJobEnable IsEnable
        {
            get { return mIsEnable; }
            set
            {
                if (mIsEnable != value)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mIsEnable;
                        args.NewValue = value;
                        args.JobFieldID = EJobAttribute.IsEnable;
                        mIsEnable = value;
                        OnJobChanged(args);
                    }
                    else                    
                        mIsEnable = value;                    
                }
            }
        }

        /// <summary>
        /// 获取或设置循环结束时间是否使能
        /// </summary>
        public bool IsPeriodEnb { get; set; }

        private bool mIsPause = false;
        /// <summary>
        /// 获取或设置是否等待人工启动
        /// </summary>
        public bool IsPause
        {
            get { return mIsPause; }
            set
            {
                if (mIsPause != value)
                {
                    if (mIsJobChangeEventActive)
                    {
                        args.OldValue = mIsPause;
                        args.NewValue = value;
                        args.JobFieldID = EJobAttribute.IsPause;
                        mIsPause = value;
                        OnJobChanged(args);
                    }
                    else                    
                        mIsPause = value;                    
                }
            }
        }

        /// <summary>
        /// 获取或设置平均执行时间（秒）
        /// </summary>
        public int AvgCostTime { get; set; }

        /// <summary>
        /// 获取或设置上次执行时长（秒）
        /// </summary>
        public int LastCostTime { get; set; }

        /// <summary>
        /// 获取或设置本次执行已时长（秒）
        /// </summary>
        public int? CurrCostTime
        {
            get
            {
                // Null while EndTime is unset, whether the job is still running or has never run.
                if (this.mEndTime == DateTime.MinValue)
                    return null;

                // The span is cut to whole seconds by the int cast. Example: a start at 10:00:00
                // and an end at 10:01:30.9 give 90.
                TimeSpan times = this.mEndTime - this.mStartTime;
                return (int)times.TotalSeconds;
            }
            // Assignments are ignored; the value is always derived from the two timestamps.
            set
            {

            }
        }

        /***************************为页面显示字段********************这些字段是任务监控时候特有的*********************************/

        /// <summary>
        /// 获取开始时间的中文显示
        /// </summary>
        public string MoniStartTime
        {
            get
            {
                // ToOADate counts days from the OLE Automation base, and DateTime.MinValue
                // converts to 0. Any time under 10 days, including an unset one, therefore shows
                // as empty, and other values use the current culture's default format.
                if (mStartTime.ToOADate() < 10)
                {
                    return string.Empty;
                }
                else
                    return mStartTime.ToString();                
            }
        }

        /// <summary>
        /// 获取结束时间的中文显示
        /// </summary>
        public string MoniEndTime
        {
            get
            {
                // Same rule as MoniStartTime: anything under 10 OLE Automation days, including an
                // unset end, shows as empty.
                if (mEndTime.ToOADate() < 10)
                    return string.Empty; 
                else
                    return mEndTime.ToString();
            }
        }

        /// <summary>
        /// 获取入队时间的中文显示
        /// </summary>
        public string MoniInQueTime
        {
            get
            {
                // Same empty rule for an unset queue time.
                if (mInQueTime.ToOADate() < 10)
                    return string.Empty; 
                else
                    return mInQueTime.ToString();
            }
        }

        /// <summary>
        /// 获取作业运行状态的中文描述
        /// </summary>
        public string MoniRunState
        {
            // Converts through MoniStateConvert before taking the description, so the text
            // reflects the monitoring state rather than the raw EJobRunState.
            get { return MoniStateConvert.ConvertJobStateToMoniState(mRunState).GetDescription(); }
        }

        /// <summary>
        /// 获取作业上次运行状态的中文描述
        /// </summary>
        public string MoniLastRunState
        {
            get { return MoniStateConvert.ConvertJobStateToMoniState(mLastRunState).GetDescription(); }
        }

        /// <summary>
        /// 获取平均执行时间中文描述
        /// </summary>
        public string MoniAvgCostTime
        {
            // PubBase.base_GetStrDateTime formats the seconds; MoniLastCostTime does the same for
            // LastCostTime.
            get { return PubBase.base_GetStrDateTime(AvgCostTime); }
        }

        /// <summary>
        /// 获取上次执行时长中文描述
        /// </summary>
        public string MoniLastCostTime
        {
            get { return PubBase.base_GetStrDateTime(LastCostTime); }
        }

        /// <summary>
        /// 获取本次执行已时长中文描述
        /// </summary>
        public string MoniCurrCostTime
        {
            get
            {
                // Both checks lead to the same outcome: a job without an end time shows an empty
                // string instead of a formatted duration.
                if (this.mEndTime == DateTime.MinValue)
                    return string.Empty;

                if (this.CurrCostTime == null)
                    return string.Empty;
                else
                    return PubBase.base_GetStrDateTime((int)this.CurrCostTime);
            }
        }

        /// <summary>
        /// 当前作业的重试次数的中文描述
        /// </summary>
        public string MoniReNum
        {
            get
            {
                // Zero retries display as an empty cell rather than 0, and MoniOkNum treats zero
                // successes the same way.
                if (this.ReNum != 0)
                    return this.ReNum.ToString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// 当前作业的成功次数的中文描述
        /// </summary>
        public string MoniOkNum
        {
            get
            {
                if (this.OkNum != 0)
                    return this.OkNum.ToString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// 获取作业运行结果
        /// </summary>
        public string MoniRunResult
        {
            get
            {
                // Unlike the counts above, a result of 0 is displayed as 0.
                return this.RunResult.ToString();
            }
        }

        /// <summary>
        /// 获取作业监控任务标题
        /// </summary>
        public string MoniMoniTitle
        {
            get
            {
                // Reads the stored value directly, so an inherited title shows the text that was
                // copied at assignment.
                return this.mMoniTitle.value;
            }
        }

        /// <summary>
        /// 获取运行时间字符表示
        /// </summary>
        public string MoniRunTime
        {
            get
            {
                var state = MoniStateConvert.ConvertJobStateToMoniState(this.RunState);
                // If the converted monitoring state has an underlying value of 0, an empty string
                // is returned.
                if (state == 0)
                    return "";

                // Joins whichever times are set, as HH:mm:ss. Example: a start at 09:15:00 and an
                // end at 09:20:30 give 09:15:00 ~ 09:20:30; a start alone gives 09:15:00 followed
                // by the tilde and a space, and an end alone gives just 09:20:30.
                string formatStr = "";
                if (this.StartTime > DateTime.MinValue)
                    formatStr = string.Format("{0} ~ ", this.StartTime.ToString("HH:mm:ss"));

                if (this.EndTime > DateTime.MinValue)
                    formatStr += string.Format("{0}", this.EndTime.ToString("HH:mm:ss"));

                return formatStr;
            }
        }

        /// <summary>
        /// 获取或设置流程线下此作业是第几条线
        /// </summary>
        public int RN { get; set; }

        private int mLineno;
        /// <summary>
        /// 获取或设置作业连接顺序号
        /// </summary>
        public int Lineno
        {
            get { return mLineno; }
            set { mLineno = value; }
        }

        private string mGXLean;
        /// <summary>
        /// 获取或设置拆分虚拟连线表达式
        /// </summary>
        public string GXLean
        {
            get { return mGXLean; }
            set { mGXLean = value; }
        }

        private CPoint mOffset;
        /// <summary>
        /// 获取或设置作业坐标
        /// </summary>
        public CPoint Offset
        {
            get { return mOffset; }
            set { mOffset = value; }
        }

        /// <summary>
        /// The container holding this job. It supplies names, parent-job lookup, the duplicate-name
        /// check and the Parent chain used for type defaults. Without it, no notifications are
        /// raised.
        /// </summary>
        private CDataContainer_Job mParent;
        /// <summary>
        /// 获取或设置父级集合
        /// </summary>
        public CDataContainer_Job Parent
        {
            get { return this.mParent; }
            set { this.mParent = value; }
        }

        private string mComment;
        /// <summary>
        /// 获取或设置作业批注
        /// </summary>
        public string Comment
        {
            get { return mComment; }
            set { mComment = value; }
        }

        private CData_JobLineage jobLineage;
        /// <summary>
        /// 获取当前作业的关联数据
        /// </summary>
        public CData_JobLineage Lineage
        {
            get
            {
                // A new CData_JobLineage is built from this job on every read, and the field keeps
                // only the latest one, so callers that need a single instance should hold their
                // own reference.
                jobLineage = new CData_JobLineage(this);
                return jobLineage;
            }
        }

        /// <summary>
        /// 获取当前作业的上级作业
        /// </summary>
        public CData_Job ParentJob
        {
            get
            {
                if (this.mParent == null)
                    return null;

                // The parent job is looked up by the container rather than stored on the job, so
                // moving a job to another container changes what its inherited attributes resolve
                // to on later reads and assignments.
                return this.mParent.GetParentJob(this);
            }
        }

        /// <summary>
        /// 获取当前继承作业
        /// </summary>
        public CData_Job Inherit()
        {
            // The new job starts with InitJob's defaults and no container, so it has no name or
            // type and raises no events.
            CData_Job objJob = new CData_Job();
            CAttrValue<string> objAV;

            // Each cascading attribute is copied with its current value, and its flag is forced to
            // vfInherit by writing the fields directly, which bypasses the setters' trimming,
            // limits and parent lookup. HostUser and the plain fields are not copied.
            objAV = this.mMoniTitle;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mMoniTitle = objAV;

            objAV = this.mPara;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mPara = objAV;

            objAV = this.mExpPara;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mExpPara = objAV;

            objAV = this.mAgentID;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mAgentID = objAV;

            objAV = this.mPeriod;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mPeriod = objAV;

            objAV = this.mDateType;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mDateType = objAV;

            objAV = this.mTimingPlan;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mTimingPlan = objAV;

            objAV = this.mCondition;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mCondition = objAV;

            // Priority, MaxNum and ErrDelay are set member by member on the new job's fields, with
            // the same result as the copy-and-flag steps above.
            objJob.mPriority.value = this.mPriority.value;
            objJob.mPriority.vflag = EValueFlag.vfInherit;

            objJob.mMaxNum.value = this.mMaxNum.value;
            objJob.mMaxNum.vflag = EValueFlag.vfInherit;

            objJob.mErrDelay.value = this.mErrDelay.value;
            objJob.mErrDelay.vflag = EValueFlag.vfInherit;

            objAV = this.mIgnoreErr;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mIgnoreErr = objAV;

            CAttrValue<int> tmpAV = this.mVirResource;
            tmpAV.vflag = EValueFlag.vfInherit;
            objJob.mVirResource = tmpAV;

            objAV = this.mSuccessV;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mSuccessV = objAV;

            objAV = this.mErrorV;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mErrorV = objAV;

            objAV = this.mFailedV;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mFailedV = objAV;

            objAV = this.mWarnningV;
            objAV.vflag = EValueFlag.vfInherit;
            objJob.mWarnningV = objAV;

            return objJob;
        }
        #endregion

        /// <summary>
        /// 初始化作业
        /// </summary>
        private void InitJob()
        {
            // Seeds fields directly, so no validation or events run: DateType msystime, ErrDelay
            // 30, MaxNum 1, CycleCount 1, CycleInterval 0, Priority 10, VirResource 0, Timeout 0
            // and an empty SuccessV. The vflag members are left at their initial values.
            this.mDateType.value = "msystime";
            this.mErrDelay.value = 30;
            this.mMaxNum.value = 1;
            this.mCycleCount = 1;
            this.mCycleInterval = 0;
            this.mPriority.value = 10;
            this.mVirResource.value = 0;
            this.mTimeout = 0;
            this.mSuccessV.value = "";
            // Goes through the property, but events are off and the value is unchanged, so nothing
            // is raised.
            this.IsEnable = EJobEnable.Enabled;
            this.IsPeriodEnb = true;
        }

        public CData_Job(CDataContainer_Job parent)
        {
            // InitJob runs before the container is assigned, so it could not notify even if it
            // changed a value.
            InitJob();
            this.mParent = parent;
        }

        public CData_Job()
        {
            InitJob();
        }

        /// <summary>
        /// 释放对父级集合、事件参数及事件订阅的引用
        /// </summary>
        public void Dispose()
        {
            // After Dispose the job has no container, so OnJobChanged returns at once, and name
            // and parent-job lookups behave as they do for a detached job. Setting the event field
            // to null drops all subscribers.
            this.mParent = null;
            this.args = null;
            this.JobChanged = null;
        }
    }
}
