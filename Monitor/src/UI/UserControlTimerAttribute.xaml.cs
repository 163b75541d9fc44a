/*
 * Shows one flow's attributes through data binding and lets the user inspect its privilege, user
 * groups and owners in read-only editor dialogs. DataFlow sets both the field the button handlers
 * read and the DataContext the bindings use, so it must be set before any of those buttons are
 * clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CIRUI;
using System.Collections.Generic;
using ZalteVex;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlTimerAttribute.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlTimerAttribute : UserControl
    {
        ZalteVex.CData_Flow mDataFlow;

        public UserControlTimerAttribute()
        {
            InitializeComponent();
        }

        public ZalteVex.CData_Flow DataFlow
        {
            set
            {
                mDataFlow = value;
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Closes the window hosting this control rather than just the control, so the whole dialog
        /// ends.
        /// </summary>
        private void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Window win = System.Windows.Window.GetWindow(this);
            win.Close();
        }

        private void txtPRIRWX_ButtonClick(object sender, EventArgs e)
        {
            CIRUI.PrivilegeValueTran tran = new CIRUI.PrivilegeValueTran();
            tran.PrivilegeInfo = mDataFlow.Privilege;
            var win = new CIRUI.PrivilegeEditForm(tran);
            // The editor only displays the value; Owner keeps the modal dialog tied to and above
            // the hosting window.
            win.IsReadOnly = true;
            win.Owner = Window.GetWindow(this);
            win.ShowDialog();
        }

        private void txtUserGroups_ButtonClick(object sender, EventArgs e)
        {
            CIRUI.UserGroupsValueTran tran = new CIRUI.UserGroupsValueTran();
            tran.UserGroupsInfo = mDataFlow.UserGroups;
            // The full group list is passed along with the flow's own groups so the editor can
            // show them against all groups.
            tran.UserGroupList = Global.ZalteVex.CDataContainer_Group.List;
            var win = new CIRUI.UserGroupsEditForm(mDataFlow, tran);
            win.IsReadOnly = true;
            win.Owner = Window.GetWindow(this);
            win.ShowDialog();
        }

        private void txtOwner_ButtonClick(object sender, EventArgs e)
        {
            CIRUI.OwnersValueTran tran = new CIRUI.OwnersValueTran();
            tran.UserInfo = mDataFlow.Owners;
            tran.UserList = Global.ZalteVex.CDataContainer_User.List;
            var win = new CIRUI.OwnersEditForm(mDataFlow, tran);
            win.IsReadOnly = true;
            win.Owner = Window.GetWindow(this);
            win.ShowDialog();
        }




    }
}
