/*
 * Lets the user choose which users own an item by editing a comma-separated login list held in an
 * OwnersValueTran. Setting IsReadOnly adjusts the window's title and buttons, locks or unlocks the
 * checkbox column, and then builds one grid row per user in UserList, ticking the rows whose login
 * appears in UserInfo. Checkbox events set or clear IsOwner on the matching row. OK writes the
 * ticked logins back to UserInfo and closes the window, while Cancel closes it without writing.
 * The grid stays empty until IsReadOnly has been set, because that setter is what fills it.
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
    /// OwnersEditForm.xaml 的交互逻辑
    /// </summary>
    public partial class OwnersEditForm : Window
    {
        private OwnersValueTran mValueTran;
        /// <summary>
        /// Grid row: LoginName is the key that the checkbox handlers and Save use, UserName holds
        /// the user's UserXM, and IsEnabled is the inverse of the read-only flag.
        /// </summary>
        private class BindOwnersInfo
        {
            public string LoginName { get; set; }
            public string UserName { get; set; }
            public string GroupName { get; set; }
            [ReadOnly(false)]
            public bool IsOwner { get; set; }
            public bool IsEnabled { get; set; }
        }
        private ObservableCollection<BindOwnersInfo> ownerList = new ObservableCollection<BindOwnersInfo>();
        private CData_Flow mFlow;


        public OwnersEditForm(CData_Flow flow,OwnersValueTran valueTran)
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
                    this.Title = "拥有者属性【只读】";
                    this.btnOK.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnCancel.Content = "退出";
                }
                else {
                    this.Title = "拥有者属性编辑器";
                    this.btnOK.Visibility = System.Windows.Visibility.Visible;
                    this.btnCancel.Content = "取消";
                }
                // SetIsReadOnly negates its argument, so passing the inverted flag leaves the
                // column's IsReadOnly equal to mIsReadOnly.
                SetIsReadOnly(!mIsReadOnly);
                InitList();
            }
        }

        private void SetIsReadOnly(bool isreadonly)
        {
            checkboxColumn.IsReadOnly= !(isreadonly);
        }


        private void InitList()
        {
            // RemoveEmptyEntries drops the blank piece left by the trailing comma that Save
            // writes, so "admin,u1," splits into admin and u1.
            String[] userlist = mValueTran.UserInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var user in mValueTran.UserList)
            {
                string groupname = string.Empty;
                BindOwnersInfo info = new BindOwnersInfo();
                info.LoginName = user.UserName;
                info.UserName = user.UserXM;
                // Groups A and B give "A,B,", which is trimmed to "A,B" below; a user with no
                // groups gets an empty string.
                user.BelongGroups.ForEach(g => groupname += g.GroupName + ",");
                info.GroupName = groupname.TrimEnd(',');
                info.IsOwner = userlist.Contains(user.UserName);
                info.IsEnabled = !(mIsReadOnly);
                // The admin account never gets a row, so it cannot be unticked here; Save adds it
                // back in every case.
                if (user.UserName != "admin")
                {
                    this.ownerList.Add(info);
                }
            }
            datagrid.DataContext = ownerList;
        }

        private void Save()
        {
            StringBuilder sb = new StringBuilder();
            // admin always comes first; with u1 and u2 ticked the value becomes "admin,u1,u2,",
            // trailing comma included.
            sb.Append("admin,");
            foreach (var info in this.ownerList)
            {
                if (info.IsOwner) {
                    sb.Append(info.LoginName+",");
                }
            }
            this.mValueTran.UserInfo = sb.ToString();
            this.Close();
        }
        private void Cancel() {
            this.Close();
        }
        #region 事件操作UI
        private void Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag selects the action; any Tag other than ok or cancel does nothing.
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
        private void Checked(object sender, RoutedEventArgs e) {
            CIRCheckBox chk = sender as CIRCheckBox;
            // The checkbox Tag must carry the row's login name; SingleOrDefault throws if two rows
            // share that name.
            BindOwnersInfo info = this.ownerList.Where(t => t.LoginName == chk.Tag.ToString()).SingleOrDefault();
            info.IsOwner = true;
        }
        private void UnChecked(object sender, RoutedEventArgs e) {
            CIRCheckBox chk = sender as CIRCheckBox;
            BindOwnersInfo info = this.ownerList.Where(t => t.LoginName == chk.Tag.ToString()).SingleOrDefault();
            info.IsOwner = false;
        }
        
        #endregion
    }
}
