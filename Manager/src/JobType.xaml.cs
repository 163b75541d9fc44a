using CIRComm;
using ZalteVex;
using FensaNia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CIRUI;
using static Manager.Commands;

namespace Manager
{
    /// <summary>
    /// 作业类型维护
    /// </summary>
    public partial class JobType : Page
    {
        #region“ 全局变量 "
        private CDataContainer_JobType mJobTypeContainer;
        private CData_JobType mSelectedItem;

        private EDealType mDealType = EDealType.other;
        /// <summary>
        /// Setting the mode also reconfigures the form. mDealType is assigned before the switch, so
        /// SelectionChanged events raised by the selection changes below already see the new mode.
        /// </summary>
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
                    case EDealType.add:
                        ClearControl();
                        ReadonlyControl(false);
                        EnableOperate(true);
                        // The current row is remembered so cancel or save can return to it.
                        // Clearing the selection then raises SelectionChanged with no item, which
                        // sets mSelectedItem to null and leaves the cleared fields as they are.
                        tempDGIndex = dataGrid.SelectedIndex;
                        dataGrid.IsEnabled = false;
                         dataGrid.SelectedIndex =-1;
                        break;
                    case EDealType.edit:
                        ReadonlyControl(false);
                        EnableOperate(true);
                        tempDGIndex = dataGrid.SelectedIndex;
                        // The grid is disabled so the selection cannot move while a type is being
                        // edited.
                        dataGrid.IsEnabled = false;
                            dataGrid.SelectedIndex = tempDGIndex;
                        break;
                    case EDealType.other:
                        ReadonlyControl(true);
                        EnableOperate(false);
                        // Edit and delete are switched off here. Reselecting a row below raises
                        // SelectionChanged, which switches them back on when a row is found.
                        if (mSelectedItem == null)
                        {
                            btnEdit.IsEnabled = false;
                            btnDel.IsEnabled = false;
                        }
                        dataGrid.IsEnabled = true;
                        // Resetting to -1 first makes reassigning the same index still raise
                        // SelectionChanged, which reloads the fields from the item. With no
                        // remembered row, the first row is used.
                        dataGrid.SelectedIndex = -1;
                        if (tempDGIndex == -1)
                            tempDGIndex = 0;
                        dataGrid.SelectedIndex =tempDGIndex;
                        break;
                    case EDealType.delete:
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the defaults for a new type: success value "0", virtual resource "10", and the
        /// first icon and first driver mode.
        /// </summary>
        private void ClearControl()
        {
            txtDefaultExpPara.Text =  string.Empty;
            txtDefaultPara.Text =  string.Empty;
            txtErrorV.Text = "";
            txtFailedV.Text = "";
            txtWarnningV.Text ="";
            txtPlugName.Text = string.Empty;
            txtStopPlugin.Text = string.Empty;
            txtSuccessV.Text ="0";
            txtDefaultvirres.Text ="10";
            txtTypeName.Text = string.Empty;
            txtDescription.Text = string.Empty;
            cboRelaPicture.SelectedIndex = 0;
            cboTreePicture.SelectedIndex = 0;
            cbRunDriverMode.SelectedIndex = 0;
            cbStopDriverMode.SelectedIndex = 0;
            EnbAttrList[0].IsEnabled = true;
            EnbAttrList[1].IsEnabled = true;
            EnbAttrList[2].IsEnabled = true;
            EnbAttrList[3].IsEnabled = true;
            EnbAttrList[4].IsEnabled = true;
            EnbAttrList[5].IsEnabled = true;
        }

        private void ReadonlyControl(bool isenable)
        {
            txtDefaultExpPara.IsReadOnly = isenable;
            txtDefaultPara.IsReadOnly = isenable;
            txtErrorV.IsReadOnly = isenable;
            txtFailedV.IsReadOnly = isenable;
            txtWarnningV.IsReadOnly = isenable;
            txtPlugName.IsReadOnly = isenable;
            txtStopPlugin.IsReadOnly = isenable;
            txtSuccessV.IsReadOnly = isenable;
            txtDefaultvirres.IsReadOnly = isenable;
            txtTypeName.IsReadOnly = isenable;
            txtDescription.IsReadOnly = isenable;
            cboRelaPicture.IsEnabled = !isenable;
            cboTreePicture.IsEnabled = !isenable;
            cbRunDriverMode.IsEnabled = !isenable;
            cbStopDriverMode.IsEnabled = !isenable;
            dataGrid2.IsEnabled = !isenable;
        }

