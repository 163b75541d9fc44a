/*
 * Lets the user choose which user groups an item belongs to by editing a comma-separated group
 * list held in a UserGroupsValueTran. Setting IsReadOnly updates the title and buttons, locks or
 * unlocks the checkbox column, and then builds one row per group in UserGroupList, ticking the
 * groups named in UserGroupsInfo. Checkbox events set or clear IsOwner on the row whose GroupName
 * matches the checkbox Tag. OK writes the ticked names back and closes the window, while Cancel
 * leaves UserGroupsInfo untouched. Rows appear only after IsReadOnly has been set.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using System.ComponentModel;

namespace CIRUI
{
    /// <summary>
    /// UserGroupsEditForm.xaml 的交互逻辑
    /// </summary>
    public partial class UserGroupsEditForm : Window
    {
        private UserGroupsValueTran mValueTran;
        private class BindUserGroupsInfo
        {
            public string GroupName { get; set; }
            public string Desc { get; set; }
            [ReadOnly(false)]
            public bool IsOwner { get; set; }
            public bool IsEnabled { get; set; }
        }
        private ObservableCollection<BindUserGroupsInfo> groupList = new ObservableCollection<BindUserGroupsInfo>();
        private CData_Flow mFlow;

        public UserGroupsEditForm(CData_Flow flow,UserGroupsValueTran valueTran)
        {
            InitializeComponent();
            this.mValueTran = valueTran;
            this.mFlow = flow;
        }

        private bool mIsReadOnly;

        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                mIsReadOnly = value;
                if (mIsReadOnly)
                {
                    this.Title = "所属用户组属性【只读】";
                    this.btnOK.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnCancel.Content = "退出";
                }
                else
                {
                    this.Title = "所属用户组属性编辑器";
                    this.btnOK.Visibility = System.Windows.Visibility.Visible;
                    this.btnCancel.Content = "取消";
                }
                // The flag is negated again inside SetIsReadOnly, so the column's IsReadOnly ends
                // up equal to mIsReadOnly.
                SetIsReadOnly(!mIsReadOnly);
                InitList();
            }
        }

        private void SetIsReadOnly(bool isreadonly)
        {
            checkboxColumn.IsReadOnly = !(isreadonly);
        }


        private void InitList()
        {
            // The trailing comma that Save leaves produces an empty piece, which
            // RemoveEmptyEntries discards.
            String[] grouplist = mValueTran.UserGroupsInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var group in mValueTran.UserGroupList)
            {
                
                BindUserGroupsInfo info = new BindUserGroupsInfo();
                info.Desc = group.Desc;
                info.GroupName = group.GroupName;
                // Exact, case-sensitive name match against the stored list.
                info.IsOwner = grouplist.Contains(group.GroupName);
                info.IsEnabled = !(mIsReadOnly);
                // The admin group gets no row, so it cannot be unticked here; Save always adds it
                // back.
                if (group.GroupName != "admin")
                {
                    this.groupList.Add(info);
                }
            }
            datagrid.DataContext = groupList;
        }

        private void Save()
        {
            StringBuilder sb = new StringBuilder();
            // admin is always first; ticking g1 and g2 yields "admin,g1,g2,", with the trailing
            // comma.
            sb.Append("admin,");
            foreach (var info in this.groupList)
            {
                if (info.IsOwner)
                {
                    sb.Append(info.GroupName + ",");
                }
            }
            this.mValueTran.UserGroupsInfo = sb.ToString();
            this.Close();
        }
        private void Cancel()
        {
            this.Close();
        }
        #region 事件操作UI
        private void Click(object sender, RoutedEventArgs e)
        {
            // Tag values other than ok or cancel fall through with no action.
            var mod = (sender as CIRButton).Tag.ToString();
            switch (mod)
            {
                case "ok":
                    Save();
                    break;
                case "cancel":
                    Cancel();
                    break;
            }
        }
        private void Checked(object sender, RoutedEventArgs e)
        {
            CIRCheckBox chk = sender as CIRCheckBox;
            // Relies on the Tag holding the group name; SingleOrDefault throws if two rows share
            // that name.
            BindUserGroupsInfo info = this.groupList.Where(t => t.GroupName == chk.Tag.ToString()).SingleOrDefault();
            info.IsOwner = true;
        }
        private void UnChecked(object sender, RoutedEventArgs e)
        {
            CIRCheckBox chk = sender as CIRCheckBox;
            BindUserGroupsInfo info = this.groupList.Where(t => t.GroupName == chk.Tag.ToString()).SingleOrDefault();
            info.IsOwner = false;
        }
        #endregion

    }
}
