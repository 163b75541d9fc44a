/*
 * Edits a flow's private variables through a grid, a form panel, and Add, Edit, Delete, Save and
 * Cancel buttons. Add or Edit sets editState, disables the grid and enables Save and Cancel. Save
 * validates the panel through Add or Modify, writes to the grid's list, raises GridChanged and
 * returns to the idle state. The flow's own container is rebuilt from the grid only when a host
 * sets IsSave to true. The row for "msystime" is hidden, and the add, edit and delete paths each
 * check for that name. Encrypted values use a password box, and the encryption checkbox stays
 * locked for variables already encrypted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using FensaNia;
using ZalteVex;

namespace Designer
{
    /// <summary>
    /// UserControlFlowPrivateVariable.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlFlowPrivateVariable : UserControl
    {
        /// <summary>
        /// 记忆修改DataGrid前选中的行
        /// </summary>
        int tempDGIndex = -1;
        /// <summary>
        /// 编辑状态
        /// 0 --添加
        /// 1 --修改
        /// 2--默认
        /// </summary>
        int editState = 2;
        /// <summary>
        /// Supplies the container the grid shows and receives the grid's rows on IsSave.
        /// Parent.Parent of it holds the project-level variables that names are checked against.
        /// </summary>
        CData_Flow mDataFlow;
        /// <summary>
        /// Set only when a non-msystime variable is selected. It keeps its old value when the
        /// selection moves to msystime or to nothing, and Edit and Delete act on it.
        /// </summary>
        CData_Para mSelectedParaItem;

        /// <summary>
        /// Set by OnGridChanged and cleared by any assignment to IsSave.
        /// </summary>
        private bool mIsChanged = false;
        private bool mIsReadOnly = false;

        /// <summary>
        /// 将编辑面板中的数据转换为 Para
        /// </summary>
        /// <returns></returns>
        private StructPara ConvertDataFromEditPanle()
        {
            // Name and description are trimmed, but the value is kept exactly as typed.
            StructPara data = new StructPara();
            data.ParaName = textBoxParaName.Text.Trim();
            data.Desc = textBoxDesc.Text.Trim();

            // The combo order in the XAML is comm, date, cont. Any index other than 0 or 1 maps
            // to cont, so a new type needs both places changed.
            if (comboBoxType.SelectedIndex == 0)
            {
                data.ParaType = ParaType.comm;
            }
            else if (comboBoxType.SelectedIndex == 1)
            {
                data.ParaType = ParaType.date;
            }
            else
            {
                data.ParaType = ParaType.cont;
            }

            // The value comes from whichever box matches the checkbox. chkIsEncry_Click keeps both
            // boxes holding the same text.
            if (chkIsEncry.IsChecked.Value == false)
            {
                data.IsEncryption = false;
                data.ParaValue = textBoxParaValue.Text;
            }
            else
            {
                data.IsEncryption = true;
                data.ParaValue = pwdParaValue.Password;
            }

            return data;
        }

        /// <summary>
        /// 将网格中的数据 转换到编辑面板
        /// </summary>
        /// <param name="data"></param>
        private void ConvertDataToEditPanle(CData_Para data)
        {
            // The msystime row never fills the panel, so the previous contents stay unless the
            // caller clears them.
            if (data.ParaName == "msystime")
            {
                return;
            }
            textBoxParaName.Text = data.ParaName;
            textBoxDesc.Text = data.Desc;

            if (data.IsEncryption == false)
            {
                textBoxParaValue.Visibility = System.Windows.Visibility.Visible;
                pwdParaValue.Visibility = System.Windows.Visibility.Collapsed;
                textBoxParaValue.Text = data.ParaValue;
            }
            else
            {
                textBoxParaValue.Visibility = System.Windows.Visibility.Collapsed;
                pwdParaValue.Visibility = System.Windows.Visibility.Visible;
                pwdParaValue.Password = data.ParaValue;
            }

            // Inverse of the mapping in ConvertDataFromEditPanle: date is 1, cont is 2, and any
            // other type is 0.
            if (data.Type == ParaType.date)
            {
                comboBoxType.SelectedIndex = 1;
            }
            else if (data.Type == ParaType.cont)
            {
                comboBoxType.SelectedIndex = 2;
            }
            else
            {
                comboBoxType.SelectedIndex = 0;
            }

            // For an encrypted variable the checkbox is ticked and disabled. Add and Modify then
            // skip their confirmation, because they prompt only when the box is enabled.
            if(data.IsEncryption)
            {
                chkIsEncry.IsChecked = true;
                chkIsEncry.IsEnabled = false;
            }
            else
            {
                chkIsEncry.IsChecked = false;
            }
        }

        /// <summary>
        /// 清除编辑面板
        /// </summary>
        private void ClearEditPanel()
        {
            // Resets the panel to the defaults a new variable starts from: type comm, not
            // encrypted, plain text box shown.
            textBoxParaName.Text = string.Empty;
            textBoxDesc.Text = string.Empty;
            textBoxParaValue.Text = string.Empty;
            pwdParaValue.Password = string.Empty;
            comboBoxType.SelectedIndex = 0;
            chkIsEncry.IsChecked = false;

            pwdParaValue.Visibility = System.Windows.Visibility.Collapsed;
            textBoxParaValue.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// 事件:网格数据修改
        /// </summary>
        public event EventHandler GridChanged;

        /// <summary>
        /// 判断网格数据修改
        /// </summary>
        private void OnGridChanged()
        {
            // The flag is set before handlers run, so a handler that reads IsChanged, such as a
            // title refresh, already sees true.
            this.mIsChanged = true;
            if (GridChanged != null)
            {
                GridChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <returns></returns>
        private bool Add()
        {
            // The prompt appears only when the box is ticked and still enabled, that is, when
            // encryption is being chosen now. Answering No aborts, and the user stays in the add
            // state.
            if (chkIsEncry.IsChecked.Value && chkIsEncry.IsEnabled)
            {
                if (CIRMessageBox.ShowConfirm("若是保存为加密状态,则这个变量以后就不能更改为未加密状态!") == MessageBoxResult.No)
                {
                    return false;
                }
            }

            StructPara data = ConvertDataFromEditPanle();

            // Checks run in this order: empty name, reserved name, empty value, clash with a
            // project variable, duplicate in the grid. The first failure shows its alert and
            // returns false.
            if (string.IsNullOrEmpty(data.ParaName))
            {
                CIRMessageBox.ShowAlert("变量名称不能为空");
                return false;
            }
            //'msystime'是数据接口系统提取当前时间而定义的变量名，不能进行增删改
            if (data.ParaName == "msystime")
            {
                CIRMessageBox.ShowAlert("不能添加'msystime'变量");
                return false;
            }
            if (string.IsNullOrEmpty(data.ParaValue))
            {
                CIRMessageBox.ShowAlert("变量值不能为空");
                return false;
            }
            // A private variable may not share its name with a variable of the owning project.
            if (mDataFlow.Parent.Parent.DataContainer_AppPara.GetByName(data.ParaName) != null)
            {
                CIRMessageBox.ShowAlert("所属工程存在重名变量");
                return false;
            }

            CData_Para newpara;
            // A false return from the grid is reported as a duplicate name. On success the grid
            // hands back the created row through newpara.
            if (!this.mVariableGrid.Add(data, out newpara))
            {
                CIRMessageBox.ShowAlert("变量名重复");
                return false;
            }

            OnGridChanged();

            // Selecting the new row raises SelectionChanged, which fills the panel and makes it
            // mSelectedParaItem.
            if (newpara != null)
            {
                this.mVariableGrid.VarialbeTableGrid.SelectedItem = newpara;
            }
            return true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        private bool Delete()
        {
            CData_Para para = mSelectedParaItem;
            //未选择和msystime系统变量
            if (para == null || para.ParaName == "msystime")
            {
                CIRMessageBox.ShowAlert("未选择数据删除");
                return false;
            }

            // GridChanged is raised only when the grid reports a removal, but the method returns
            // true either way.
            if (this.mVariableGrid.Delete(para.ParaName))
            {
                OnGridChanged();
            }
            return true;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <returns></returns>
        private bool Modify()
        {
            if (chkIsEncry.IsChecked.Value && chkIsEncry.IsEnabled)
            {
                if (CIRMessageBox.ShowConfirm("若是保存为加密状态,则这个变量以后就不能更改为未加密状态!") == MessageBoxResult.No)
                {
                    return false;
                }
            }

            // The variable being changed is the remembered selection, not the grid's current row.
            CData_Para para = mSelectedParaItem;
            //未选择和msystime系统变量
            if (para == null || para.ParaName == "msystime")
            {
                CIRMessageBox.ShowAlert("未选择数据修改");
                return false;
            }

            StructPara data = ConvertDataFromEditPanle();
            if (string.IsNullOrEmpty(data.ParaName))
            {
                CIRMessageBox.ShowAlert("变量名称不能为空");
                return false;
            }
            if (string.IsNullOrEmpty(data.ParaValue))
            {
                CIRMessageBox.ShowAlert("变量值不能为空");
                return false;
            }
            // This test uses the new name, so a rename onto a project variable's name is refused.
            // Duplicates inside the grid are left to mVariableGrid.Modify.
            if (mDataFlow.Parent.Parent.DataContainer_AppPara.GetByName(data.ParaName) != null)
            {
                CIRMessageBox.ShowAlert("所属工程存在重名变量");
                return false;
            }
            if (!this.mVariableGrid.Modify(para, data))
            {
                CIRMessageBox.ShowAlert("修改变量名称重复");
                return false;
            }

            OnGridChanged();
            return true;
        }

        /// <summary>
        /// 增删改查保存取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClick(object sender, RoutedEventArgs e)
        {
            //点击按钮名称
            string btnName = (sender as CIRUI.CIRButton).Name;
            // editState is 0 for add, 1 for modify and 2 for idle. Save uses it to choose Add or
            // Modify, and every completed branch returns it to 2.
            switch (btnName)
            {
                case "btnAdd":
                    editState = 0;
                    //记忆修改时选中行
                    tempDGIndex = this.mVariableGrid.SelectedIndex;
                    this.mVariableGrid.IsEnabled = false;

                    //当点击增加时，DataGrid默认选中第一行
                    if (tempDGIndex == -1)
                    {
                        tempDGIndex = 0;
                    }
                    // Example: with nothing selected, an index of -1 becomes 0, so the first row
                    // is selected.
                    this.mVariableGrid.SelectedIndex = tempDGIndex;

                    // Editing is enabled after the selection change, because SelectionChanged
                    // makes the panel read-only and resets the buttons.
                    SetControlEnabled(true);
                    this.mVariableGrid.IsEnabled = false;
                    btnAdd.IsEnabled = btnEdit.IsEnabled = btnDelete.IsEnabled = false;
                    btnSave.IsEnabled = btnCancel.IsEnabled = true;

                    // Cleared last, so the fields just filled by the selection start empty for the
                    // new variable.
                    ClearEditPanel();

                    break;
                case "btnEdit":
                    // Edit refuses to start without a remembered non-system variable.
                    if (mSelectedParaItem == null || mSelectedParaItem.ParaName == "msystime")
                    {
                        CIRMessageBox.ShowAlert("未选择数据修改");
                        return;
                    }
                    editState = 1;
                    //记忆修改时选中行
                    tempDGIndex = this.mVariableGrid.SelectedIndex;
                    this.mVariableGrid.IsEnabled = false;
                    //当点击修改时，DataGrid默认选中第一行
                    if (tempDGIndex == -1)
                    {
                        tempDGIndex = 0;
                    }
                    this.mVariableGrid.SelectedIndex = tempDGIndex;

                    // editState is already 1 here, so for an encrypted selection SetControlEnabled
                    // keeps the checkbox disabled.
                    SetControlEnabled(true);
                    btnAdd.IsEnabled = btnEdit.IsEnabled = btnDelete.IsEnabled = false;
                    btnSave.IsEnabled = btnCancel.IsEnabled = true;
                    if (this.mVariableGrid.VarialbeTableGrid.SelectedItem != null)
                    {
                        // Loads the remembered variable into the panel. This also relocks the
                        // checkbox when that variable is encrypted.
                        ConvertDataToEditPanle(mSelectedParaItem);
                    }
                    break;
                case "btnDelete":
                    // Delete needs no edit state and acts at once on mSelectedParaItem.
                    if (!Delete())
                    {
                        return;
                    }
                    //删除后，清楚编辑面板
                    if (mSelectedParaItem == null)
                    {
                        ClearEditPanel();
                    }
                    editState = 2;
                    break;
                case "btnSave":
                    // A failed Add or Modify returns before any state is reset, so the user stays
                    // in the edit with their input kept.
                    if (editState == 0)//保存操作 -- 增加状态
                    {
                        if (!Add()) return;//操作增加  -- > 保存
                    }
                    else if (!Modify()) return;//操作修改 -- > 保存

                    this.mVariableGrid.IsEnabled = true;

                    SetControlEnabled(false);
                    btnAdd.IsEnabled = btnEdit.IsEnabled = btnDelete.IsEnabled = true;
                    btnSave.IsEnabled = btnCancel.IsEnabled = false;
                    // The panel is cleared and then refilled from the remembered selection, which
                    // after a successful Add is the new row.
                    ClearEditPanel();
                    if (mSelectedParaItem != null)
                    {
                        ConvertDataToEditPanle(mSelectedParaItem);
                    }
                    editState = 2;
                    break;
                case "btnCancel":
                    // Cancel discards the panel contents without touching the grid data, then
                    // shows the remembered variable again.
                    ClearEditPanel();

                    SetControlEnabled(false);
                    if (mSelectedParaItem != null)
                    {
                        ConvertDataToEditPanle(mSelectedParaItem);
                    }
                    this.mVariableGrid.IsEnabled = true;

                    btnAdd.IsEnabled = btnEdit.IsEnabled = btnDelete.IsEnabled = true;
                    btnSave.IsEnabled = btnCancel.IsEnabled = false;
                    editState = 2;
                    break;
                default:
                    break;
            }
        }

        private void VarialbeTableGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection that is not a CData_Para, including an empty one, leaves the panel and
            // mSelectedParaItem unchanged.
            if (this.mVariableGrid.VarialbeTableGrid.SelectedItem is CData_Para)
            {
                //拿到当前选中行数据
                CData_Para Data = this.mVariableGrid.VarialbeTableGrid.SelectedItem as CData_Para;

                // Both branches set the same buttons and lock the panel. Only a non-system row
                // fills the panel and becomes mSelectedParaItem.
                if (Data.ParaName != "msystime")
                {
                    //是否编辑只读
                    if (IsReadOnly == false)
                    {
                        SetButtonEnabled(true);
                        SetControlEnabled(false);
                    }
                    else
                    {
                        SetButtonEnabled(false);
                        SetControlEnabled(false);
                    }

                    ConvertDataToEditPanle(Data);
                    mSelectedParaItem = Data;
                }
                else
                {
                    if (IsReadOnly == false)
                    {
                        SetButtonEnabled(true);
                        SetControlEnabled(false);
                    }
                    else
                    {
                        SetButtonEnabled(false);
                        SetControlEnabled(false);
                    }
                    ClearEditPanel();
                }
            }
        }

        /// <summary>
        /// 设置工作流数据修改
        /// </summary>
        public bool IsChanged
        {
            get { return mIsChanged; }
            set
            {
                mIsChanged = value;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public bool IsSave
        {
            // Write-only. Any assignment clears the change flag, and true also copies the grid
            // rows into the flow.
            set
            {
                mIsChanged = false;
                //保存处理
                if (value == true)
                {
                    if (value)
                    {
                        StructPara para = new StructPara();

                        // The flow's list is emptied and refilled in ShowList order, so rows
                        // deleted in the grid are removed from the flow as well.
                        mDataFlow.DataContainer_FlowPara.List.Clear();

                        for (int i = 0; i < this.mVariableGrid.ShowList.Count; i++)
                        {
                            para.ParaName = this.mVariableGrid.ShowList[i].ParaName;
                            para.ParaType = this.mVariableGrid.ShowList[i].Type;
                            para.ParaValue = this.mVariableGrid.ShowList[i].ParaValue;
                            para.IsEncryption = this.mVariableGrid.ShowList[i].IsEncryption;
                            para.Desc = this.mVariableGrid.ShowList[i].Desc;
                            mDataFlow.DataContainer_FlowPara.Add(para);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 开启或者关闭只读
        /// </summary>
        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                // This setter acts on every assignment, even when the value is unchanged.
                mIsReadOnly = value;
                if (value)
                {
                    SetButtonEnabled(false);
                    SetControlEnabled(false);
                }
                else
                {
                    SetButtonEnabled(true);
                    SetControlEnabled(false);
                }

                // Selecting row 0 raises SelectionChanged, which refreshes the panel and applies
                // the button state for the new mode.
                if (mVariableGrid.ShowList.Count > 0)
                {
                    this.mVariableGrid.SelectedIndex = 0;
                }

            }
        }

        public void UpdateDataGrid()
        {
            // Points the grid at the flow's current container, so it shows whatever the flow holds
            // now.
            this.mVariableGrid.DataContainer_Para = this.mDataFlow.DataContainer_FlowPara;
        }

        /// <summary>
        /// 设置按钮(增删改查保存取消)-是否可用
        /// </summary>
        /// <param name="temp"></param>
        private void SetButtonEnabled(bool temp)
        {
            btnAdd.IsEnabled = temp;
            btnEdit.IsEnabled = temp;
            btnDelete.IsEnabled = temp;
            // Save and Cancel are always disabled here. Only the Add and Edit branches of btnClick
            // enable them.
            btnSave.IsEnabled = false;
            btnCancel.IsEnabled = false;
        }

        /// <summary>
        /// 清除文本控件信息
        /// </summary>
        private void ClearControl()
        {
            // If the selected row is encrypted and a modify is under way, only the checkbox is
            // locked. Any other selected variable leaves the panel alone. With no variable
            // selected, the fields are emptied.
            if (this.mVariableGrid.VarialbeTableGrid.SelectedItem is CData_Para)
            {
                //当编辑加密变量的时候，先判断是否处于编辑状态
                if ((this.mVariableGrid.VarialbeTableGrid.SelectedItem as CData_Para).IsEncryption && editState == 1)
                {
                    //判断加密项是否可写
                    this.chkIsEncry.IsEnabled = false;
                    return;
                }
            }
            else
            {
                //否则，清除编辑面板信息
                textBoxParaName.Text = string.Empty;
                textBoxDesc.Text = string.Empty;
                textBoxParaValue.Text = string.Empty;
                pwdParaValue.Password = string.Empty;
                comboBoxType.SelectedIndex = 0;
                chkIsEncry.IsChecked = false;
            }
        }

        /// <summary>
        /// 设置已有编辑控件-是否可用
        /// </summary>
        /// <param name="temp"></param>
        private void SetControlEnabled(bool temp)
        {
            // Text fields switch IsReadOnly while the other controls switch IsEnabled, so locked
            // text can still be selected and copied.
            textBoxParaName.IsReadOnly = (!temp);
            textBoxDesc.IsReadOnly = (!temp);
            textBoxParaValue.IsReadOnly = (!temp);
            pwdParaValue.IsEnabled = temp;
            comboBoxType.IsEnabled = temp;
            chkIsEncry.IsEnabled = temp;

            //当编辑加密变量的时候，先判断是否处于编辑状态
            if (mSelectedParaItem != null)
            {
                // Overrides the checkbox setting above for an encrypted variable in modify state,
                // so it cannot be made plain again.
                if (mSelectedParaItem.IsEncryption && editState == 1)
                {
                    //判断加密项是否可写
                    this.chkIsEncry.IsEnabled = false;
                    return;
                }
            }
        }


        public UserControlFlowPrivateVariable(CData_Flow flow)
        {
            InitializeComponent();

            mDataFlow = flow;

            this.mVariableGrid.DataContainer_Para = flow.DataContainer_FlowPara;
            this.mVariableGrid.VarialbeTableGrid.SelectionChanged += new SelectionChangedEventHandler(VarialbeTableGrid_SelectionChanged);

            this.mVariableGrid.VarialbeTableGrid.LoadingRow += new EventHandler<DataGridRowEventArgs>(VarialbeTableGrid_LoadingRow);
            this.mVariableGrid.VarialbeTableGrid.Loaded += new RoutedEventHandler(VarialbeTableGrid_Loaded);

            // These length limits are enforced only by the controls. Add and Modify do not check
            // lengths.
            textBoxParaName.MaxLines = 1;
            textBoxParaName.MaxLength = 50;
            textBoxDesc.MaxLength = 100;
            textBoxParaValue.MaxLines = 1;
            textBoxParaValue.MaxLength = 200;
            pwdParaValue.MaxLength = 200;


            editState = 2;

            btnHelp1.HelpCode = (int)CIRHelpCode.System.TCC_PRIVATE_VARV;
            btnHelp1.HelpTitle = CIRHelpCode.System.TCC_PRIVATE_VARV.GetDescription();

        }

        void VarialbeTableGrid_Loaded(object sender, RoutedEventArgs e)
        {
            //不选择任何一行
            this.mVariableGrid.VarialbeTableGrid.SelectedIndex = -1;

            // Loaded clears any selection the grid made by itself. Unless an add is under way, the
            // panel is emptied and locked, and Add is offered when the control is not read-only.
            if (mSelectedParaItem == null && editState != 0)
            {
                ClearControl();
                SetControlEnabled(false);

                if(!IsReadOnly)
                {
                    btnAdd.IsEnabled = true;
                }
            }
        }

        void VarialbeTableGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (e.Row.DataContext is CData_Para)
            {
                CData_Para para = e.Row.DataContext as CData_Para;

                // The row is only collapsed. The item stays in the grid's data source.
                if (para.ParaName == "msystime")
                {
                    e.Row.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        private void chkIsEncry_Click(object sender, RoutedEventArgs e)
        {
            //勾选加密选项，改变显示方式
            if (chkIsEncry.IsChecked.Value == false)
            {
                textBoxParaValue.Visibility = System.Windows.Visibility.Visible;
                pwdParaValue.Visibility = System.Windows.Visibility.Collapsed;

                // Toggling copies the current value into the box being shown, so switching modes
                // does not lose it.
                textBoxParaValue.Text = pwdParaValue.Password;
            }
            else
            {
                textBoxParaValue.Visibility = System.Windows.Visibility.Collapsed;
                pwdParaValue.Visibility = System.Windows.Visibility.Visible;

                pwdParaValue.Password = textBoxParaValue.Text;
            }
        }
    }
}