        private void EnableOperate(bool isenable)
        {
            btnNew.IsEnabled = !isenable;
            btnDel.IsEnabled = !isenable;
            btnEdit.IsEnabled = !isenable;
            btnSave.IsEnabled = isenable;
            btnCancel.IsEnabled = isenable;
        }
        #endregion

        int tempDGIndex = -1;
        /// <summary>
        /// Fills the form from mSelectedItem. With no selection only edit and delete are disabled,
        /// and the fields keep whatever they showed.
        /// </summary>
        private void LoadData()
        {
            if (mSelectedItem == null)
            {
                btnDel.IsEnabled = false;
                btnEdit.IsEnabled = false;
                return;
            }

            txtDefaultExpPara.Text = mSelectedItem.DefaultExpPara;
            txtDefaultPara.Text = mSelectedItem.DefaultPara;
            txtErrorV.Text = mSelectedItem.ErrorV;
            txtFailedV.Text = mSelectedItem.FailedV;
            txtWarnningV.Text = mSelectedItem.WarnningV;
            txtPlugName.Text = mSelectedItem.PlugName;
            txtStopPlugin.Text = mSelectedItem.StopPlugin;
            txtSuccessV.Text = mSelectedItem.SuccessV;
            txtDefaultvirres.Text = mSelectedItem.Defaultvirres.ToString();
            txtTypeName.Text = mSelectedItem.TypeName;
            txtDescription.Text = mSelectedItem.Description;
            cbRunDriverMode.SelectedCIRText = mSelectedItem.RunDriverMode.ToString();
            cbStopDriverMode.SelectedCIRText = mSelectedItem.StopDriverMode.ToString();

            // Icons are matched by Tag, which LoadPicture sets to the picture name. If no item
            // matches, the previous selection stays.
            foreach (ComboBoxItem item1 in cboRelaPicture.Items)
            {
                if (item1.Tag.ToString() == mSelectedItem.RelaPicName)
                {
                    item1.IsSelected = true;
                    break;
                }
            }

            foreach (ComboBoxItem item in cboTreePicture.Items)
            {
                if (item.Tag.ToString() == mSelectedItem.TreePicName)
                {
                    item.IsSelected = true;
                    break;
                }
            }

            // The indices follow the row order in LoadEnbAttr, so that must have run first. Row 4
            // is read from prevshell alone and row 5 from successv alone, while SetData writes the
            // whole group from each row.
            EnbAttrList[0].IsEnabled =  mJobTypeContainer.CheckAttrEnable( ETCCType.Flow, mSelectedItem.TypeName, EJobAttribute.progname.ToString());
            EnbAttrList[1].IsEnabled = mJobTypeContainer.CheckAttrEnable(ETCCType.Flow, mSelectedItem.TypeName, EJobAttribute.para.ToString());
            EnbAttrList[2].IsEnabled =mJobTypeContainer.CheckAttrEnable(ETCCType.Flow, mSelectedItem.TypeName, EJobAttribute.exppara.ToString());
            EnbAttrList[3].IsEnabled =mJobTypeContainer.CheckAttrEnable(ETCCType.Flow, mSelectedItem.TypeName, EJobAttribute.hostuser.ToString());
            EnbAttrList[4].IsEnabled = mJobTypeContainer.CheckAttrEnable(ETCCType.Flow, mSelectedItem.TypeName, EJobAttribute.prevshell.ToString());
            EnbAttrList[5].IsEnabled = mJobTypeContainer.CheckAttrEnable(ETCCType.Flow, mSelectedItem.TypeName, EJobAttribute.successv.ToString());
        }

