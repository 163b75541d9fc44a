/*
 * Shows the application projects from the global app container in a name-sorted grid and lets the
 * user add, edit or delete a project's name and remark. The DealType property switches the page
 * between browsing and editing: it sets which fields are read-only and which buttons are enabled,
 * and it saves and restores the grid row in tempDGIndex. Save and delete change the shared
 * container in memory, then send the whole control configuration as XML through the 8001 send
 * buffer with CMAUpdateCommand. When the result code is not success, they restore the
 * configuration from an XML snapshot taken beforehand. After every server round trip, LoadUI
 * rebuilds the grid and reloads the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRResources;
using CIRUI;
using CIRComm;
using FensaNia;

namespace Manager.OptionPage
{
    public partial class ApplyProject : Page
    {
        /// <summary>
        /// Read by LoadUI to find the server node that every saved project is attached to.
        /// </summary>
        CDataContainer_CtlNode mCtlNodeContainer;
        CDataContainer_App mAppContainer;
        CData_App mSelectedItem;
        /// <summary>
        /// Starts as browse mode; the constructor assigns it through the property so the setter's
        /// UI changes actually run.
        /// </summary>
        private EDealType mDealType = EDealType.other;
        /// <summary>
        /// Grid row remembered on entering add or edit so browse mode can reselect it; browse mode
        /// turns -1 into 0.
        /// </summary>
        private int tempDGIndex = -1;
        /// <summary>
        /// First server-type control node, or null when there is none; SetData stores it on each
        /// saved project.
        /// </summary>
        CData_CtlNode svrNode;

        /// <summary>
        /// The setter applies the UI state for the new mode, and every call reruns that setup even
        /// when the mode is unchanged.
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

                        // The row is recorded before clearing the selection, because SelectedIndex
                        // = -1 raises SelectionChanged, which nulls mSelectedItem so SetData will
                        // create a new project.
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
                        // The name box is locked again after ReadonlyControl(false), because a
                        // saved project name is not meant to change.
                        txtAppName.IsReadOnly = true;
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
                        // Going through -1 before restoring the index forces SelectionChanged to
                        // fire even for the same row, so its stored values overwrite unsaved
                        // edits; e.g. cancelling an edit of row 3 goes 3, -1, 3 and reloads row 3.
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
        void ClearControl()
        {
            txtAppName.Text = string.Empty;
            txtAppBZ.Text = string.Empty;
        }

        void ReadonlyControl(bool isenable)
        {
            txtAppName.IsReadOnly = isenable;
            txtAppBZ.IsReadOnly = isenable;
        }

        /// <summary>
        /// True means editing: Save and Cancel become available and New, Delete and Edit are
        /// disabled; false is the reverse.
        /// </summary>
        void EnableOperate(bool isenable)
        {
            btnNew.IsEnabled = !isenable;
            btnDel.IsEnabled = !isenable;
            btnEdit.IsEnabled = !isenable;
            btnSave.IsEnabled = isenable;
            btnCancel.IsEnabled = isenable;
        }

        /// <summary>
        /// With no selection, Edit and Delete are disabled and the fields keep whatever they
        /// already show.
        /// </summary>
        void LoadData()
        {
            if (mSelectedItem == null)
            {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
                return;
            }
            txtAppName.Text = mSelectedItem.AppName;
            txtAppBZ.Text = mSelectedItem.AppBZ;
        }

        /// <summary>
        /// A new project gets the largest existing AppID plus one, e.g. IDs 1, 4, 2 give 5; an
        /// empty or null list gives 1. When editing with nothing selected, mSelectedItem stays null
        /// and OnSave stops.
        /// </summary>
        void SetData()
        {
            if (DealType == EDealType.add)
            {
                mSelectedItem = new CData_App();
                if (mAppContainer.List != null && mAppContainer.List.Count > 0)
                {
                    mSelectedItem.AppID = mAppContainer.List.Max(c => c.AppID) + 1;
                }
                else
                {
                    mSelectedItem.AppID = 1;
                }
            }
            else
            {
                if (mSelectedItem == null)
                    return;
            }
            // Inner spaces are removed as well, so " my app " is stored as "myapp".
            mSelectedItem.AppName = txtAppName.Text.Replace(" ", "").Trim(); //去除任意空格
            mSelectedItem.AppBZ = txtAppBZ.Text.Trim();
            mSelectedItem.CtlNode = svrNode; //服务器节点
        }

        void LoadUI()
        {
            // Looked up again on every load because a rollback may have replaced the
            // configuration.
            svrNode = mCtlNodeContainer.List.FirstOrDefault(c => c.CtlNodeType == ECtlNodeType.cntServer);

            System.Collections.ObjectModel.ObservableCollection<CData_App> ApplyList
                = new System.Collections.ObjectModel.ObservableCollection<CData_App>(mAppContainer.List);
            // The grid gets a name-ordered view of a copy of the list, so container changes appear
            // only after LoadUI runs again.
            dataGrid.DataContext = ApplyList.OrderBy(c => c.AppName);
            LoadData();
        }

        //向后台更新
        bool UpdateServer()
        {
            // The send buffer is shared, so it is cleared before the full configuration, not just
            // the changed project, is serialized into it.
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
            // Serializes the whole control configuration; OnSave and OnDelete keep this string to
            // roll back with ConvertFromXML.
            return Global.ZalteVex.ParCTLConfig.ConvertToXml();
        }
        #endregion

        #region 保存/取消/删除
        /// <summary>
        /// Runs confirmation (add only), snapshot, validation, duplicate check, form copy,
        /// insertion and server push in that order, and returns true only when the server accepted
        /// the change.
        /// </summary>
        bool OnSave()
        {
            //工程名确定后用于列表datagrid进行内存查询定位，原则上不允许修改工程名，所以先进行选择是否继续保存，而不放到最后验证后
            if ((DealType == EDealType.add)
                && (CIRMessageBox.ShowConfirm("请注意，工程名确定后将不能被修改！点击“是”继续保存.") != System.Windows.MessageBoxResult.Yes))
            {
                return false;
            }

            // Taken before any in-memory change so that a restore brings back the state from
            // before the save.
            string orgxml = BackForCData_CtlNode();

            if (!txtAppName.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtAppName.ErrorMessage);
                return false;
            }

            // Another project with this name blocks the save, but a match on the project being
            // edited is allowed.
            CData_App list = (CData_App)mAppContainer.GetByName(txtAppName.Text.Trim());
            if (list != null && list != mSelectedItem)
            {
                CIRMessageBox.ShowAlert("该应用工程已存在.");
                return false;
            }

            SetData();
            if (mSelectedItem == null)
                return false;

            if (DealType == EDealType.add)
            {
                // The new project must be in the container before UpdateServer so the serialized
                // XML includes it.
                mAppContainer.Add(mSelectedItem);
            }

            if (UpdateServer())
            {
                LoadUI();
                return true;
            }
            else
            {
                // On failure the in-memory change is undone, first by removing the item and then
                // by restoring the whole configuration from the snapshot.
                mAppContainer.List.Remove(mSelectedItem);
                //恢复
                Global.ZalteVex.ParCTLConfig.ConvertFromXML(orgxml);
                LoadUI();
                return false;
            }
        }

        /// <summary>
        /// The snapshot is taken before anything is removed; the project leaves the container
        /// before the push so the sent XML no longer contains it.
        /// </summary>
        bool OnDelete()                                                                            
        {
            string orgxml = BackForCData_CtlNode();

            if (mSelectedItem == null)
            {
                CIRMessageBox.ShowInfo("请选择需要删除的内容");
                return false;
            }

            if (CIRMessageBox.ShowConfirm("确认删除吗?") == MessageBoxResult.Yes)
            {
                mAppContainer.List.Remove(mSelectedItem);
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

        #region 事件
        /// <summary>
        /// Hands the event to the text box's own Submit; the sender must be a CIRTextBox.
        /// </summary>
        void Submit(object sender, RoutedEventArgs e)
        {
            (sender as CIRTextBox).Submit(sender, e);
        }

        /// <summary>
        /// Dispatches on the button's Tag string, and unknown tags do nothing. A delete returns to
        /// browse mode whatever its result. A failed save keeps add mode so the user can correct
        /// the entry, but leaves edit mode.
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
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Also raised by the DealType setter's index changes; Edit and Delete are enabled only in
        /// browse mode with a project selected.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mSelectedItem = dataGrid.SelectedItem as CData_App;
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
        #endregion

        public ApplyProject()
        {
            InitializeComponent();
            btnNew.MECommonICON = ECommonICON.BMNewItem;
            btnDel.MECommonICON = ECommonICON.BMDelelteItem;
            btnEdit.MECommonICON = ECommonICON.BMEditItem;
            btnSave.MECommonICON = ECommonICON.BMSaveItem;
            btnCancel.MECommonICON = ECommonICON.BMCancelItem;

            // Containers must be set before LoadUI, which reads both.
            mCtlNodeContainer = Global.ZalteVex.DataContainer_CtlNode;
            mAppContainer = Global.ZalteVex.DataContainer_App;

            LoadUI();
            // Browse mode turns tempDGIndex -1 into 0 and selects the first row, loading it into
            // the fields.
            DealType = EDealType.other;
            dataGrid.SelectedIndex = 0;
        }

        
    }
}
