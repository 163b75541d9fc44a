/*
 * Property-grid editors for a timer's privilege, owners and user groups. The timer is the
 * CData_Flow shown in the main window's property pane. EditValue checks for that timer and an
 * editor service, then calls the subclass's Edit, which opens a modal form. The form is read-only
 * unless the timer is checked out. Only a checked-out timer gets the edited string written back
 * and returned to the grid; otherwise the original value is kept.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using CIRUI;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// 定时器的启动模块下拉：与流程相同，取属性窗口中定时器的模块
    /// </summary>
    public class TimerPropertyGridComboBoxItemStartModul : PropertyGridComboBoxItemStartModul
    {
    }

    /// <summary>
    /// 定时器权限类属性的编辑器：定时器取自属性窗口；未签出时只读打开，签出后写回定时器
    /// </summary>
    public abstract class TimerPropertyGridItemBase : UITypeEditor
    {
        /// <summary>
        /// Modal makes the grid show a button that opens the dialog, instead of a dropdown.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // If the pane shows anything other than a CData_Flow, or there is no editor service,
            // no form opens and the value is returned unchanged.
            CData_Flow timer = Global.MainForm.MAvalonDockCtl.MDockableContentProperty.SelectedObject as CData_Flow;
            if (timer == null || provider.GetService(typeof(IWindowsFormsEditorService)) == null)
                return value;
            string edited = Edit(timer, Convert.ToString(value));
            // Edit runs even when the timer is not checked out, so the user can still view the
            // value. Its result is used only if the timer is checked out.
            return timer.IsCheckOut ? edited : value;
        }

        /// <summary>
        /// 打开编辑窗口，签出时把结果写回定时器并返回
        /// </summary>
        protected abstract string Edit(CData_Flow timer, string value);
    }

    public class TimerPropertyGridItemPrivilege : TimerPropertyGridItemBase
    {
        protected override string Edit(CData_Flow timer, string value)
        {
            // The privilege form is seeded from the timer's stored Privilege, not from the
            // incoming value.
            PrivilegeValueTran privilege = new PrivilegeValueTran() { PrivilegeInfo = timer.Privilege };
            new PrivilegeEditForm(privilege) { IsReadOnly = !timer.IsCheckOut, Owner = Global.MainForm }.ShowDialog();
            if (timer.IsCheckOut)
                timer.Privilege = privilege.PrivilegeInfo;
            return privilege.PrivilegeInfo;
        }
    }

    public class TimerPropertyGridItemOwners : TimerPropertyGridItemBase
    {
        protected override string Edit(CData_Flow timer, string value)
        {
            // Owners are seeded from the incoming value, and the form lists all users from the
            // user container; user groups below work the same way with the group list.
            OwnersValueTran owner = new OwnersValueTran() { UserInfo = value, UserList = Global.ZalteVex.CDataContainer_User.List };
            new OwnersEditForm(timer, owner) { IsReadOnly = !timer.IsCheckOut, Owner = Global.MainForm }.ShowDialog();
            if (timer.IsCheckOut)
                timer.Owners = owner.UserInfo;
            return owner.UserInfo;
        }
    }

    public class TimerPropertyGridItemUserGroups : TimerPropertyGridItemBase
    {
        protected override string Edit(CData_Flow timer, string value)
        {
            UserGroupsValueTran usergroup = new UserGroupsValueTran() { UserGroupsInfo = value, UserGroupList = Global.ZalteVex.CDataContainer_Group.List };
            new UserGroupsEditForm(timer, usergroup) { IsReadOnly = !timer.IsCheckOut, Owner = Global.MainForm }.ShowDialog();
            if (timer.IsCheckOut)
                timer.UserGroups = usergroup.UserGroupsInfo;
            return usergroup.UserGroupsInfo;
        }
    }
}
