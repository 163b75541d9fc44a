/*
 * Supports the designer's property grids with three kinds of types. Modal UITypeEditors open forms
 * for flow owners, privileges, user groups, file-transfer get/put definitions and timing plans.
 * They return the edited text only when the flow is checked out or the field's flag is vfSelf.
 * Drop-down converters fill the inherited _hash with entries taken from the object selected in the
 * main property panel or from global containers. The Spelling* wrappers expose one CData_Job
 * attribute plus its flag; SetValue copies the attribute from the job, and every Flag or Value set
 * writes it back. The converters read DockableContentProperty.SelectedObject through
 * Global.MainForm, so the panel must be given the object before the grid asks for lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using ZalteVex;
using CIRUI;

namespace Designer
{
    #region 属性编辑器
    /// <summary>
    /// 调用作业拥有者编辑器
    /// </summary>
    public class PropertyGridItemOwners : UITypeEditor
    {
        /// <summary>
        /// Modal style makes the grid show an ellipsis button whose click calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Resolves the flow from the project and flow names on the FlowSettings being edited. It
        /// seeds the transfer object with the current value text and the full user list, then shows
        /// the owners dialog.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // When no editor service is available, no dialog opens and value is returned exactly
            // as passed in.
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            FlowSettings f = context.Instance as FlowSettings;

            if (editorService != null)
            {
                System.Collections.Generic.List<CData_User> userData = Global.ZalteVex.CDataContainer_User.List;
                CData_Flow flowData = Global.ZalteVex.GetDataObject_Flow(f.工程名称, f.流程名称);
                CIRUI.OwnersValueTran owner = new OwnersValueTran();
                owner.UserInfo = value.ToString();
                owner.UserList = userData;
                OwnersEditForm OEF = new OwnersEditForm(flowData, owner);
                // The dialog allows edits only while the flow is checked out; otherwise it just
                // displays the owners.
                OEF.IsReadOnly = !flowData.IsCheckOut;
                OEF.Owner = Global.MainForm;
                OEF.ShowDialog();

                // A checked-out flow gets the edited string twice: as the returned value, which
                // the grid assigns to the property, and directly in flowData.Owners. Otherwise the
                // original value is returned.
                if (flowData.IsCheckOut)
                {
                    value = owner.UserInfo;
                    flowData.Owners = owner.UserInfo;
                }
            }
            return value;
        }
    }
    /// <summary>
    /// 调用工作流权限编辑器
    /// </summary>
    public class PropertyGridItemPrivilege : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Follows the same flow as the owners editor. The difference is that the dialog is seeded
        /// from the flow's stored Privilege, not from the incoming grid value.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            FlowSettings f = context.Instance as FlowSettings;

            if (editorService != null)
            {
                CData_Flow flowData = Global.ZalteVex.GetDataObject_Flow(f.工程名称, f.流程名称);
                CIRUI.PrivilegeValueTran privilege = new PrivilegeValueTran();
                // Because the seed is flowData.Privilege, the dialog shows the stored setting even
                // when the grid's value text differs.
                privilege.PrivilegeInfo = flowData.Privilege;
                PrivilegeEditForm PEF = new PrivilegeEditForm(privilege);
                PEF.IsReadOnly = !flowData.IsCheckOut;
                PEF.Owner = Global.MainForm;
                PEF.ShowDialog();

                // Only a checked-out flow receives the edited privilege, both in the returned
                // value and in flowData.Privilege.
                if (flowData.IsCheckOut)
                {
                    value = privilege.PrivilegeInfo;
                    flowData.Privilege = privilege.PrivilegeInfo;
                }
            }
            return value;
        }
    }
    /// <summary>
    /// 调用工作流用户组权限编辑器
    /// </summary>
    public class PropertyGridItemUserGroups : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Like the owners editor, this seeds the transfer object from the incoming value text, but
        /// passes the global user-group list instead of users.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            FlowSettings f = context.Instance as FlowSettings;

            if (editorService != null)
            {
                CData_Flow flowData = Global.ZalteVex.GetDataObject_Flow(f.工程名称, f.流程名称);
                System.Collections.Generic.List<CData_Group> userGroupData = Global.ZalteVex.CDataContainer_Group.List;

                CIRUI.UserGroupsValueTran usergroup = new UserGroupsValueTran();
                usergroup.UserGroupsInfo = value.ToString();
                usergroup.UserGroupList = userGroupData;
                UserGroupsEditForm GEF = new UserGroupsEditForm(flowData, usergroup);
                GEF.IsReadOnly = !flowData.IsCheckOut;
                GEF.Owner = Global.MainForm;
                GEF.ShowDialog();

                // Write-back happens only for a checked-out flow; otherwise the value passed in is
                // returned unchanged.
                if (flowData.IsCheckOut)
                {
                    value = usergroup.UserGroupsInfo;
                    flowData.UserGroups = usergroup.UserGroupsInfo;
                }
            }
            return value;
        }
    }
    #endregion

    #region 属性下拉值
    /// <summary>
    /// 模块初始化对应的模块
    /// </summary>
    public class PropertyGridComboBoxItemStartModul : ComboBoxItemTypeConvert
    {
        /// <summary>
        /// Holds the number of entries added by the last successful fill; it stays unchanged when
        /// no flow is selected.
        /// </summary>
        private int count = 0;
        public int ItemCount
        {
            get { return count; }
        }
        /// <summary>
        /// Maps each module's list position to its name for the selected flow. For example, modules
        /// A and B give 0→A and 1→B, with count 2. If the selection is not a CData_Flow, it returns
        /// at once.
        /// </summary>
        public override void GetConvertHash()
        {
            CData_Flow f = Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject as CData_Flow;
            if (f == null)
                return;
            for (int i = 0; i < f.DataContainer_Modul.List.Count; i++)
            {
                _hash.Add(i, f.DataContainer_Modul.List[i].ModulName);
            }
            count = f.DataContainer_Modul.List.Count;
        }
    }
    /// <summary>
    /// 流程中的时间参数
    /// </summary>
    public class PropertyGridComboBoxItemDateType : ComboBoxItemTypeConvert
    {
        private int count = 0;
        public int ItemCount
        {
            get { return count; }
        }
        /// <summary>
        /// Clears the table first, then maps each list position to a date parameter. For example,
        /// two parameters give keys 0 and 1 and a count of 2.
        /// </summary>
        public override void GetConvertHash()
        {
            CData_Flow f = Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject as CData_Flow;
            if (f == null)
                return;
            _hash.Clear();
            for (int i = 0; i < f.DateParaList.Count; i++)
            {
                _hash.Add(i, f.DateParaList[i]);
            }
            count = f.DateParaList.Count;
        }
    }
    /// <summary>
    /// Include的文件名，为了模块和文件分开，中间加空格
    /// </summary>
    public class PropertyGridComboBoxItemIncludeName : ComboBoxItemTypeConvert
    {
        private int count = 0;
        public int ItemCount
        {
            get { return count; }
        }
        /// <summary>
        /// Resets count and the table on every call, so a selection that is not an include job
        /// yields an empty list with count 0.
        /// </summary>
        public override void GetConvertHash()
        {
            count = 0;
            _hash.Clear();
            CData_Job j = Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject as CData_Job;
            if (j == null || j.TypeName != "include")
                return;
            // The job's third ancestor is taken as the module container whose modules are offered.
            CDataContainer_Modul d = (j.Parent.Parent.Parent) as CDataContainer_Modul;
            // The job's current Name is offered first when no module in the container has that
            // name, so it stays selectable. For example, Name "X" with modules M1 and M2 gives
            // 0→X, 1→M1, 2→M2 and count 3. If the name matches a module, only the modules are
            // listed.
            if(d.GetByName(j.Name)==null)
                _hash.Add(count++, j.Name);
            foreach (CData_Modul cm in d.List)
            {
                _hash.Add(count, cm.ModulName);
                count++;
            }
        }
    }
    /// <summary>
    /// 主机(远程)用户
    /// </summary>
    public class PropertyGridComboBoxItemHostUser : ComboBoxItemTypeConvert
    {
        public override void GetConvertHash()
        {
        }
    }
    /// <summary>
    /// 负责Agent
    /// </summary>
    public class PropertyGridComboBoxItemAgentID : ComboBoxItemTypeConvert
    {
        /// <summary>
        /// Starts at index 1, so the first control node is never offered, and each key is one less
        /// than the node's list index. For example, nodes [n0, n1, n2] give 0→n1 and 1→n2.
        /// </summary>
        public override void GetConvertHash()
        {
            System.Collections.Generic.List<CData_CtlNode> nodeList = Global.ZalteVex.DataContainer_CtlNode.List;
            for (int i = 1; i < nodeList.Count; i++ )
                _hash.Add(i - 1, nodeList[i].Name);
        }
    }
    /// <summary>
    /// 是   和   否 转类型
    /// </summary>
    public class PropertyGridComboBoxItemYesOrNo : ComboBoxItemTypeConvert
    {
        /// <summary>
        /// Keys "Y" and "N" are the stored values; "是" and "否" are the display text.
        /// </summary>
        public override void GetConvertHash()
        {
            _hash.Add("Y", "是");
            _hash.Add("N", "否");
        }

        /// <summary>
        /// The standard values are the hash keys, so the drop-down holds the stored codes and
        /// ConvertTo turns each into its display text.
        /// </summary>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            string[] s = new string[_hash.Values.Count];
            int i = 0;
            foreach (System.Collections.DictionaryEntry sr in _hash)
                s[i++] = sr.Key.ToString();
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(s);
        }

        /// <summary>
        /// Accepts either the display text or the key, so "否" and "N" both return "N". Any other
        /// string returns the integer 0, and non-string input is passed to the base converter.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object v)
        {
            if (v is System.String)
            {
                foreach (System.Collections.DictionaryEntry sr in _hash)
                {
                    if (sr.Value.Equals(v.ToString()) || sr.Key.Equals(v))
                        return sr.Key;
                }
                return 0;
            }
            return base.ConvertFrom(context, culture, v);
        }

        /// <summary>
        /// Rebuilds the table before every lookup. For a string target, a key or display text maps
        /// to display text ("Y" → "是"), and an unmatched value gives an empty string.
        /// </summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object v, System.Type destinationType)
        {
            _hash.Clear();
            GetConvertHash();
            if (destinationType == typeof(System.String))
            {
                foreach (System.Collections.DictionaryEntry sr in _hash)
                {
                    if (sr.Key.Equals(v) || sr.Value.Equals(v))
                        return sr.Value.ToString();
                }
                return "";

            }

            return base.ConvertTo(context, culture, v, destinationType);
        }
    }
    #endregion

    #region 属性编辑器下拉框
    /// <summary>
    ///  调用文件传输编辑器(“文件传输定义--取（GET-属性）”)
    /// </summary>
    public class PropertyGridItemFTGet : UITypeEditor
    {
        /// <summary>
        /// These fields persist on the editor instance, so the same transfer object is reused each
        /// time the dialog opens.
        /// </summary>
        CIRUI.FormFTMSEdit FTMS;
        private CIRUI.FTMSValueTran mFTMSValueTran = new CIRUI.FTMSValueTran();
        SpellingGetPara spllingPara;

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// The instance being edited is the SpellingGetPara wrapper, and its job supplies both the
        /// check-out state and the job passed to the dialog.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            spllingPara = context.Instance as SpellingGetPara;

            if (editorService != null)
            {
                ZalteVex.CData_Job j = spllingPara.mJob;
                // The dialog opens when the job has fewer than four ancestor levels or when its
                // fourth ancestor is checked out. In every other case nothing is shown and value
                // is returned unchanged.
                if (j.Parent == null ||
                    j.Parent.Parent == null ||
                    j.Parent.Parent.Parent == null ||
                    j.Parent.Parent.Parent.Parent == null ||
                    j.Parent.Parent.Parent.Parent.IsCheckOut == true)
                {
                    mFTMSValueTran.FTMSInfo = spllingPara.Value;
                    // A null Value becomes an empty string before the dialog opens.
                    if (mFTMSValueTran.FTMSInfo == null) mFTMSValueTran.FTMSInfo = "";
                    mFTMSValueTran.Job = spllingPara.mJob;
                    // The dialog receives the global control-node list along with the transfer
                    // object.
                    FTMS = new CIRUI.FormFTMSEdit(mFTMSValueTran, Global.ZalteVex.DataContainer_CtlNode.List);
                    FTMS.Owner = Global.MainForm;
                    if (spllingPara.Flag == ZalteVex.EValueFlag.vfSelf)
                        FTMS.IsReadOnly = false;
                    else
                        FTMS.IsReadOnly = true;
                    FTMS.ShowDialog();
                    // Only a self-defined field is editable in the dialog, and only such a field
                    // returns the edited FTMSInfo; inherited values come back unchanged.
                    if (spllingPara.Flag == ZalteVex.EValueFlag.vfSelf)
                        value = mFTMSValueTran.FTMSInfo;
                }
            }
            return value;
        }
    }
    /// <summary>
    /// 调用文件传输编辑器(“文件传输定义--送（PUT-属性）”)
    /// </summary>
    public class PropertyGridItemFTPut : UITypeEditor
    {
        CIRUI.FormFTMSEdit FTMS;
        private CIRUI.FTMSValueTran mFTMSValueTran = new CIRUI.FTMSValueTran();
        SpellingPutPara spllingPara;

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Identical to the GET editor except that the edited instance is a SpellingPutPara
        /// wrapper; the same check-out gate and flag rules apply.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            spllingPara = context.Instance as SpellingPutPara;

            if (editorService != null)
            {
                ZalteVex.CData_Job j = spllingPara.mJob;
                if (j.Parent == null ||
                    j.Parent.Parent == null ||
                    j.Parent.Parent.Parent == null ||
                    j.Parent.Parent.Parent.Parent == null ||
                    j.Parent.Parent.Parent.Parent.IsCheckOut == true)
                {
                    mFTMSValueTran.FTMSInfo = spllingPara.Value;
                    if (mFTMSValueTran.FTMSInfo == null) mFTMSValueTran.FTMSInfo = "";
                    mFTMSValueTran.Job = spllingPara.mJob;
                    FTMS = new CIRUI.FormFTMSEdit(mFTMSValueTran, Global.ZalteVex.DataContainer_CtlNode.List);
                    FTMS.Owner = Global.MainForm;
                    if (spllingPara.Flag == ZalteVex.EValueFlag.vfSelf)
                        FTMS.IsReadOnly = false;
                    else
                        FTMS.IsReadOnly = true;

                    FTMS.ShowDialog();
                    // With a non-self flag the dialog was read-only, so the incoming value is
                    // kept.
                    if (spllingPara.Flag == ZalteVex.EValueFlag.vfSelf)
                        value = mFTMSValueTran.FTMSInfo;
                }
            }
            return value;
        }
    }
    /// <summary>
    /// 调用自定义定时器计划编辑器
    /// </summary>
    public class PropertyGridItemTimingPlan : UITypeEditor
    {
        CIRUI.FormTimingPlan TimingPlan;
        private CIRUI.TimingPlanValueTran mTimingPlanValueTran = new CIRUI.TimingPlanValueTran();
        SpellingTimingPlan spllingTimingPlan;

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Uses the same ancestor check-out gate and vfSelf rules as the file-transfer editors, but
        /// opens the timing-plan form, which takes no node list.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            spllingTimingPlan = context.Instance as SpellingTimingPlan;

            if (editorService != null)
            {
                ZalteVex.CData_Job j = spllingTimingPlan.mJob;
                if (j.Parent == null ||
                    j.Parent.Parent == null ||
                    j.Parent.Parent.Parent == null ||
                    j.Parent.Parent.Parent.Parent == null ||
                    j.Parent.Parent.Parent.Parent.IsCheckOut == true)
                {
                    mTimingPlanValueTran.TimingPlanValue = spllingTimingPlan.Value;
                    // A null plan becomes an empty string before the form opens.
                    if (mTimingPlanValueTran.TimingPlanValue == null)
                    	mTimingPlanValueTran.TimingPlanValue = "";
                    mTimingPlanValueTran.Job = spllingTimingPlan.mJob;
                    TimingPlan = new CIRUI.FormTimingPlan( mTimingPlanValueTran );
                    TimingPlan.Owner = Global.MainForm;
                    
                    if (spllingTimingPlan.Flag == ZalteVex.EValueFlag.vfSelf)
                        TimingPlan.IsReadOnly = false;
                    else
                        TimingPlan.IsReadOnly = true;

                    TimingPlan.ShowDialog();
                    // Only a self-defined plan takes the form's result; otherwise value is
                    // returned as passed in.
                    if (spllingTimingPlan.Flag == ZalteVex.EValueFlag.vfSelf)
                        value = mTimingPlanValueTran.TimingPlanValue;
                }
            }
            return value;
        }
    }
    #endregion

    #region 自定义属性显示结构（属性显示去除“自定义属性”）
    /// <summary>
    /// 主机(远程)用户
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JobSpellingConverter))]//必须这样指定转换器，否则，就显示不了
    public class SpellingHostUser : SpellingStringBase
    {
        /// <summary>
        /// The Flag setter stores the flag through the base, then copies the whole mAttrValue onto
        /// the job's HostUser, so a flag change reaches the job immediately.
        /// </summary>
        [System.ComponentModel.Description("属性标志")]
        public override EValueFlag Flag
        {
            get { return base.Flag; }
            set { base.Flag = value; mJob.HostUser = mAttrValue; }
        }
        [System.ComponentModel.Description("主机(远程)用户")]
        [System.ComponentModel.ReadOnly(false)]
        public override string Value
        {
            get { return base.Value; }
            // Each Value set also writes mAttrValue back to mJob.HostUser. Because of that, mJob
            // must already be bound through SetValue.
            set { base.Value = value; mJob.HostUser = mAttrValue; }
        }
        /// <summary>
        /// Binds the wrapper to the job through the base, then loads the job's HostUser into
        /// mAttrValue. Call it before any Flag or Value set, since those write through mJob.
        /// </summary>
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);
            this.mAttrValue = this.mJob.HostUser;
        }
    }
    /// <summary>
    /// 错误延时
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JobSpellingConverter))]//必须这样指定转换器，否则，就显示不了
    public class SpellingErrDelay : SpellingIntBase
    {
        /// <summary>
        /// Same write-through pattern as the host-user wrapper, applied to the integer ErrDelay
        /// attribute.
        /// </summary>
        [System.ComponentModel.Description("属性标志")]
        public override EValueFlag Flag
        {
            get { return base.Flag; }
            set { base.Flag = value; mJob.ErrDelay = mAttrValue; }
        }
        [System.ComponentModel.Description("错误延时")]
        [System.ComponentModel.ReadOnly(false)]
        public override int Value
        {
            get { return base.Value; }
            set { base.Value = value; mJob.ErrDelay = mAttrValue;}
        }
        /// <summary>
        /// Loads ErrDelay from the job after the base binds it.
        /// </summary>
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);
            this.mAttrValue = this.mJob.ErrDelay;
        }

    }
    /// <summary>
    /// 虚拟资源消耗值
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JobSpellingConverter))]//必须这样指定转换器，否则，就显示不了
    public class SpellingVirResource : SpellingIntBase
    {
        [System.ComponentModel.Description("属性标志")]
        public override EValueFlag Flag
        {
            get { return base.Flag; }
            set { base.Flag = value; mJob.VirResource = mAttrValue; }
        }
        /// <summary>
        /// DefaultValue(10) only tells the grid which value counts as the default when showing or
        /// resetting the property. It does not assign 10 to the job.
        /// </summary>
        [System.ComponentModel.Description("虚拟资源消耗值")]
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.DefaultValue(10)]
        public override int Value
        {
            get { return base.Value; }
            set { base.Value = value; mJob.VirResource = mAttrValue; }
        }
        /// <summary>
        /// Loads VirResource from the job after the base binds it.
        /// </summary>
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);
            this.mAttrValue = this.mJob.VirResource;
        }
    }
    /// <summary>
    /// 作业成功条件为
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JobSpellingConverter))]//必须这样指定转换器，否则，就显示不了
    public class SpellingSuccessV : SpellingStringBase
    {
        /// <summary>
        /// A flag change writes mAttrValue to SuccessV, including the case where SetValue blanked
        /// its text.
        /// </summary>
        [System.ComponentModel.Description("属性标志")]
        public override EValueFlag Flag
        {
            get { return base.Flag; }
            set { base.Flag = value; mJob.SuccessV = mAttrValue; }
        }
        [System.ComponentModel.Description("属性值")]
        [System.ComponentModel.ReadOnly(false)]
        public override string Value
        {
            get { return base.Value; }
            set { base.Value = value; mJob.SuccessV = mAttrValue; }
        }
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);

            //显示规则：
            //1,成功条件自定义，显示自定义；
            //2，否则，若失败条件或警告条件或出错条件自定义，显示空；
            //3，否则，显示取自的值
            if (mJob.SuccessV.vflag == ZalteVex.EValueFlag.vfSelf)
            {
                this.mAttrValue = this.mJob.SuccessV;
            }
            else if (mJob.ErrorV.vflag == ZalteVex.EValueFlag.vfSelf ||
                mJob.WarnningV.vflag == ZalteVex.EValueFlag.vfSelf ||
                mJob.FailedV.vflag == ZalteVex.EValueFlag.vfSelf)
            {
                // Only the text of the current mAttrValue is blanked; its flag is left as it was.
                // For example, an inherited success condition combined with a self-defined error
                // condition shows an empty value.
                this.mAttrValue.value = "";
            }
            else
                this.mAttrValue = this.mJob.SuccessV;
        }
    }
    /// <summary>
    /// 出错条件
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JobSpellingConverter))]//必须这样指定转换器，否则，就显示不了
    public class SpellingErrorV : SpellingStringBase
    {
        [System.ComponentModel.Description("属性标志")]
        public override EValueFlag Flag
        {
            get { return base.Flag; }
            set { base.Flag = value; mJob.ErrorV = mAttrValue; }
        }
        [System.ComponentModel.Description("属性值")]
        [System.ComponentModel.ReadOnly(false)]
        public override string Value
        {
            get { return base.Value; }
            set { base.Value = value; mJob.ErrorV = mAttrValue; }
        }
        /// <summary>
        /// Loads ErrorV from the job. Unlike the success condition, it is shown as is, whatever the
        /// other conditions' flags are.
        /// </summary>
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);
            this.mAttrValue = this.mJob.ErrorV;
        }
    }
    /// <summary>
    /// 警告条件
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JobSpellingConverter))]//必须这样指定转换器，否则，就显示不了
    public class SpellingWarnningV : SpellingStringBase
    {
        [System.ComponentModel.Description("属性标志")]
        public override EValueFlag Flag
        {
            get { return base.Flag; }
            set { base.Flag = value; mJob.WarnningV = mAttrValue; }
        }
        [System.ComponentModel.Description("属性值")]
        [System.ComponentModel.ReadOnly(false)]
        public override string Value
        {
            get { return base.Value; }
            set { base.Value = value; mJob.WarnningV = mAttrValue; }
        }
        /// <summary>
        /// Loads WarnningV from the job without the cross-checks used for the success condition.
        /// </summary>
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);
            this.mAttrValue = this.mJob.WarnningV;
        }
    }
    /// <summary>
    /// 自定义定时器计划
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JobSpellingConverter))]//必须这样指定转换器，否则，就显示不了
    public class SpellingTimingPlan : SpellingStringBase
    {
        [System.ComponentModel.Description("属性标志")]
        public override EValueFlag Flag
        {
            get { return base.Flag; }
            set { base.Flag = value; mJob.TimingPlan = mAttrValue; }
        }
        /// <summary>
        /// The Editor attribute below makes the grid open PropertyGridItemTimingPlan for this
        /// value. That editor returns a new value only when Flag is vfSelf.
        /// </summary>
        [System.ComponentModel.Description("自定义定时器计划属性值")]
        [System.ComponentModel.ReadOnly(false)]
        //调用自定义定时器计划编辑器
        [System.ComponentModel.Editor(typeof(PropertyGridItemTimingPlan), typeof(UITypeEditor))]
        public override string Value
        {
            get { return base.Value; }
            set { base.Value = value; mJob.TimingPlan = mAttrValue; }
        }
        /// <summary>
        /// Loads TimingPlan from the job after the base binds it.
        /// </summary>
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);
            this.mAttrValue = this.mJob.TimingPlan;
        }
    }
    /// <summary>
    /// 优先级
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(JobSpellingConverter))]//必须这样指定转换器，否则，就显示不了
    public class SpellingPriority : SpellingIntBase
    {
        [System.ComponentModel.Description("属性标志")]
        public override EValueFlag Flag
        {
            get { return base.Flag; }
            set { base.Flag = value; mJob.Priority = mAttrValue; }
        }
        [System.ComponentModel.Description("优先级")]
        [System.ComponentModel.ReadOnly(false)]
        public override int Value
        {
            get { return base.Value; }
            set { base.Value = value; mJob.Priority = mAttrValue; }
        }
        /// <summary>
        /// Loads Priority from the job after the base binds it. Flag and Value sets then write it
        /// back through mJob.
        /// </summary>
        public override void SetValue(CData_Job job)
        {
            base.SetValue(job);
            this.mAttrValue = this.mJob.Priority;
        }
    }
    #endregion

}