        /// <summary>
        /// Copies the form into mSelectedItem, building a fresh item in add mode. Callers must
        /// validate first: int.Parse throws on non-numeric text, and an empty icon selection fails
        /// on the Tag dereference.
        /// </summary>
        private void SetData()
        {
            if (DealType == EDealType.add)
                mSelectedItem = new CData_JobType();
            if (mSelectedItem == null)
                return;

            mSelectedItem.DefaultExpPara = txtDefaultExpPara.Text;
            mSelectedItem.DefaultPara = txtDefaultPara.Text;
            mSelectedItem.ErrorV = txtErrorV.Text;
            mSelectedItem.FailedV = txtFailedV.Text;
            mSelectedItem.WarnningV = txtWarnningV.Text;
            mSelectedItem.PlugName = txtPlugName.Text;
            mSelectedItem.StopPlugin = txtStopPlugin.Text;
            mSelectedItem.SuccessV = txtSuccessV.Text;
            mSelectedItem.Defaultvirres = int.Parse(txtDefaultvirres.Text);
            mSelectedItem.TypeName = txtTypeName.Text;
            mSelectedItem.Description = txtDescription.Text;
            // SelectedCIRItem holds the enum value stored by LoadDriverMode, so it is cast
            // straight back.
            mSelectedItem.RunDriverMode = (JobTypeDriverMode)cbRunDriverMode.SelectedCIRItem;
            mSelectedItem.StopDriverMode = (JobTypeDriverMode)cbStopDriverMode.SelectedCIRItem;
            mSelectedItem.RelaPicName = (cboRelaPicture.SelectedItem as ComboBoxItem).Tag.ToString();
            mSelectedItem.TreePicName = (cboTreePicture.SelectedItem as ComboBoxItem).Tag.ToString();

            // Attribute flags are keyed by type name, so TypeName must be assigned above first. A
            // renamed type stores its flags under the new name.
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.progname.ToString(), EnbAttrList[0].IsEnabled);
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.para.ToString(), EnbAttrList[1].IsEnabled);
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.exppara.ToString(), EnbAttrList[2].IsEnabled);
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.hostuser.ToString(), EnbAttrList[3].IsEnabled);
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.prevshell.ToString(), EnbAttrList[4].IsEnabled);
            // One checkbox drives both prevshell and nextshell.
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.nextshell.ToString(), EnbAttrList[4].IsEnabled);
            // Row 5 drives all four return-value attributes.
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.successv.ToString(), EnbAttrList[5].IsEnabled);
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.warnningv.ToString(), EnbAttrList[5].IsEnabled);
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.failedv.ToString(), EnbAttrList[5].IsEnabled);
            this.mJobTypeContainer.ResetAttrEnable(mSelectedItem.TypeName, EJobAttribute.errorv.ToString(), EnbAttrList[5].IsEnabled);
        }

        private CJobPictureManger mCJobPictureManger = new CJobPictureManger();

        /// <summary>
        /// Rebuilds the icon lists, driver modes, attribute rows and type grid from the container,
        /// then refills the form from mSelectedItem. Clearing the attribute rows resets all six
        /// flags to true until LoadData reads them back.
        /// </summary>
        private void LoadUI()
        {
            LoadPicture(JobPicType.RelationPic);
            LoadPicture(JobPicType.TreePicture);
            LoadDriverMode();
            LoadEnbAttr();
            // System types are left out: they cannot be edited here, and OnSave rejects their
            // names. The rest are shown sorted by name.
            var targets = new ObservableCollection<CData_JobType>(mJobTypeContainer.List.FindAll(c => c.IsSysType == false));
            dataGrid.DataContext = targets.OrderBy(c => c.TypeName);

            LoadData();
        }

       

        /// <summary>
        /// Each item's Tag carries the picture name, which LoadData and SetData use instead of
        /// Content. Relation icons are 32 px and tree icons 16 px.
        /// </summary>
        private void LoadPicture(JobPicType picType)
        {
            switch (picType)
            {
                case JobPicType.RelationPic:
                    cboRelaPicture.Items.Clear();
                    break;
                case JobPicType.TreePicture:
                    cboTreePicture.Items.Clear();
                    break;
            }

            var source = mCJobPictureManger.GetImageList(picType);

            foreach (var item in source)
            {
                ComboBoxItem comboBoxItem = new ComboBoxItem();
                comboBoxItem.Height = 40;

                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                Image image = new Image();
                if (picType == JobPicType.RelationPic)
                {
                    image.Width = 32;
                    image.Height = 32;
                }
                else
                {
                    image.Width = 16;
                    image.Height = 16;
                }

                image.Source =item.BitImage;
                image.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                System.Windows.Controls.Grid.SetRow(image, 0);
                System.Windows.Controls.Grid.SetColumn(image, 0);
                grid.Children.Add(image);

                Label label = new Label();
                label.Height = 32;
                label.Content =item.Name;
                label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                System.Windows.Controls.Grid.SetRow(label, 0);
                System.Windows.Controls.Grid.SetColumn(label, 1);
                grid.Children.Add(label);

                comboBoxItem.Tag = item.Name;
                comboBoxItem.Content = grid;
                switch (picType)
                {
                    case JobPicType.RelationPic:
                        cboRelaPicture.Items.Add(comboBoxItem);
                        break;
                    case JobPicType.TreePicture:
                        cboTreePicture.Items.Add(comboBoxItem);
                        break;
                }              
            }
        }

      

        private ObservableCollection<JobType_EnbAttr> EnbAttrList=new ObservableCollection<JobType_EnbAttr>();

        private void LoadEnbAttr()
        {
            EnbAttrList.Clear();
            EnbAttrList.Add(new JobType_EnbAttr("程序名称（progname)",true ));
            EnbAttrList.Add(new JobType_EnbAttr("程序入口参数（para)", true));
            EnbAttrList.Add(new JobType_EnbAttr("程序运行环境参数(exppara)", true));
            EnbAttrList.Add(new JobType_EnbAttr("无代理控制(hostuser）", true));
            EnbAttrList.Add(new JobType_EnbAttr("前后置shell脚本（prevshell/nextshell)", true));
            EnbAttrList.Add(new JobType_EnbAttr("返回信息控制属性组(successv/errorv/warnningv/failedv)", true));
            dataGrid2.ItemsSource = EnbAttrList;
        }

        /// <summary>
        /// The key is the enum name and the value is the enum itself. LoadData selects by matching
        /// ToString() against the key, and SetData casts the value back. Both combos share the same
        /// dictionary.
        /// </summary>
        private void LoadDriverMode()
        {
            Dictionary<string, object> drivers = new Dictionary<string, object>();
            drivers.Add(JobTypeDriverMode.command.ToString(), JobTypeDriverMode.command);
            drivers.Add(JobTypeDriverMode.shell.ToString(), JobTypeDriverMode.shell);
            drivers.Add(JobTypeDriverMode.python.ToString(), JobTypeDriverMode.python);
            drivers.Add(JobTypeDriverMode.C.ToString(), JobTypeDriverMode.C);
            cbRunDriverMode.DataBind(drivers);
            cbRunDriverMode.SelectedIndex = 0;
            cbStopDriverMode.DataBind(drivers);
            cbStopDriverMode.SelectedIndex = 0;
        }    

        /// <summary>
        /// 更新后台
        /// </summary>
        /// <returns></returns>
        private bool UpdateServer()
        {
            // The whole control configuration is serialized to XML and sent in one request. Only
            // XYM equal to ERetCode.success counts as success; anything else shows retmsg and returns
            // false.
            CommInfo.mSendInfo8001.clear();
            CommInfo.mSendInfo8001.emname = "";
            //控制节点
            CommInfo.mSendInfo8001.ctlconfxml = Global.ZalteVex.ParCTLConfig.ConvertToXml();
            CMAUpdateCommand.Run();
            if (CommInfo.mRecvInfo8001.XYM == ERetCode.success)
            {
                return true;
            }
            else
            {
                CIRMessageBox.ShowError(string.Format("更新后台失败,原因:{0}", CommInfo.mRecvInfo8001.retmsg));
                return false;
            }
        }        

        private bool OnSave()
        {
            // The snapshot is taken before validation or any change, so a failed server update
            // restores the exact prior configuration.
            string backForCData_CtlNode = BackForCData_CtlNode();

            if (txtTypeName.IsValidInput == false)
            {
                CIRMessageBox.ShowAlert(this.txtTypeName.ErrorMessage);
                return false;
            }

            if (txtDefaultvirres.IsValidInput == false)
            {
                CIRMessageBox.ShowAlert(this.txtDefaultvirres.ErrorMessage);
                return false;
            }

            // The name is compared trimmed.
            if (Global.ZalteVex.DataContainer_JobType.SysJobTypeList.Exists(c => c.TypeName == txtTypeName.Text.Trim()))
            {
                CIRMessageBox.ShowAlert("该作业类型为系统内置作业类型.请重新输入");
                txtTypeName.IsValidInput = false;
                return false;
            }

            CData_JobType byName = this.mJobTypeContainer.GetByName(txtTypeName.Text.Trim());
            // An edited type may keep its own name. In add mode mSelectedItem is null, so any
            // existing type with this name counts as a clash.
            if (byName != null && byName != this.mSelectedItem)
            {
                CIRMessageBox.ShowAlert("该作业类型已重复.请重新输入");
                txtTypeName.IsValidInput = false;
                return false;
            }

            // Checked here because SetData dereferences both selected items.
            if (this.cboRelaPicture.SelectedItem == null)
            {
                CIRMessageBox.ShowAlert("请选择图节点图标");
                return false;
            }

            if (this.cboTreePicture.SelectedItem == null)
            {
                CIRMessageBox.ShowAlert("请选择树节点图标");
                return false;
            }

            SetData();
            if (mSelectedItem == null)
                return false;

            // Only new items are added. An edit has already changed the shared object in place.
            if (DealType == EDealType.add)
                mJobTypeContainer.Add(mSelectedItem);            

            if (UpdateServer())
            {
                this.LoadUI();
                return true;
            }
            // On server failure the item is removed, the configuration is restored from the
            // snapshot and the page reloads.
            mJobTypeContainer.Remove(mSelectedItem);
             Global.ZalteVex.ParCTLConfig.ConvertFromXML(backForCData_CtlNode);
            this.LoadUI();
            return false;
        }

        private bool OnDelete()
        {
            // The snapshot is taken before removal so a failed update can restore the deleted
            // type.
            string backForCData_CtlNode = BackForCData_CtlNode();

            if (mSelectedItem == null)
            {
                CIRMessageBox.ShowInfo("请选择需要删除的内容");
                return false;
            }

            if(CIRMessageBox.ShowConfirm("确认删除吗?")== MessageBoxResult.Yes)
            {
                mJobTypeContainer.Remove(mSelectedItem);
                if (UpdateServer())
                {
                    LoadUI();
                    return true;
                }
                else
                {
                    Global.ZalteVex.ParCTLConfig.ConvertFromXML(backForCData_CtlNode);
                    LoadUI();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private string BackForCData_CtlNode()
        {
            return Global.ZalteVex.ParCTLConfig.ConvertToXml();
        }

        /// <summary>
        /// Tags match the Tag attributes of the buttons in the XAML; any other tag is ignored.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string targetTag = (sender as CIRButton).Tag.ToString();
            switch(targetTag)
            {
                case "add":
                    DealType = EDealType.add;
                    break;

                // Returns to browsing whether the delete succeeded, failed or was declined.
                case "del":
                    OnDelete();
                    DealType = EDealType.other;
                    break;

                case "edit":
                    DealType = EDealType.edit;
                    break;

                case "save":
                    // A failed save in add mode stays in add mode so the input can be corrected. A
                    // failed edit drops back to browsing.
                    if (OnSave())
                    {
                        DealType = EDealType.other;
                    }
                    if (DealType == EDealType.edit)
                    {
                        DealType = EDealType.other;
                    }
                    break;

                case "cancel":
                    DealType = EDealType.other;
                    break;
            }
        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Edit and delete are enabled only while browsing. Selection changes made by the mode
            // setter during add or edit keep them off.
            this.mSelectedItem = dataGrid.SelectedItem as CData_JobType;
            if (mSelectedItem != null && DealType == EDealType.other)
            {
                btnEdit.IsEnabled = true;
                btnDel.IsEnabled = true;
            }
            else
            {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
            }
            this.LoadData();
        }

        #region popup
        public JobType()
        {
            InitializeComponent();
            btnNew.MECommonICON = CIRResources.ECommonICON.BMNewItem;
            btnDel.MECommonICON = CIRResources.ECommonICON.BMDelelteItem;
            btnEdit.MECommonICON = CIRResources.ECommonICON.BMEditItem;
            btnSave.MECommonICON = CIRResources.ECommonICON.BMSaveItem;
            btnCancel.MECommonICON = CIRResources.ECommonICON.BMCancelItem;

            // The container must be set before LoadUI. The page then enters browse mode with the
            // first row selected.
            mJobTypeContainer = Global.ZalteVex.DataContainer_JobType;
            LoadUI();
            DealType = EDealType.other;
            dataGrid.SelectedIndex = 0;

            btnHelp1.HelpCode = 4802;
            btnHelp1.HelpTitle = ((CIRHelpCode.System)(4802)).GetDescription();

            btnHelp2.HelpCode = 3509;
            btnHelp2.HelpTitle = ((CIRHelpCode.System)(3509)).GetDescription();
            InitPopup(); 
        }
        /// <summary>
        /// 初始化高级属性弹窗
        /// </summary>
        private void InitPopup()
        {
                popupAdvanced.PlacementTarget = btnAdvanced;
                popupAdvanced.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;
                // With StaysOpen false, the popup closes when the user clicks outside it.
                popupAdvanced.StaysOpen = false;
                popupAdvanced.IsOpen = false; 
        }

        private void UserControlLinkButton_Click(object sender, EventArgs e)
        {
            popupAdvanced.IsOpen = true;
        }

        private void CIRHeaderedFormCloseButton_Click(object sender, EventArgs e)
        {
            popupAdvanced.IsOpen = false;
        }

        /// <summary>
        /// Each cell's checkbox is found by name in the last column's template; rows where it isn't
        /// found are skipped. Each change raises the cell events, which recompute the header state.
        /// </summary>
        private void CheckHeaderCheckBox(bool isChecked)
        {
            for (int i = 0; i < dataGrid2.Items.Count; i++)
            {
                FrameworkElement cellContent = dataGrid2.Columns[this.dataGrid2.Columns.Count - 1].GetCellContent(dataGrid2.Items[i]);
                if (cellContent == null) continue;
                System.Windows.Controls.CheckBox checkBox = (this.dataGrid2.Columns[this.dataGrid2.Columns.Count - 1] as System.Windows.Controls.DataGridTemplateColumn).CellTemplate.FindName("chkEnabled", cellContent) as System.Windows.Controls.CheckBox;
                if (checkBox != null)
                {
                    checkBox.IsChecked = isChecked;
                }
            }
            this.popupAdvanced.IsOpen = false;
            this.popupAdvanced.IsOpen = true;
        }

        /// <summary>
        /// Sets the header's three states: none checked gives false, all checked gives true,
        /// otherwise null. For example, 6 rows with 2 checked gives null.
        /// </summary>
        private void CheckCellCheckBox()
        {
            int cnt = 0;
            for (int i = 0; i < dataGrid2.Items.Count; i++)
            {
                FrameworkElement cellContent = dataGrid2.Columns[this.dataGrid2.Columns.Count - 1].GetCellContent(dataGrid2.Items[i]);
                if (cellContent == null) continue;
                System.Windows.Controls.CheckBox checkBox = (this.dataGrid2.Columns[this.dataGrid2.Columns.Count - 1] as System.Windows.Controls.DataGridTemplateColumn).CellTemplate.FindName("chkEnabled", cellContent) as System.Windows.Controls.CheckBox;
                if (checkBox != null)
                {
                    if (checkBox.IsChecked == true)
                        cnt++;
                }
            }
            if (cnt == 0)
                this.selectAllDisable.IsChecked = false;
            else if (cnt == dataGrid2.Items.Count)
                this.selectAllDisable.IsChecked = true;
            else
                this.selectAllDisable.IsChecked = null;
        }

        private void selectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CheckHeaderCheckBox(false);
        }

        private void selectAll_Checked(object sender, RoutedEventArgs e)
        {
            this.CheckHeaderCheckBox(true);
        }

        private void chkCell_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }

        private void chkCell_Checked(object sender, RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }
        #endregion
    }

    // JobType_EnbAttr 的第二份（无变更通知），不编译：编译的是 src/JobType_EnbAttr.cs
#if JOBTYPE_ENBATTR_SECOND_COPY
    /// <summary>
    /// One row of the advanced attribute table. IsEnabled is bound two-way to the chkEnabled
    /// checkbox in the cell.
    /// </summary>
    public class JobType_EnbAttr
    {
        public string AttrName { get; set; }
        public bool IsEnabled { get; set; }

        public JobType_EnbAttr(string attrName, bool isEnabled)
        {
            this.AttrName = attrName;
            this.IsEnabled = isEnabled;
        }
    }
#endif
}
