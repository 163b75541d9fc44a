/*
 * Drives a user-management panel: a grid lists the users of Global.ZalteVex.CDataContainer_User
 * sorted by user name, and a form shows the selected user for viewing, adding or editing. The
 * DealType property is the mode switch. Setting it toggles the read-only fields, the grid, and the
 * New/Delete/Edit versus Save/Cancel buttons, and it reselects the row remembered in tempDGIndex.
 * Button_Click routes each toolbar button by its Tag to a mode change, OnSave or OnDelete. Saving
 * and deleting first snapshot the whole group-user data as XML, then change the local container
 * and push all of it to the server through UpdateServer, reloading the snapshot if the server does
 * not answer success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using ZalteVex;
using CIRComm;
using FensaNia;
using CIRUI;

namespace Manager
{
    public partial class UserControlUser : UserControl
    {
        /// <summary>
        /// Current form mode, starting as other (browse); assign it through DealType rather than
        /// directly so the controls follow the mode.
        /// </summary>
        private EDealType mDealType = EDealType.other;
        /// <summary>
        /// Taken from Global in the constructor; SetData creates new users against it and OnDelete
        /// removes users from it.
        /// </summary>
        private CDataContainer_User mUserContainer = null; //当前集团对应的用户信息

        /// <summary>
        /// Set by dataGrid_SelectionChanged and replaced by a new CData_User in SetData when
        /// adding; while null, Edit and Delete stay disabled.
        /// </summary>
        private CData_User mSelectedItem = null; //当前列表中选中行
        /// <summary>
        /// Row index saved when add or edit begins, so returning to other mode can reselect it; -1
        /// means none and becomes 0 on return.
        /// </summary>
        private int tempDGIndex = -1;
        public UserControlUser()
        {
            //整个界面布局，包括对象初始化需放在此处
            InitializeComponent();
            btnNew.MECommonICON = CIRResources.ECommonICON.BMNewItem;
            btnDel.MECommonICON = CIRResources.ECommonICON.BMDelelteItem;
            btnEdit.MECommonICON = CIRResources.ECommonICON.BMEditItem;
            btnSave.MECommonICON = CIRResources.ECommonICON.BMSaveItem;
            btnCancel.MECommonICON = CIRResources.ECommonICON.BMCancelItem;
            // Must be assigned before LoadUI, which reads its List.
            mUserContainer = Global.ZalteVex.CDataContainer_User;
            cboGroups.DataBind<CData_Group>(Global.ZalteVex.CDataContainer_Group.List.OrderBy(c=>c.GroupName).ToList(), "GroupName");
            LoadUI();
            // Puts the form in read-only browse mode and selects the first row, since tempDGIndex
            // is still -1 and is turned into 0.
            DealType = EDealType.other;
            dataGrid.SelectedIndex = 0;
            this.Loaded += new RoutedEventHandler(UserControlUser_Loaded);
        }
        void UserControlUser_Loaded(object sender, RoutedEventArgs e)
        {
            // Groups and users are read again from the global containers each time the control is
            // loaded, not only at construction.
            cboGroups.DataBind<CData_Group>(Global.ZalteVex.CDataContainer_Group.List.OrderBy(c => c.GroupName).ToList(), "GroupName");
            LoadUI();
        }
        private EDealType DealType
        {
            get
            {
                return mDealType;
            }
            set
            {
                mDealType = value;
                switch (mDealType)
                {
                    // The grid is disabled and deselected so that no row's data is loaded over the
                    // empty form; deselecting leaves mSelectedItem null, and SetData then creates
                    // a fresh user.
                    case EDealType.add:
                        ClearControl();
                        ReadonlyControl(false);
                        EnableOperate(true);
                        // Saved before deselecting, so that Cancel returns to the row that was
                        // selected.
                        tempDGIndex = dataGrid.SelectedIndex;
                        dataGrid.IsEnabled = false;
                        dataGrid.SelectedIndex = -1;
                        break;
                    case EDealType.edit:
                        ReadonlyControl(false);
                        EnableOperate(true);
                        tempDGIndex = dataGrid.SelectedIndex;
                        dataGrid.IsEnabled = false;
                        dataGrid.SelectedIndex = tempDGIndex;
                        // Locked after ReadonlyControl(false) unlocked it, because a user name
                        // cannot change once created (OnSave warns about this when adding).
                        txtUserName.IsReadOnly = true;
                        break;
                    case EDealType.delete:
                        break;
                    case EDealType.other:
                        ReadonlyControl(true);
                        EnableOperate(false);
                        // The reselection below re-enables Edit and Delete through
                        // dataGrid_SelectionChanged once a row is selected.
                        if (null == mSelectedItem)
                        {
                            btnEdit.IsEnabled = false;
                            btnDel.IsEnabled = false;
                        }
                        dataGrid.IsEnabled = true;
                        // Going through -1 makes the reassignment raise SelectionChanged even when
                        // the index is unchanged. That reloads the form from the stored item and
                        // discards unsaved edits. Example: cancelling an edit on row 3 moves the
                        // index 3 → -1 → 3, and row 3's saved values reappear.
                        dataGrid.SelectedIndex = -1;
                        if (tempDGIndex == -1)
                        {
                            tempDGIndex = 0;
                        }
                        dataGrid.SelectedIndex = tempDGIndex;
                        break;
                }
            }
        }

        /// <summary>
        /// Empties the fields that LoadData fills, including the group selection and the admin
        /// flag, ready for a new user.
        /// </summary>
        private void ClearControl()
        {
            txtUserXM.Text = string.Empty;
            txtMobile.Text = string.Empty;
            txtEMail.Text = string.Empty;
            txtTitle.Text = string.Empty;
            txtUserName.Text = string.Empty;
            cboGroups.ClearSelected();
            chkAdmin.IsChecked = false;
        }
        /// <summary>
        /// 控件只读性
        /// </summary>
        /// <param name="isenable">是否只读</param>
        private void ReadonlyControl(bool isenable)
        {
            // Only the two name boxes change read-only state here; true also disables the group
            // combobox, password reset and admin checkbox.
            txtUserXM.IsReadOnly = isenable;
            txtUserName.IsReadOnly = isenable;
            cboGroups.IsEnabled = !isenable;
            btnResetPwd.IsEnabled = !isenable;
            chkAdmin.IsEnabled = !isenable;
        }
        /// <summary>
        /// 按钮可操作性
        /// </summary>
        /// <param name="isenable">按钮可操作性为true可执行，增加、修改、删除不可执行</param>
        private void EnableOperate(bool isenable)
        {
            // true means editing: Save and Cancel are enabled while New, Delete and Edit are
            // disabled; false is the reverse.
            btnNew.IsEnabled = !isenable;
            btnDel.IsEnabled = !isenable;
            btnEdit.IsEnabled = !isenable;
            btnSave.IsEnabled = isenable;
            btnCancel.IsEnabled = isenable;
        }
        /// <summary>
        /// 读取界面控件
        /// </summary>
        private void LoadData()
        {
            // With no selection the form keeps whatever it already showed.
            if (null == mSelectedItem)
            {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
                return;
            }
            //控件填充
            txtUserXM.Text = mSelectedItem.UserXM;
            txtUserName.Text = mSelectedItem.UserName;
            txtEMail.Text = mSelectedItem.EMail;
            txtMobile.Text = mSelectedItem.Mobile;
            txtTitle.Text = mSelectedItem.UserCW;
            chkAdmin.IsChecked = mSelectedItem.IsAdmin;
            // Groups are handed to the combobox as a dictionary keyed by GroupName, the same shape
            // SetData reads back from SelectedItems; Add throws if two of the user's groups share
            // a name.
            Dictionary<string, object> tempGroups = new Dictionary<string, object>();
            cboGroups.ClearSelected();
            foreach (CData_Group g in mSelectedItem.BelongGroups)
            {
                tempGroups.Add(g.GroupName, g);
            }
            cboGroups.SelectedItems = tempGroups;
        }
        /// <summary>
        /// 保存用户信息
        /// </summary>
        private void SetData()
        {
            // In add mode a new user is built for mUserContainer. Otherwise the selected user
            // object is changed in place, before the server has answered.
            if (DealType == EDealType.add)//第二步start（插入用户信息到mUserContainer）
            {
                mSelectedItem = new CData_User(mUserContainer);//第四步start（创建新用户）
            }
            else
            { if (null == mSelectedItem) return; }
            mSelectedItem.UserName = txtUserName.Text.Trim();//第四步process（组织新的用户信息）
            mSelectedItem.UserXM = txtUserXM.Text.Trim();
            mSelectedItem.IsAdmin = chkAdmin.IsChecked.Value;
            mSelectedItem.UserCW = txtTitle.Text.Trim();
            mSelectedItem.Mobile = txtMobile.Text.Trim();
            mSelectedItem.EMail = txtEMail.Text.Trim();
            // Group membership is replaced as a whole by the combobox selection.
            mSelectedItem.BelongGroups.Clear();//第四步不变（所属用户组清空）
            foreach (KeyValuePair<string, object> p in (Dictionary<string, object>)cboGroups.SelectedItems)
            {
                mSelectedItem.BelongGroups.Add((CData_Group)p.Value);//第四步不变（添加所属用户组信息）
            }
        }
        /// <summary>
        /// 用户列表数据绑定
        /// </summary>
        private void LoadUI()
        {
            //填充列表
            ObservableCollection<CData_User> list = new ObservableCollection<CData_User>(mUserContainer.List.OrderBy(c => c.UserName));
            // Rebuilt from mUserContainer on every call, so users added or deleted appear in the
            // grid.
            dataGrid.DataContext = list.OrderBy(c => c.UserName);
            // Refills the form from mSelectedItem as it stands after the rebuild.
            LoadData();
        }
        private bool UpdateServer()
        {
            // The entire group-user data is sent, not only the changed user; success requires the
            // received XYM to equal ERetCode.success.
            CommInfo.mSendInfo8051.userInfoXML = Global.ZalteVex.ParGroupUser.ConvertToXML();//用户组信息转换为xml格式
            CIRAdapters.MAdapter8051.Run();
            if (CommInfo.mRecvInfo8051.XYM == ERetCode.success)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 保存按钮响应
        /// </summary>
        private bool OnSave()
        {
            // Only new users get the confirmation that the chosen name is final.
            if (DealType == EDealType.add)
            {
                if (CIRMessageBox.ShowConfirm("请注意，用户名确定后将不能被修改！点击“是”继续保存.")
                    != MessageBoxResult.Yes) { return false; }
            }
            // Snapshot taken before SetData changes the container, so that a server failure can
            // restore it with LoadXML.
            string XML = Global.ZalteVex.ParGroupUser.ConvertToXML();
            if (!txtUserName.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtUserName.ErrorMessage);
                return false;
            }
            // The built-in admin account can be neither created nor saved over from this form.
            if (txtUserName.Text == "admin")
            {
                CIRMessageBox.ShowAlert("admin是系统内置用户,不允许更改或删除");
                return false;
            }
            // The name may match only the user being edited. Editing "x" and keeping "x" matches
            // itself and passes. Adding "x" while "x" exists fails, because mSelectedItem is null
            // in add mode.
            CData_User user = mUserContainer.GetByName(txtUserName.Text.Trim());
            if (null != user && user != mSelectedItem)
            {
                CIRMessageBox.ShowAlert("该用户名已存在.");
                return false;
            }
            SetData();
            // Reached in edit mode with no selection, where SetData returns without changes.
            if (null == mSelectedItem)
            {
                return false;
            }
            if(UpdateServer())//成功更新服务器信息
            {
                if (DealType == EDealType.add)
                {
                    // Runs only after the server has accepted a new user; it sends that user name
                    // with an empty message container.
                    MessageClear(txtUserName.Text.Trim());
                }
                LoadUI();
                return true;
            }
            else//不成功还原用户组xml信息
            {
                // Rolls the local data back to the snapshot so the grid again matches what the
                // server holds.
                Global.ZalteVex.ParGroupUser.LoadXML(XML);
                LoadUI();
                return false;
            }
        }
        /// <summary>
        /// 清空消息函数
        /// </summary>
        /// <param name="userName"></param>
        private void MessageClear(string userName)
        {
            CommInfo.mSendInfo8065.clear();
            CommInfo.mSendInfo8065.username = userName;
            CommInfo.mSendInfo8065.MessageContainer = null;
            CIRAdapters.MAdapter8065.Run();
        }
        /// <summary>
        /// 删除按钮响应
        /// </summary>
        private bool OnDelete()
        {
            string XML = Global.ZalteVex.ParGroupUser.ConvertToXML();
            if (null == mSelectedItem)
            {
                CIRMessageBox.ShowInfo("请选择需要删除的内容");
                return false;
            }
            if (mSelectedItem.UserName == "admin")
            {
                CIRMessageBox.ShowAlert("admin是系统内置用户,不允许更改或删除");
                return false;
            }
            if (CIRMessageBox.ShowConfirm("确认删除吗?") == MessageBoxResult.Yes)
            {
                mUserContainer.Delete(mSelectedItem);
                if (UpdateServer())
                {
                    LoadUI();
                    return true;
                }
                else
                {
                    Global.ZalteVex.ParGroupUser.LoadXML(XML);
                    LoadUI();
                    return false;
                }
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// 按钮点击事件，对应新增，删除，修改，保存，取消操作
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">路由事件信息</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Each button's Tag must match one of the cases; an unmatched tag does nothing.
            string tag = (sender as CIRButton).Tag.ToString();
            switch (tag)
            {
                case "add":
                    DealType = EDealType.add;//添加行为
                    break;
                case "del":
                    // Returns to browse mode whether or not the delete went through.
                    OnDelete();//删除响应
                    DealType = EDealType.other;
                    break;
                case "edit":
                    DealType = EDealType.edit;
                    break;
                case "save":
                    // A failed save in add mode stays in add mode, so the entered data can be
                    // corrected and saved again.
                    if (OnSave())
                    { DealType = EDealType.other; }
                    else
                    {
                        if (DealType == EDealType.edit)//如果没保存成功且为修改行为，则防止界面上修改信息直接被入到服务器
                        { DealType = EDealType.other; }//保持其他状态，界面上恢复为修改前信息
                    }
                    break;
                case "cancel":
                    DealType = EDealType.other;
                    break;
            }
        }
        /// <summary>
        /// 密码重置按钮响应函数
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">路由事件信息</param>
        private void btnResetPwd_Click(object sender, RoutedEventArgs e)
        {
            if (null == mSelectedItem) return;
            //新密码随机生成，成功后告知管理员
            byte[] bytes = new byte[6];
            // The six random bytes become 12 uppercase hex characters once the dashes from
            // BitConverter.ToString are removed.
            new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(bytes);
            string password = BitConverter.ToString(bytes).Replace("-", "");
            CommInfo.mSendInfo8057.clear();
            CommInfo.mSendInfo8057.username = mSelectedItem.UserName;
            CommInfo.mSendInfo8057.password = password;
            CIRAdapters.MAdapter8057.Run();
            if (CommInfo.mRecvInfo8057.XYM == ERetCode.success)
            {
                // The new password is given to the operator only through this message.
                CIRMessageBox.ShowInfo("密码重置成功! 新密码：" + password);
            }
            else
            {
                CIRMessageBox.ShowError("密码重置失败!");
            }

        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null whenever the grid is deselected, as in add mode or the -1 step
            // of DealType other, and this clears mSelectedItem.
            mSelectedItem = dataGrid.SelectedItem as CData_User;
            // Edit and Delete are enabled only in browse mode with a row selected.
            if (null != mSelectedItem && DealType == EDealType.other)
            {
                btnEdit.IsEnabled = true;
                btnDel.IsEnabled = true;
            }
            else
            {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
            }
            LoadData();
        }
    }
}
