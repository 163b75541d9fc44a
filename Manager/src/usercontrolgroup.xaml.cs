/*
 * Manages user groups. A sorted grid lists the groups of the global container, and the edit
 * fields, role checkboxes and app privilege picker show the selected group. DealType acts as a
 * small state machine: add and edit unlock the fields, enable Save and Cancel and lock the grid,
 * while other restores read-only mode and reselects a row. Save and delete change the in-memory
 * groups first, then UpdateServer pushes the control privileges and the full group and user XML.
 * If the 8051 reply is rejected, the data is restored from an XML snapshot taken before the
 * change. A popup hosts the control privilege panel for the selected group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;


namespace Manager {
    /// <summary>
    /// Interaction logic for UserControlGroup.xaml
    /// </summary>
    public partial class UserControlGroup {
        //通过设置DealType设置UI的编辑状态

        private EDealType mDealType = EDealType.other;
        /// <summary>
        /// Group shown in the fields. It follows the grid selection and is null when nothing is
        /// selected, including after add mode clears the selection.
        /// </summary>
        CData_Group mSelectedItem;
        /// <summary>
        /// The same instance as the global group container, so changes made here are what
        /// UpdateServer serializes.
        /// </summary>
        CDataContainer_Group mGroupContainer;

        private EDealType DealType {
            get {
                return mDealType;
            }
            // Assigning the property, even to its current value, reapplies the whole UI state for
            // that mode.
            set {
                mDealType = value;
                switch (mDealType) {
                    case EDealType.add:
                        ClearControl();
                        ReadonlyControl( false );
                        EnableOperate( true );
                        // 为防止误操作，锁定DataGrid
                        tempDGIndex = dataGrid.SelectedIndex;
                        // The grid is disabled during add and edit so the selection, and with it
                        // mSelectedItem, cannot change under the form.
                        dataGrid.IsEnabled = false;
                        // Clearing the selection raises SelectionChanged, which sets mSelectedItem
                        // to null. OnSave relies on this to treat any existing group with the
                        // typed name as a duplicate.
                        dataGrid.SelectedIndex = -1;
                        break;
                    case EDealType.edit:
                        ReadonlyControl( false );//设置编辑框的编辑状态，true则恢复只读模式
                        EnableOperate( true );//设置按钮的状态
                        //锁定DataGrid并保持选中状态
                        tempDGIndex = dataGrid.SelectedIndex;
                        dataGrid.IsEnabled = false;
                        dataGrid.SelectedIndex = tempDGIndex;
                        break;
                    case EDealType.other:
                        ReadonlyControl( true );//设置编辑框的编辑状态，true则恢复只读模式
                        EnableOperate( false );//设置按钮的状态
                        //解锁DataGrid并恢复选中状态
                        if (mSelectedItem == null) {
                            btnEdit.IsEnabled = false;
                            btnDel.IsEnabled = false;
                        }
                        dataGrid.IsEnabled = true;
                        // Passing through -1 first makes the next assignment a real change, so
                        // SelectionChanged fires and LoadData refreshes the fields even when the
                        // same row is reselected. For example, cancelling an add started with row
                        // 2 selected restores row 2; with no earlier selection, it falls back to
                        // row 0.
                        dataGrid.SelectedIndex = -1;
                        if (tempDGIndex == -1) {
                            tempDGIndex = 0;
                        }
                        dataGrid.SelectedIndex = tempDGIndex;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Row index remembered when add or edit starts; -1 means none.
        /// </summary>
        private int tempDGIndex = -1;
        private void ClearControl() {
            this.txtDesc.Text = string.Empty;
            this.txtGroupName.Text = string.Empty;
            cboAppPri.Clear();
        }

        /// <summary>
        /// True makes the text fields read-only and disables the privilege controls; false reverses
        /// both.
        /// </summary>
        private void ReadonlyControl( bool isenable ) {
            this.txtDesc.IsReadOnly = isenable;
            this.txtGroupName.IsReadOnly = isenable;
            this.cboAppPri.IsEnabled = !isenable;
            this.cboAdminPri.IsEnabled = !isenable;
            this.cboDesignerPri.IsEnabled = !isenable;
            this.cboMonitorPri.IsEnabled = !isenable;
        }
        /// <summary>
        /// Save and Cancel are enabled exactly when New, Delete and Edit are disabled.
        /// </summary>
        private void EnableOperate( bool isenable ) {
            this.btnNew.IsEnabled = !isenable;
            this.btnDel.IsEnabled = !isenable;
            this.btnEdit.IsEnabled = !isenable;
            this.btnSave.IsEnabled = isenable;
            this.btnCancel.IsEnabled = isenable;
        }

        //加载数据
        private void LoadData() {
            // With no selection, the fields keep their previous contents and only Edit and Delete
            // are disabled.
            if (mSelectedItem == null) {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
                return;
            }
            this.txtDesc.Text = mSelectedItem.Desc;
            this.txtGroupName.Text = mSelectedItem.GroupName;
            cboAdminPri.IsChecked = mSelectedItem.Admin_pri;
            cboDesignerPri.IsChecked = mSelectedItem.Designer_pri;
            cboMonitorPri.IsChecked = mSelectedItem.Monitor_pri;
            // Each app privilege becomes an RWXNode carrying its read, write and execute flags for
            // the picker.
            List<RWXNode> list = new List<RWXNode>();
            foreach (var apppri in mSelectedItem.CDataContainer_AppPri.List) {
                list.Add(new RWXNode(apppri.AppName, apppri.CanRead, apppri.CanWrite, apppri.CanExecute));
            }
            this.cboAppPri.SelectedItems = list;
        }


        //反向设置数据
        private void SetData() {
            // Add mode builds a new CData_Group against the container. Edit mode writes into the
            // selected group, and does nothing when none is selected.
            if (DealType == EDealType.add) {
                mSelectedItem = new CData_Group( mGroupContainer );
            }
            else {
                if (mSelectedItem == null) {
                    return;
                }
            }
            mSelectedItem.GroupName = this.txtGroupName.Text.Trim();
            mSelectedItem.Desc = this.txtDesc.Text.Trim();
            
            mSelectedItem.Admin_pri = (bool)cboAdminPri.IsChecked;
            mSelectedItem.Designer_pri = (bool)cboDesignerPri.IsChecked;
            mSelectedItem.Monitor_pri = (bool)cboMonitorPri.IsChecked;
            // The app privilege list is cleared and rebuilt from the picker's current selection,
            // one CData_AppPri for each node, each created against the group's container.
            mSelectedItem.CDataContainer_AppPri.Clear();
            foreach(var rwxnode in cboAppPri.SelectedItems) {
                CData_AppPri apppri = new CData_AppPri(mSelectedItem.CDataContainer_AppPri);
                apppri.AppName = rwxnode.Title;
                apppri.CanExecute = rwxnode.CanExecute;
                apppri.CanRead = rwxnode.CanRead;
                apppri.CanWrite = rwxnode.CanWrite;
            }
        }

        //加载UI表格等元素
        private void LoadUI() {
            // The grid is bound to a sorted copy of the container's list, so LoadUI is called
            // again after each save or delete attempt to show the current data.
            ObservableCollection<CData_Group> allGroup = new ObservableCollection<CData_Group>(mGroupContainer.List);
            dataGrid.DataContext = from c in allGroup orderby c.GroupName select c;
            LoadData();
        }

        //同步服务器数据(服务器不会检查重名bug,客户端加载队列时需先保存GroupName)
        private bool UpdateServer() {
            //先提交控制权限
            ucCtlPri.Submit();
            //再提交用户权限
            CommInfo.mSendInfo8051.clear();
            // ucCtlPri.Submit runs first and throws on a bad reply instead of returning false. The
            // complete group and user data is then serialized and sent with transaction 8051, and
            // only that reply's XYM decides the result.
            CommInfo.mSendInfo8051.userInfoXML = Global.ZalteVex.ParGroupUser.ConvertToXML();
            CIRAdapters.MAdapter8051.Run();
            return CommInfo.mRecvInfo8051.XYM == 0;
        }

        //保存（添加与编辑状态下的保存
        private bool OnSave() {
            // Snapshot of the full group and user data, reloaded with LoadXML if the server
            // rejects the change.
            string tempData = Global.ZalteVex.ParGroupUser.ConvertToXML();
            //验证输入合法性

            //admin组是系统内置组,默认admin组编辑和删除需客户端再次验证
            if (!this.txtGroupName.IsValidInput) {
                CIRMessageBox.ShowAlert( this.txtGroupName.ErrorMessage );
                return false;
            }
            // The built-in admin group name is refused, both for new groups and for renames.
            if (txtGroupName.Text == ("admin")) {
                CIRMessageBox.ShowAlert("admin组是系统内置组,不允许更改或删除");
                return false;
            }

            CData_Group temp = mGroupContainer.GetByName( this.txtGroupName.Text.Trim() );
            // In edit mode, the selected group may keep its own name. In add mode, mSelectedItem
            // is null, so any existing match counts as a duplicate.
            if (temp != null && temp != mSelectedItem) {
                CIRMessageBox.ShowAlert( "该组名称已存在." );
                return false;
            }
            //暂存修改
            SetData();
            //同步服务端
            if (mSelectedItem == null) {
                return false;
            }
            // On failure, the snapshot is reloaded and the grid rebuilt, discarding the in-memory
            // change.
            if (UpdateServer() ) {
                //需要更新dataGrid数据时直接更新,无需过多操作
                LoadUI();
                return true;
            }
            //保存修改,更新失败则回退修改
            Global.ZalteVex.ParGroupUser.LoadXML(tempData);
            //清空暂存状态
            LoadUI();
            return false;
        }

        //删除   
        private bool OnDelete() {
            // Snapshot taken before deleting, so a rejected server update can be rolled back.
            string tempData = Global.ZalteVex.ParGroupUser.ConvertToXML();
            //当前不是选中状态下的提示
            //用户未选中项时删除按钮本应是不可用,此处仅作处理防护
            if (mSelectedItem == null) {
                CIRMessageBox.ShowInfo( "请选择需要删除的内容" );
                return false;
            }
            
            if(mSelectedItem.GroupName == "admin") {
                CIRMessageBox.ShowAlert("admin组是系统内置组,不允许更改或删除");
                return false;
            }
            //提示确认是否删除
            if (CIRMessageBox.ShowConfirm("确认删除吗?") == MessageBoxResult.Yes) {
                // The group is removed locally first because UpdateServer serializes the current
                // container. Users' group memberships are cleaned only after the server accepts.
                mGroupContainer.Delete( mSelectedItem );
                if (UpdateServer() ) {
                    //每个用户需要检查是否有删除的组
                    foreach(var user in Global.ZalteVex.CDataContainer_User.List) {
                        user.BelongGroups.Remove(mSelectedItem);
                    }
                    LoadUI();
                    return true;
                }
                //不成功不执行删除
                Global.ZalteVex.ParGroupUser.LoadXML( tempData );
                //清空暂存状态
                LoadUI();
                return false;
            }
            return false;
        }

        //各种按钮事件
        private void Button_Click( object sender, RoutedEventArgs e ) {
            // The button's Tag selects the action. A failed save in add mode stays in add mode so
            // the input can be corrected. A failed save in edit mode, and every delete, return to
            // other.
            string tag = (sender as CIRButton).Tag.ToString();
            switch (tag) {
                //对于新增,编辑或保存,若保存成功editType确定为EDealType.other
                //对于编辑或新增调用OnSave时,成功后自动会让DealType置为other
                case "add":
                    DealType = EDealType.add;
                    break;
                case "del":
                    OnDelete();
                    DealType = EDealType.other;
                    break;
                case "edit":
                    DealType = EDealType.edit;
                    break;
                case "save":
                    if (OnSave()) //成功后自动会让DealType置为other
                    {
                        DealType = EDealType.other;
                    }
                    else {
                        if (DealType == EDealType.edit) {
                            DealType = EDealType.other;
                        }
                    }
                    break;
                case "cancel":
                    DealType = EDealType.other;
                    break;
                default:
                    break;
            }
        }
        private void dataGrid_SelectionChanged( object sender, SelectionChangedEventArgs e ) {
            // During add or edit, Edit and Delete stay disabled even when a row is selected.
            mSelectedItem = dataGrid.SelectedItem as CData_Group;
            //用户未选中项时删除按钮本应是不可用
            if (mSelectedItem != null && DealType == EDealType.other) {
                btnEdit.IsEnabled = true;
                btnDel.IsEnabled = true;
            }
            else {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
            }
            //项改变事件置位刷新内容
            LoadData();
        }


        public UserControlGroup() {
            InitializeComponent();

            //按钮图标初始化
            this.btnNew.MECommonICON = CIRResources.ECommonICON.BMNewItem;
            this.btnDel.MECommonICON = CIRResources.ECommonICON.BMDelelteItem;
            this.btnEdit.MECommonICON = CIRResources.ECommonICON.BMEditItem;
            this.btnSave.MECommonICON = CIRResources.ECommonICON.BMSaveItem;
            this.btnCancel.MECommonICON = CIRResources.ECommonICON.BMCancelItem;

            //实例化存放全局数据的实例
            mGroupContainer = Global.ZalteVex.CDataContainer_Group;
            // The app privilege picker offers every app known globally, sorted by AppName.
            cboAppPri.DataBind(Global.ZalteVex.GetAllCData_App().OrderBy(c => c.AppName).ToList(), "AppName");
            //初始化UI等
            LoadUI();
            // Entering the other state already selects row 0 here, since tempDGIndex is still -1;
            // the explicit index below repeats it.
            DealType = EDealType.other;

            dataGrid.SelectedIndex = 0;
            InitPopup();
        }

        private void InitPopup()
        {
            popupAdvanced.PlacementTarget = btnAdvanced;
            popupAdvanced.Placement = PlacementMode.Right;
            // With StaysOpen false, a click outside the popup closes it.
            popupAdvanced.StaysOpen = false;
            popupAdvanced.IsOpen = false;
            
        }

        private void UserControlLinkButton_Click( object sender, EventArgs e )
        {
            if(mSelectedItem == null){
                CIRMessageBox.ShowAlert("请先创建用户组");
                return;
            }
            if(mSelectedItem.GroupName == "admin"){
                CIRMessageBox.ShowAlert("admin组是系统内置组,不允许更改");
                return;
            }
            popupAdvanced.IsOpen = true;
            // Assigning GroupName reloads the control privileges from the server when the name
            // differs from the loaded group. Read-only follows the name field, so the panel is
            // editable only in add or edit mode.
            ucCtlPri.GroupName = txtGroupName.Text;
            
            ucCtlPri.IsReadOnly = this.txtGroupName.IsReadOnly;
        }

        private void CIRHeaderedFormCloseButton_Click( object sender, EventArgs e )
        {
            popupAdvanced.IsOpen = false;
        }
    }
}
