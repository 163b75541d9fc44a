/*
 * Gathers the parameters of every server-type control node into a grid sorted by parameter name,
 * and lets the user add, edit or delete a parameter's name, description, type, value and
 * encryption flag. DealType switches the page between browsing and editing, as on the project
 * page, and also locks the encryption checkbox for parameters that are already encrypted.
 * Encrypted values are shown and entered in a password box and plain values in a text box;
 * chkIsEncry_Checked moves the value between them when the flag changes. A save copies the form
 * into a StructPara that goes into the first server node's parameter container. The change is
 * pushed as the whole control configuration XML through the 8001 buffers, and a failure restores
 * the configuration from an XML snapshot taken before the change. LoadUI rebuilds the flattened
 * list from the nodes after every change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ZalteVex;
using CIRResources;
using CIRUI;
using CIRComm;
using FensaNia;

namespace Manager.OptionPage
{
    public partial class ParaSet : Page
    {
        /// <summary>
        /// Re-read from global state on every LoadUI so it follows configuration restores.
        /// </summary>
        CDataContainer_CtlNode mCtlNodeContainer;
        CData_Para mSelectedItem;
        private EDealType mDealType = EDealType.other;
        /// <summary>
        /// Flattened parameters of all server-type nodes; the same list is cleared and refilled on
        /// each load.
        /// </summary>
        List<CData_Para> mParaList;
        private int tempDGIndex = -1;

        CData_CtlNode svrNode;
        /// <summary>
        /// The first server-type node: new parameters are added to it, and duplicate names are
        /// checked only within its container.
        /// </summary>
        CData_CtlNode SelectedSvr
        {
            get { return svrNode; }
        }
                
        /// <summary>
        /// The setter reapplies fields, buttons and grid state for the new mode on every
        /// assignment.
        /// </summary>
        private EDealType DealType
        {
            get { return mDealType; }
            set
            {
                mDealType = value;
                switch (mDealType)
                {
                    case EDealType.add:
                        ClearControl();
                        ReadonlyControl(false);
                        EnableOperate(true);

                        tempDGIndex = dataGrid.SelectedIndex;
                        dataGrid.IsEnabled = false;
                        dataGrid.SelectedIndex = -1;
                        break;

                    case EDealType.edit:
                        ReadonlyControl(false);
                        EnableOperate(true);

                        tempDGIndex = dataGrid.SelectedIndex;
                        dataGrid.IsEnabled = false;
                        // When no row was selected, edit mode falls back to row 0; Button_Click
                        // blocks Edit when nothing is selected, so mSelectedItem is set here.
                        if (tempDGIndex == -1)
                        {
                            tempDGIndex = 0;
                        }
                        dataGrid.SelectedIndex = tempDGIndex;
                        // ReadonlyControl(false) has just enabled the checkbox, so it is disabled
                        // again for encrypted parameters, which cannot be turned back to plain.
                        if (mSelectedItem.IsEncryption)
                        {
                            chkIsEncry.IsEnabled = false;
                        }
                        break;

                    case EDealType.other:
                        ReadonlyControl(true);
                        EnableOperate(false);
                        if (mSelectedItem == null)
                        {
                            btnEdit.IsEnabled = false;
                            btnDel.IsEnabled = false;
                        }
                        dataGrid.IsEnabled = true;
                        // Passing through -1 forces SelectionChanged even for the same row, so the
                        // stored values replace anything typed.
                        dataGrid.SelectedIndex = -1;
                        if (tempDGIndex == -1)
                        {
                            tempDGIndex = 0;
                        }
                        dataGrid.SelectedIndex = tempDGIndex;
                        break;

                    case EDealType.delete:
                        break;

                    default:
                        break;
                }
            }
        }

        #region 功能函数
        /// <summary>
        /// Resets the type box to its first entry and clears the encryption flag; it does not
        /// change which value box is visible.
        /// </summary>
        void ClearControl()
        {
            txtParaName.Text = string.Empty;
            txtDesc.Text = string.Empty;
            txtParaValue.Text = string.Empty;
            pwdParaValue.Password = string.Empty;
            
            cboParaType.SelectedIndex = 0;
            chkIsEncry.IsChecked = false;
        }

        /// <summary>
        /// True means read-only; the text boxes use IsReadOnly while the password box, type box and
        /// checkbox are disabled instead.
        /// </summary>
        void ReadonlyControl(bool isenable)
        {
            txtParaName.IsReadOnly = isenable;
            txtDesc.IsReadOnly = isenable;
            txtParaValue.IsReadOnly = isenable;
            pwdParaValue.IsEnabled = !isenable;
            cboParaType.IsEnabled = !isenable;
            chkIsEncry.IsEnabled = !isenable;
        }

        void EnableOperate(bool isenable)
        {
            btnNew.IsEnabled = !isenable;
            btnDel.IsEnabled = !isenable;
            btnEdit.IsEnabled = !isenable;
            btnSave.IsEnabled = isenable;
            btnCancel.IsEnabled = isenable;
        }

        //读取加载数据
        void LoadData()
        {
            // The form is cleared first, so with no selection it is left blank.
            ClearControl();

            if (mSelectedItem == null)
            {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
                return;
            }

            txtParaName.Text = mSelectedItem.ParaName;
            txtDesc.Text = mSelectedItem.Desc;

            // The type box is matched by the display text of the parameter's type.
            cboParaType.SelectedCIRText = mSelectedItem.TypeDesc;
            chkIsEncry.IsChecked = mSelectedItem.IsEncryption;

            // The value goes only into the box that is made visible, so the hidden box keeps the
            // value ClearControl left in it, an empty string.
            if (mSelectedItem.IsEncryption)
            {
                pwdParaValue.Visibility = Visibility.Visible;
                txtParaValue.Visibility = Visibility.Hidden;
                pwdParaValue.Password = mSelectedItem.ParaValue;
            }
            else
            {
                pwdParaValue.Visibility = Visibility.Hidden;
                txtParaValue.Visibility = Visibility.Visible;
                txtParaValue.Text = mSelectedItem.ParaValue;
            }
        }

        //设置保存值
        void SetData()
        {
            // In add mode a fresh CData_Para only carries the form values; OnSave copies them into
            // a StructPara, and that copy is what gets stored.
            if (DealType == EDealType.add)
            {
                mSelectedItem = new CData_Para();
            }
            else
            {
                if (mSelectedItem == null)
                    return;
            }

            mSelectedItem.ParaName = txtParaName.Text.Trim();
            mSelectedItem.Desc = txtDesc.Text.Trim();
            // IsChecked is a nullable bool and is cast directly here.
            mSelectedItem.IsEncryption = (bool)chkIsEncry.IsChecked;
            //加密变量取密码框,非加密变量取txt框
            if (mSelectedItem.IsEncryption)
            {
                mSelectedItem.ParaValue = pwdParaValue.Password;
            }
            else
            {
                mSelectedItem.ParaValue = txtParaValue.Text;
            }

            // The type box's item string picks the type: "cont" and "date" map to their own types
            // and anything else becomes comm.
            switch (cboParaType.SelectedCIRItem.ToString())
            {
                case "cont":
                    mSelectedItem.Type = ParaType.cont;
                    break;
                case "date":
                    mSelectedItem.Type = ParaType.date;
                    break;
                default:
                    mSelectedItem.Type = ParaType.comm;
                    break;
            }
        }

        //显示数据
        void LoadUI()
        {
            mCtlNodeContainer = Global.ZalteVex.DataContainer_CtlNode;

            svrNode = mCtlNodeContainer.List.FirstOrDefault(s => s.CtlNodeType == ECtlNodeType.cntServer);

            if (mParaList == null)
                mParaList = new List<CData_Para>();
            mParaList.Clear();
            // Parameters from every server-type node are listed, not only those of svrNode.
            mCtlNodeContainer.List.FindAll(c => c.CtlNodeType == ECtlNodeType.cntServer).ForEach(c =>
            {
                c.DataContainer_CtlNodePara.List.ForEach(p =>
                {
                    mParaList.Add(p);
                });
            });

            ObservableCollection<CData_Para> paraList = new ObservableCollection<CData_Para>(mParaList);
            // The second OrderBy sets the main key and, being stable, keeps AppName order within
            // each name; e.g. (p1,b), (p1,a), (p0,c) become (p0,c), (p1,a), (p1,b).
            dataGrid.DataContext = paraList.OrderBy(c => c.AppName).OrderBy(c => c.ParaName);
            LoadData();
        }
        //向后台更新
        bool UpdateServer()
        {
            // The shared send buffer is cleared, then the full configuration is serialized into
            // it; success depends only on the receive buffer's result code.
            CommInfo.mSendInfo8001.clear();
            CommInfo.mSendInfo8001.emname = "";
            CommInfo.mSendInfo8001.ctlconfxml = Global.ZalteVex.ParCTLConfig.ConvertToXml();

            Commands.CMAUpdateCommand.Run();
            if (CommInfo.mRecvInfo8001.XYM == ERetCode.success)
            {
                return true;
            }
            else
            {
                CIRMessageBox.ShowAlert(CommInfo.mRecvInfo8001.retmsg);
                return false;
            }
        }

        //备份当前配置
        string BackForCData_CtlNode()
        {
            // Whole-configuration snapshot that OnSave and OnDelete restore with ConvertFromXML
            // when a push fails.
            return Global.ZalteVex.ParCTLConfig.ConvertToXml();
        }

        #endregion

        #region 保存/取消/删除
        /// <summary>
        /// Checks server, name and value, then duplicates and the encryption confirmation, before
        /// copying the form and pushing; it returns true only when the server accepted the change.
        /// </summary>
        bool OnSave()
        {
            // Taken before any change so a failed or abandoned save can restore the prior
            // configuration.
            string orgxml = BackForCData_CtlNode();

            // Null when the configuration has no server-type node, and nothing can be stored then.
            if (SelectedSvr == null)
            {
                CIRMessageBox.ShowAlert("请选择服务器");
                return false;
            }

            if (!txtParaName.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtParaName.ErrorMessage);
                return false;
            }

            if (!txtParaValue.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtParaValue.ErrorMessage);
                return false;
            }

            // The name is looked up trimmed, as SetData stores it. A match on the item being edited
            // is allowed, so saving without renaming does not count as a duplicate.
            CData_Para para = (CData_Para)SelectedSvr.DataContainer_CtlNodePara.GetByName(txtParaName.Text.Trim());
            if (para != null && para != mSelectedItem)
            {
                CIRMessageBox.ShowAlert("该变量名已重复.请重新输入");
                // Marks the name box invalid as well, so it reflects the duplicate.
                txtParaName.IsValidInput = false;
                return false;
            }

            // The warning appears only for a checked box that is still enabled, i.e. a new
            // parameter or a plain one being encrypted; only an explicit No cancels.
            if (chkIsEncry.IsEnabled)
            {
                if ((bool)chkIsEncry.IsChecked)
                {
                    if (
                        CIRMessageBox.ShowConfirm("若是保存为加密状态,则这个变量以后就不能更改为未加密状态!")
                        == System.Windows.MessageBoxResult.No)
                    {
                        return false;
                    }
                }
            }

            // In edit mode SetData writes straight into the existing parameter, so when the value
            // is empty the snapshot is restored and the grid reloaded to undo those writes.
            SetData();
            if (string.IsNullOrEmpty(mSelectedItem.ParaValue))
            {
                CIRMessageBox.ShowAlert("变量值为空.请重新输入");
                if (mSelectedItem.IsEncryption)
                {
                    pwdParaValue.Focus();
                }
                else
                {
                    txtParaValue.Focus();
                }
                if (DealType == EDealType.edit)
                {
                    Global.ZalteVex.ParCTLConfig.ConvertFromXML(orgxml);
                    LoadUI();
                }
                return false;
            }

            if (mSelectedItem == null)
                return false;

            StructPara newMemPara;

            // The fields are copied into a new StructPara, and that copy, rather than
            // mSelectedItem, is what gets added to a container.
            newMemPara = new StructPara();
            newMemPara.IsEncryption = mSelectedItem.IsEncryption;
            newMemPara.ParaName = mSelectedItem.ParaName;
            newMemPara.Desc = mSelectedItem.Desc;
            newMemPara.ParaType = mSelectedItem.Type;
            newMemPara.ParaValue = mSelectedItem.ParaValue;

            // A new parameter is added to the server node. An edited one already holds the new
            // values, and it is only moved when its owning node (two Parent steps up) is a
            // different server node: it is deleted there by name and its copy is added here.
            if (DealType == EDealType.add)
            {
                SelectedSvr.DataContainer_CtlNodePara.Add(newMemPara);
            }
            else if (DealType == EDealType.edit)
            {
                if (mSelectedItem.Parent.Parent != SelectedSvr)
                {
                    CData_CtlNode s = mSelectedItem.Parent.Parent as CData_CtlNode;
                    if (s != null)
                    {
                        s.DataContainer_CtlNodePara.Delete(newMemPara.ParaName);
                        SelectedSvr.DataContainer_CtlNodePara.Add(newMemPara);
                    }
                }
            }

            if (UpdateServer())
            {
                LoadUI();
                return true;
            }
            else
            {
                // On failure the parameter is deleted by name from the server node, and then the
                // whole snapshot is restored.
                SelectedSvr.DataContainer_CtlNodePara.Delete(newMemPara.ParaName);

                //恢复
                Global.ZalteVex.ParCTLConfig.ConvertFromXML(orgxml);
                LoadUI();
                return false;
            }
        }

        bool OnDelete()
        {
            // The snapshot is taken before the selection check; the owning node is reached through
            // two Parent steps and the parameter is deleted from it by name.
            string orgxml = BackForCData_CtlNode();

            if (mSelectedItem == null)
            {
                CIRMessageBox.ShowInfo("请选择需要删除的内容");
                return false;
            }

            if (CIRMessageBox.ShowConfirm("确认删除吗?") == MessageBoxResult.Yes)
            {
                var node = mSelectedItem.Parent.Parent as CData_CtlNode;
                node.DataContainer_CtlNodePara.Delete(mSelectedItem.ParaName);

                if (UpdateServer())
                {
                    LoadUI();
                    return true;
                }
                else
                {
                    //恢复
                    Global.ZalteVex.ParCTLConfig.ConvertFromXML(orgxml);
                    LoadUI();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #endregion

        public ParaSet()
        {
            InitializeComponent();
            this.btnNew.MECommonICON = ECommonICON.BMNewItem;
            this.btnDel.MECommonICON = ECommonICON.BMDelelteItem;
            this.btnEdit.MECommonICON = ECommonICON.BMEditItem;
            this.btnSave.MECommonICON = ECommonICON.BMSaveItem;
            this.btnCancel.MECommonICON = ECommonICON.BMCancelItem;
            mCtlNodeContainer = Global.ZalteVex.DataContainer_CtlNode;
            
            LoadUI();
            // Row 0 is picked, then browse mode goes through -1 and back to 0 so that row's values
            // load into the form.
            dataGrid.SelectedIndex = 0;
            DealType = EDealType.other;
        }

        #region 事件
        /// <summary>
        /// Dispatches on the button Tag string and ignores unknown tags. Edit does nothing without
        /// a selection, and delete always ends in browse mode. A failed save stays in add mode so
        /// the entry can be corrected but leaves edit mode. Cancel also rebuilds the grid from the
        /// current configuration.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button mButton = (sender as CIRButton);
            string strtag = mButton.Tag.ToString();

            switch (strtag)
            {
                case "add":
                    DealType = EDealType.add;
                    break;
                case "del":
                    OnDelete();
                    DealType = EDealType.other;
                    break;
                case "edit":
                    if (mSelectedItem == null)
                    {
                        return;
                    }
                    DealType = EDealType.edit;
                    break;
                case "save":
                    if (OnSave())
                    {
                        DealType = EDealType.other;
                    }
                    else
                    {
                        if (DealType == EDealType.edit)
                            DealType = EDealType.other;
                    }
                    break;
                case "cancel":
                    DealType = EDealType.other;
                    LoadUI();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Also raised by the DealType setter's index changes; Edit and Delete are enabled only in
        /// browse mode with a row selected.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mSelectedItem = dataGrid.SelectedItem as CData_Para;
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
            LoadData();
        }

        /// <summary>
        /// Branches on IsChecked, so the value moves from the box being hidden to the one being
        /// shown in either direction; e.g. "abc" typed as plain text is copied into the password
        /// box when encryption is checked.
        /// </summary>
        private void chkIsEncry_Checked(object sender, RoutedEventArgs e)
        {
            if ((bool)chkIsEncry.IsChecked)
            {
                txtParaValue.Visibility = Visibility.Hidden;
                pwdParaValue.Visibility = Visibility.Visible;
                pwdParaValue.Password = txtParaValue.Text;
            }
            else
            {
                txtParaValue.Visibility = Visibility.Visible;
                pwdParaValue.Visibility = Visibility.Hidden;
                txtParaValue.Text = pwdParaValue.Password;
            }
        }
        #endregion
    }
}
