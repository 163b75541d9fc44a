/*
 * Edits one app's project-scope variables through a grid and an edit panel, and treats the server
 * as the source of the data. Refresh fetches the variable list with the 1104 request, keeps only
 * PROJECT-scope entries in the app's DataContainer_AppPara and hands that container to the grid.
 * Add, Modify and Delete each fill a send record reached through CommInfo, run the matching
 * adapter and check XYM; on success they call Refresh and then reselect a row. btnClick moves
 * editState between 0 (add), 1 (modify) and 2 (normal), and that value decides which method Save
 * calls and whether the name box can be edited. A variable named msystime is hidden from the grid,
 * Add rejects that name, and Edit, Modify and Delete refuse it when it is the selected item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ZalteVex;
using FensaNia;
using CIRComm;
using CIRUI;

namespace Designer.UI
{
    /// <summary>
    /// UserControlAppVariable界面
    /// </summary>
    public partial class UserControlAppVariable : UserControl
    {
        #region 成员变量

        /// <summary>
        /// 刷新DataGrid时的临时值
        /// </summary>
        private int tempDGIndex = -1;

        /// <summary>
        /// 编辑状态
        /// 0-新增,1-修改,2-正常状态
        /// </summary>
        private int editState;

        /// <summary>
        /// 当前工程数据
        /// </summary>
        private CData_App mDataApp;

        /// <summary>
        /// 当前选择数据
        /// </summary>
        private CData_Para mSelectedParaItem;

        /// <summary>
        /// 数据是否被改变
        /// </summary>
        private bool mIsChanged;

        /// <summary>
        /// 是否只读
        /// </summary>
        private bool mIsReadOnly;

        #endregion

        #region Contructors

        /// <summary>
        /// UserControlAppVariable构造函数
        /// </summary>
        /// <param name="app">当前工程</param>
        public UserControlAppVariable(CData_App app)
        {
            // InitializeComponent must run first, because Refresh and the lines below use
            // XAML-named controls such as mVariableGrid and the text boxes.
            InitializeComponent();

            this.mDataApp = app;
            // Loads the variable list from the server and binds it before the grid event handlers
            // are attached below.
            Refresh();

            //增加DataGrid的事件处理
            mVariableGrid.VarialbeTableGrid.SelectionChanged += new SelectionChangedEventHandler(VarialbeTableGrid_SelectionChanged);
            mVariableGrid.VarialbeTableGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(VarialbeTableGrid_LoadingRow);
            mVariableGrid.VarialbeTableGrid.Loaded += new RoutedEventHandler(VarialbeTableGrid_Loaded);

            // Input limits are 50 for the name, 100 for the description and 200 for the value; the
            // plain box and the password box share the 200 limit, so chkIsEncry_Click copies
            // values between boxes of equal size.
            this.textBoxParaName.MaxLines = 1;
            this.textBoxParaName.MaxLength = 50;
            this.textBoxDesc.MaxLength = 100;
            this.textBoxParaValue.MaxLines = 1;
            this.textBoxParaValue.MaxLength = 200;
            this.pwdParaValue.MaxLength = 200;

            //编辑状态是正常的
            this.editState = 2;

            // Points the help button at the TCC_PRIVATE_VARV topic, and uses that enum member's
            // GetDescription text as the help title.
            btnHelp1.HelpCode = (int)FensaNia.CIRHelpCode.System.TCC_PRIVATE_VARV;
            btnHelp1.HelpTitle = ((FensaNia.CIRHelpCode.System)((int)FensaNia.CIRHelpCode.System.TCC_PRIVATE_VARV)).GetDescription();
        }
        #endregion

        #region Evemts

        /// <summary>
        /// 当VarialbeTableGrid加载完成时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void VarialbeTableGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts with no row selected. If no variable has been selected yet and Add is not in
            // progress, the panel is cleared and locked, and only the Add button is enabled,
            // unless the control is read-only.
            this.mVariableGrid.VarialbeTableGrid.SelectedIndex = -1;
            if (this.mSelectedParaItem == null && editState != 0)
            {
                this.ClearControl();
                this.SetControlEnabled(false);
                if (!IsReadOnly)
                {
                    this.btnAdd.IsEnabled = true;
                }
            }
        }

        void VarialbeTableGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Collapses the msystime row so the user never sees it, although Refresh keeps it in
            // the bound container whenever its scope is PROJECT.
            if (e.Row.DataContext is CData_Para)
            {
                CData_Para item = e.Row.DataContext as CData_Para;
                if (item.ParaName == "msystime")
                {
                    e.Row.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void chkIsEncry_Click(object sender, RoutedEventArgs e)
        {
            // Switches which value box is visible and copies the current value across, so the
            // typed value survives the switch. ConvertDataFromEditPanle later reads the box that
            // matches the checkbox.
            if (!chkIsEncry.IsChecked.Value)
            {
                textBoxParaValue.Visibility = Visibility.Visible;
                pwdParaValue.Visibility = Visibility.Collapsed;
                textBoxParaValue.Text = this.pwdParaValue.Password;
            }
            else
            {
                textBoxParaValue.Visibility = Visibility.Collapsed;
                pwdParaValue.Visibility = Visibility.Visible;
                pwdParaValue.Password = this.textBoxParaValue.Text;
            }
        }

        /// <summary>
        /// 将数据从这个区域得到
        /// </summary>
        private StructPara ConvertDataFromEditPanle()
        {
            // The name and description are trimmed, but the value is kept exactly as typed. For
            // example, "  abc " in the name box becomes "abc", so a name made only of spaces
            // becomes empty and fails Add's empty-name check.
            StructPara structPara = new StructPara();

            //增加名称信息
            structPara.ParaName = this.textBoxParaName.Text.Trim();
            structPara.Desc = this.textBoxDesc.Text.Trim();

            // Index 0 is comm, 1 is date, and anything else is cont. This must match the
            // ComboBoxItem order in the XAML and the reverse mapping in ConvertDataToEditPanle.
            if (this.comboBoxType.SelectedIndex == 0)
            {
                structPara.ParaType = ParaType.comm;
            }
            else if (this.comboBoxType.SelectedIndex == 1)
            {
                structPara.ParaType = ParaType.date;
            }
            else
            {
                structPara.ParaType = ParaType.cont;
            }

            // The value is read from the box that matches the checkbox, not from the visible box.
            // The two agree because chkIsEncry_Click, ConvertDataToEditPanle and ClearEditPanel
            // always switch the checkbox and the boxes together.
            if (!chkIsEncry.IsChecked.Value)
            {
                structPara.IsEncryption = false;
                structPara.ParaValue = this.textBoxParaValue.Text;
            }
            else
            {
                structPara.IsEncryption = true;
                structPara.ParaValue = this.pwdParaValue.Password;
            }

            return structPara;
        }

        /// <summary>
        /// 将数据放入该区域
        /// </summary>
        /// <param name="data">数据</param>
        private void ConvertDataToEditPanle(CData_Para data)
        {
            //将名称信息放入相应的数据控件中
            if (data.ParaName == "msystime")
            {
                // For msystime the panel is left unchanged; SelectionChanged clears the panel
                // itself in that case.
                return;
            }
            else
            {
                this.textBoxParaName.Text = data.ParaName;
                this.textBoxDesc.Text = data.Desc;
                // An encrypted value is loaded only into the password box, and the plain text box
                // is hidden so it never shows the value.
                if (data.IsEncryption == false)
                { 
                    textBoxParaValue.Visibility=Visibility.Visible;
                    pwdParaValue.Visibility=Visibility.Collapsed;
                    this.textBoxParaValue.Text = data.ParaValue;
                }
                else
                {
                    textBoxParaValue.Visibility = Visibility.Collapsed;
                    pwdParaValue.Visibility = Visibility.Visible;
                    this.pwdParaValue.Password = data.ParaValue;
                }
                
                // Reverse of the mapping in ConvertDataFromEditPanle: date becomes index 1, cont
                // becomes index 2, and any other type becomes index 0.
                if (data.Type == ParaType.date)
                {
                    this.comboBoxType.SelectedIndex = 1;
                }
                else if (data.Type == ParaType.cont)
                {
                    this.comboBoxType.SelectedIndex = 2;
                }
                else
                {
                    this.comboBoxType.SelectedIndex = 0;
                }

                // Loading an encrypted variable ticks the checkbox and disables it, so encryption
                // cannot be turned off again. Loading an unencrypted one only unticks the checkbox
                // and leaves IsEnabled as SetControlEnabled last set it.
                if (data.IsEncryption == true)
                {
                    this.chkIsEncry.IsChecked = true;
                    chkIsEncry.IsEnabled = false;
                }
                else
                {
                    this.chkIsEncry.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// 清空EditPanel
        /// </summary>
        private void ClearEditPanel()
        {
            // Resets every field and makes the plain value box visible again, which matches the
            // unticked checkbox; index 0 selects the comm type.
            this.textBoxParaName.Text = string.Empty;
            this.textBoxDesc.Text = string.Empty;
            this.textBoxParaValue.Text = string.Empty;
            this.pwdParaValue.Password = string.Empty;
            this.comboBoxType.SelectedIndex = 0;
            this.chkIsEncry.IsChecked = false;
            this.pwdParaValue.Visibility = Visibility.Collapsed;
            this.textBoxParaValue.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 当VariableDataGrid数据变化时
        /// </summary>
        private void OnGridChanged()
        {
            this.mIsChanged = true;
        }

        private bool Add()
        {
            // The one-way encryption warning appears only when the checkbox is ticked and still
            // enabled. Answering No stops the method before any validation runs.
            if (this.chkIsEncry.IsChecked.Value && this.chkIsEncry.IsEnabled)
            {
                if (CIRMessageBox.ShowConfirm("若是保存为加密状态,则这个变量以后就不能更改为未加密状态!") == MessageBoxResult.No)
                {
                    return false;
                }
            }   
            //将用户的数据从EditPanel上得到
            StructPara structPara = this.ConvertDataFromEditPanle();
            // The checks run in this order: empty name, the reserved name msystime, empty value, a
            // duplicate among app variables, then a duplicate in any flow. The first failing check
            // shows its alert and returns false, and no request is sent.
            if (string.IsNullOrEmpty(structPara.ParaName))
            {
                CIRMessageBox.ShowAlert("变量名称不能为空");
                return false;
            }
            if (structPara.ParaName == "msystime")
            {
                CIRMessageBox.ShowAlert("不能添加'msystime'变量");
                return false;
            }
            if (string.IsNullOrEmpty(structPara.ParaValue))
            {
                CIRMessageBox.ShowAlert("变量值不能为空");
                return false;
            }
            // The duplicate check uses DataContainer_AppPara as the last Refresh filled it, not a
            // new server query.
            if (mDataApp.DataContainer_AppPara.GetByName(structPara.ParaName) != null)
            {
                CIRMessageBox.ShowAlert("变量名重复");
                return false;
            }

            //容器中是否存在重名变量
            if (mDataApp.DataContainer_Flow.List.Count>0)
            { 
                // A name already used by a variable in any of the app's flows is also rejected,
                // and the alert names the first flow that matches.
                foreach (CData_Flow item in mDataApp.DataContainer_Flow.List)
                {
                    if (item.DataContainer_FlowPara.GetByName(structPara.ParaName) != null)
                    { 
                        CIRMessageBox.ShowAlert(string.Format("容器 {0} 存在重名变量", item.FlowName ));
                        return false; 
                    }
                }
            }
            #region 通讯
            // clear() resets whatever an earlier request left in the send record before the fields
            // are filled. Run then fills mRecvInfo2736, and the add counts as done only when XYM
            // equals success.
            CommInfo.mSendInfo2736.clear();
            CommInfo.mSendInfo2736.svrid = this.mDataApp.CtlNode.CtlID;
            CommInfo.mSendInfo2736.appname = this.mDataApp.AppName;
            CommInfo.mSendInfo2736.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo2736.structPara = structPara;

            CIRAdapters.MAdapter2736.Run();
            if (CommInfo.mRecvInfo2736.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("新增失败，原因：" + CommInfo.mRecvInfo2736.retmsg);
                return false;
            }
            #endregion

            //重新获取数据刷新界面
            this.Refresh();
            // Refresh has already rebuilt the grid's data, so the new variable is then selected
            // again by its name.
            this.mVariableGrid.select(structPara.ParaName);
            return true;
        }

        private bool Delete()
        {
            CData_Para deleteItem = this.mSelectedParaItem;
            // Fails when nothing is selected or the selection is msystime. No confirmation is
            // asked before the 2738 delete request is sent.
            if (deleteItem == null || deleteItem.ParaName=="msystime")
            {
                CIRMessageBox.ShowAlert("未选择数据删除");
                return false;
            }
            #region 通讯
            CommInfo.mSendInfo2738.clear();
            CommInfo.mSendInfo2738.svrid = this.mDataApp.CtlNode.CtlID;
            CommInfo.mSendInfo2738.appname = this.mDataApp.AppName;
            CommInfo.mSendInfo2738.paraname = deleteItem.ParaName;
            CommInfo.mSendInfo2738.uniqueid = CIRGlobal.UniqueID;

            CIRAdapters.MAdapter2738.Run();
            if (CommInfo.mRecvInfo2738.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("删除失败，原因：" + CommInfo.mRecvInfo2738.retmsg);
                return false;
            }
            #endregion

            //重新获取数据刷新界面
            this.Refresh();
            this.mVariableGrid.select("");
            return true;
        }

        private bool Modify()
        {
            // The same one-way warning as in Add. While editing, SetControlEnabled disables the
            // checkbox for a variable that is already encrypted, so the warning only appears when
            // encryption is being turned on.
            if (this.chkIsEncry.IsChecked.Value && this.chkIsEncry.IsEnabled)
            {
                if (CIRMessageBox.ShowConfirm("若是保存为加密状态,则这个变量以后就不能更改为未加密状态!") == MessageBoxResult.No)
                {
                    return false;
                }
            }

            //得到选择的容器数据
            CData_Para selectedItem = this.mSelectedParaItem;
            if (selectedItem == null || selectedItem.ParaName == "msystime")
            {
                CIRMessageBox.ShowAlert("未选择数据修改");
                return false;
            }
            //将用户的数据从EditPanel上得到
            StructPara struct_para = this.ConvertDataFromEditPanle();
            if (string.IsNullOrEmpty(struct_para.ParaName))
            {
                CIRMessageBox.ShowAlert("变量名称不能为空");
                return false;
            }
            if (string.IsNullOrEmpty(struct_para.ParaValue))
            {
                CIRMessageBox.ShowAlert("变量值不能为空");
                return false;
            }
            #region 通讯
            // The grid's own Modify runs before any request. A false result is reported as a
            // duplicate name, and the 2737 request is not sent.
            if (mVariableGrid.Modify(selectedItem,struct_para) == false)
            {
                CIRMessageBox.ShowAlert("修改变量名称重复");
                return false;
            }
            CommInfo.mSendInfo2737.clear();
            CommInfo.mSendInfo2737.svrid = this.mDataApp.CtlNode.CtlID;
            CommInfo.mSendInfo2737.appname = this.mDataApp.AppName;
            CommInfo.mSendInfo2737.uniqueid = CIRGlobal.UniqueID;
            CommInfo.mSendInfo2737.structPara = struct_para;

            CIRAdapters.MAdapter2737.Run();
            if (CommInfo.mRecvInfo2737.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("修改失败，原因：" + CommInfo.mRecvInfo2737.retmsg);
                return false;
            }
            #endregion

            this.Refresh();
            this.mVariableGrid.select(struct_para.ParaName);
            return true;
        }

        /// <summary>
        /// Requests the app's variables using AppID as appid, empty tccid and paraname, and the
        /// flowcfg data flag. A failed request only shows an error; the steps below still run on
        /// whatever list the receive record holds.
        /// </summary>
        private void Refresh()
        {
            #region 通讯
            CommInfo.mSendInfo1104.clear();
            CommInfo.mSendInfo1104.svrid = mDataApp.CtlNode.CtlID;
            CommInfo.mSendInfo1104.appid = mDataApp.AppID.ToString();
            CommInfo.mSendInfo1104.tccid = System.String.Empty;
            CommInfo.mSendInfo1104.paraname = System.String.Empty;
            CommInfo.mSendInfo1104.dataflag = EDataEnvFlag.flowcfg;

            CIRAdapters.MAdapter1104.Run();
            if (CommInfo.mRecvInfo1104.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowError("获取更新信息失败，原因：" + CommInfo.mRecvInfo1104.retmsg);
            }
            #endregion
            // The container is cleared before it is refilled, so variables that no longer come
            // back from the server drop out; a null or empty list leaves the container empty. Only
            // entries with PROJECT scope are added.
            this.mDataApp.DataContainer_AppPara.clear();
            if (CommInfo.mRecvInfo1104.list != null && CommInfo.mRecvInfo1104.list.Count > 0)
            {
                foreach (StructPara para in CommInfo.mRecvInfo1104.list)
                {
                    if (para.ParaScope == ParaScope.PROJECT)
                    {
                        this.mDataApp.DataContainer_AppPara.Add(para);
                    }      
                }
            }
            mVariableGrid.DataContainer_Para = this.mDataApp.DataContainer_AppPara;
        }

        #endregion

        #region DataGrid和按钮事件

        /// <summary>
        /// A single handler serves all five buttons and chooses the action from the sender's Name,
        /// so the button names in the XAML must match these cases. The status bar shows busy text
        /// first; Delete, Save and Cancel set it back to ready when they finish successfully.
        /// </summary>
        private void btnClick(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MStatusBar.SetWaitText("正在执行...");
            string tag = (sender as CIRButton).Name;
            switch (tag)
            {
                case "btnAdd":
                    {
                        // Add mode sets editState before SetControlEnabled so the name box becomes
                        // editable. It also disables and deselects the grid so no row can be
                        // picked while the new variable is typed.
                        editState = 0;
                        tempDGIndex = this.mVariableGrid.SelectedIndex;
                        this.mVariableGrid.IsEnabled = false;
                        this.mVariableGrid.SelectedIndex = -1;
                        this.SetControlEnabled(true);
                        mVariableGrid.IsEnabled = false;
                        this.btnAdd.IsEnabled = this.btnEdit.IsEnabled = this.btnDelete.IsEnabled = false;
                        this.btnSave.IsEnabled = this.btnCancel.IsEnabled = true;
                        this.ClearEditPanel();
                        break;
                    }
                case "btnEdit":
                    {
                        // Edit refuses when there is no selection or when the selection is the
                        // reserved msystime variable.
                        if (this.mSelectedParaItem == null || mSelectedParaItem.ParaName == "msystime")
                        {
                            CIRMessageBox.ShowAlert("未选择数据修改");
                            return;
                        }
                        // editState must be 1 before SetControlEnabled(true) runs. For example,
                        // editing an encrypted variable then gives a read-only name, an editable
                        // value and a disabled encryption checkbox.
                        editState = 1;
                        tempDGIndex = this.mVariableGrid.SelectedIndex;
                        this.mVariableGrid.IsEnabled = false;
                        this.SetControlEnabled(true);
                        this.btnAdd.IsEnabled = this.btnEdit.IsEnabled = this.btnDelete.IsEnabled = false;
                        this.btnSave.IsEnabled = this.btnCancel.IsEnabled = true;
                        // The panel is loaded from mSelectedParaItem only while the grid still has
                        // a row selected.
                        if (mVariableGrid.VarialbeTableGrid.SelectedItem == null)
                            break;
                        this.ConvertDataToEditPanle(this.mSelectedParaItem);
                        break;
                    }
                case "btnDelete":
                    {
                        // Delete shows its own messages. On failure the handler returns at once
                        // and leaves editState unchanged.
                        if (!this.Delete())
                        {
                            return;
                        }
                        // The panel is cleared only when no selected variable remains.
                        if (this.mSelectedParaItem==null)
                        {
                            this.ClearEditPanel();
                        }
                        editState = 2;

                        Global.MainForm.MStatusBar.SetWaitText("就绪");
                        break;
                    }
                case "btnSave":
                    {
                        // Save chooses by editState: 0 calls Add and any other value calls Modify.
                        // On failure the handler returns with the panel, Save and Cancel still
                        // active, so the user can correct the input.
                        if (editState == 0)
                        {
                            if (!Add())
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (!Modify())
                            {
                                return;
                            }
                        }
                        // After a successful save, normal mode returns: the grid is usable, the
                        // panel is locked, and only Add, Edit and Delete are enabled.
                        mVariableGrid.IsEnabled = true;
                        this.SetControlEnabled(false);
                        this.btnAdd.IsEnabled = this.btnEdit.IsEnabled = this.btnDelete.IsEnabled = true;
                        this.btnSave.IsEnabled = this.btnCancel.IsEnabled = false;

                        editState = 2;
                        Global.MainForm.MStatusBar.SetWaitText("就绪");
                        break;
                    }
                case "btnCancel":
                    {
                        // Cancel throws away the panel's input and reloads the last selected
                        // variable. SetControlEnabled(false) makes the name box read-only whatever
                        // editState is, so the order of the calls here does not matter.
                        this.ClearEditPanel();
                        this.SetControlEnabled(false);
                        if (this.mSelectedParaItem != null)
                            this.ConvertDataToEditPanle(this.mSelectedParaItem);

                        mVariableGrid.IsEnabled = true;
                        this.btnAdd.IsEnabled = this.btnEdit.IsEnabled = this.btnDelete.IsEnabled = true;
                        this.btnSave.IsEnabled = this.btnCancel.IsEnabled = false;

                        editState = 2;
                        Global.MainForm.MStatusBar.SetWaitText("就绪");
                        break;
                    }
            }
        }

        private void VarialbeTableGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a CData_Para selection changes the panel. A cleared selection changes nothing,
            // and mSelectedParaItem keeps its previous value.
            if (mVariableGrid.VarialbeTableGrid.SelectedItem is CData_Para)
            {
                CData_Para itemSelected = mVariableGrid.VarialbeTableGrid.SelectedItem as CData_Para;
                // Both branches set the same button and panel state. Only a variable other than
                // msystime is loaded into the panel and becomes the current selection.
                if (itemSelected.ParaName != "msystime")
                {
                    if (this.IsReadOnly)
                    {
                        SetButtonEnabled(false);
                        SetControlEnabled(false);
                    }
                    else
                    {
                        SetButtonEnabled(true);
                        SetControlEnabled(false);
                    }

                    ConvertDataToEditPanle(itemSelected);
                    // mSelectedParaItem is the variable that Edit, Delete, Modify and Cancel work
                    // on.
                    mSelectedParaItem = itemSelected;
                }
                else
                {
                    if (this.IsReadOnly)
                    {
                        SetButtonEnabled(false);
                        SetControlEnabled(false);
                    }
                    else
                    {
                        SetButtonEnabled(true);
                        SetControlEnabled(false);
                    }

                    ClearEditPanel();                   
                }               
            }
        }
        #endregion

        #region Others
        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.mIsReadOnly;
            }
            set
            {
                // Read-only disables every button, and editable enables Add, Edit and Delete; both
                // leave the panel locked and Save and Cancel off. In either case the first row is
                // selected when the grid's ShowList has any entries.
                this.mIsReadOnly = value;
                if (value)
                {
                    //设置按钮不可用
                    this.SetButtonEnabled(false);
                    this.SetControlEnabled(false);
                }
                else
                {
                    //设置按钮可用
                    this.SetButtonEnabled(true);
                    this.SetControlEnabled(false);
                }
                if (mVariableGrid.ShowList.Count > 0)
                {
                    mVariableGrid.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Gives the grid the app's current container again without asking the server, unlike
        /// Refresh.
        /// </summary>
        public void UpdateDataGrid()
        {
            this.mVariableGrid.DataContainer_Para = this.mDataApp.DataContainer_AppPara;
        }

        /// <summary>
        /// 设置按钮可用
        /// </summary>
        /// <param name="temp">按钮是否可用</param>
        private void SetButtonEnabled(bool temp)
        {
            // Save and Cancel are always turned off here, because they are used only while adding
            // or editing.
            this.btnAdd.IsEnabled = temp;
            this.btnEdit.IsEnabled = temp;
            this.btnDelete.IsEnabled = temp;
            this.btnSave.IsEnabled = false;
            this.btnCancel.IsEnabled = false;
        }

        /// <summary>
        /// 清空控件的数于
        /// </summary>
        private void ClearControl()
        {
            // When a variable is selected, this only disables the encryption checkbox for an
            // encrypted variable in edit state 1 and leaves the fields alone. When nothing is
            // selected it blanks the fields, but unlike ClearEditPanel it does not change which
            // value box is visible.
            if (this.mVariableGrid.VarialbeTableGrid.SelectedItem is CData_Para)
            {
                CData_Para item = this.mVariableGrid.VarialbeTableGrid.SelectedItem as CData_Para;
                if (item.IsEncryption && editState == 1)
                {
                    chkIsEncry.IsEnabled = false;
                }
            }
            else
            {
                this.textBoxParaName.Text = string.Empty;
                this.textBoxDesc.Text = string.Empty;
                this.textBoxParaValue.Text = string.Empty;
                this.pwdParaValue.Password = string.Empty;
                this.comboBoxType.SelectedIndex = 0;
                this.chkIsEncry.IsChecked = false;
            }
        }

        /// <summary>
        /// 设置Control可用
        /// </summary>
        /// <param name="temp">Control是否可用</param>
        private void SetControlEnabled(bool temp)
        {
            // The name stays read-only in edit state 1, so Modify cannot rename a variable. For
            // example, temp true with editState 0 gives an editable name, while temp true with
            // editState 1 keeps it read-only.
            this.textBoxParaName.IsReadOnly = !temp || editState == 1;
            this.textBoxDesc.IsReadOnly = !temp;
            this.textBoxParaValue.IsReadOnly = !temp;
            this.pwdParaValue.IsEnabled = temp;
            this.comboBoxType.IsEnabled = temp;
            this.chkIsEncry.IsEnabled = temp;
            // This runs after the general enable step and overrides it, so the checkbox stays
            // disabled while an encrypted variable is being edited.
            if (this.mSelectedParaItem != null)
            {
                CData_Para item = this.mSelectedParaItem;
                if (item.IsEncryption == true && editState == 1)
                {
                    this.chkIsEncry.IsEnabled = false;
                }
            }
        }
        #endregion
    }
}
