/*
 * A WPF page for viewing and editing the settings of control nodes taken from the global
 * container: error reset interval, history and log retention days, MaxParallel and Maxvirresval.
 * Selecting a grid row copies that node's values into the text boxes through LoadData. The
 * DealType setter switches the page between browsing, adding and editing by toggling read-only
 * boxes, the edit/save/cancel buttons and whether the grid can be used. Saving validates the
 * boxes, snapshots the configuration as XML, writes the boxes into the node and sends the
 * configuration to the backend, restoring the snapshot if that send fails.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;

namespace Manager.OptionPage
{
    /// <summary>
    /// ApplySet.xaml 的交互逻辑
    /// </summary>
    public partial class ApplySet : Page
    {
        /// <summary>
        /// Every mode change goes through this setter, which reconfigures the controls for the new
        /// mode.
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
                        // Remember the selected row so that returning to the browsing mode can
                        // reselect it.
                        tempDGIndex = dataGrid.SelectedIndex;
                        dataGrid.IsEnabled = false;
                        // Clearing the selection raises SelectionChanged, which sets mSelectedItem
                        // to null, so LoadData returns early and does not refill the boxes cleared
                        // above.
                        dataGrid.SelectedIndex = -1;
                        break;
                    case EDealType.edit:
                        ReadonlyControl(false);
                        EnableOperate(true);
                        tempDGIndex = dataGrid.SelectedIndex;
                        dataGrid.IsEnabled = false;
                        // Assigning the index the grid already has does not change the selection,
                        // so the boxes keep the selected node's values for editing.
                        dataGrid.SelectedIndex = tempDGIndex;
                        break;
                    case EDealType.other:
                        ReadonlyControl(true);
                        EnableOperate(false);
                        // EnableOperate(false) has just enabled Edit, so it is turned off again
                        // when no node is selected.
                        if (mSelectedItem == null)
                            btnEdit.IsEnabled = false;
                        dataGrid.IsEnabled = true;
                        // Going through -1 forces a selection change even when tempDGIndex equals
                        // the current row, so LoadData reloads the stored values and drops unsaved
                        // edits; if tempDGIndex is -1, the grid stays unselected.
                        dataGrid.SelectedIndex = -1;
                        dataGrid.SelectedIndex = tempDGIndex;
                        break;
                    case EDealType.delete:
                        break;
                }
            }
        }

        /// <summary>
        /// The order matters: the container must be set before LoadUI binds to it, and browsing
        /// mode is set before row 0 is selected so that the first row's values load into read-only
        /// boxes.
        /// </summary>
        public ApplySet()
        {
            InitializeComponent();
            btnEdit.MECommonICON = CIRResources.ECommonICON.BMEditItem;
            btnSave.MECommonICON = CIRResources.ECommonICON.BMSaveItem;
            btnCancel.MECommonICON = CIRResources.ECommonICON.BMCancelItem;
            mCtlNodeContainer = Global.ZalteVex.DataContainer_CtlNode;
            LoadUI();
            btnNew.Visibility = Visibility.Collapsed;//初始不允许编辑
            btnDel.Visibility = Visibility.Collapsed;//初始不允许编辑
            DealType = EDealType.other;
            dataGrid.SelectedIndex = 0;
        }

        /// <summary>
        /// Edit is offered only when a node row is selected and the page is in browsing mode.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mSelectedItem = dataGrid.SelectedItem as CData_CtlNode;
            if (mSelectedItem != null && DealType == EDealType.other)
                btnEdit.IsEnabled = true;
            else
                btnEdit.IsEnabled = false;
            LoadData();
        }

        /// <summary>
        /// 清空控件
        /// </summary>
        private void ClearControl()
        {
            txtErrRunInterval.Text = string.Empty;
            txtHisSaveDays.Text = string.Empty;
            txtLogSaveDays.Text = string.Empty;
            txtMaxvirresval.Text = string.Empty;
            txtMaxParallel.Text = string.Empty;
            cboNodeName.SelectedIndex = 0;
        }

        /// <summary>
        /// 控件只读属性
        /// </summary>
        /// <param name="isenable"></param>
        private void ReadonlyControl(bool isenable)
        {
            txtErrRunInterval.IsReadOnly = isenable;
            txtHisSaveDays.IsReadOnly = isenable;
            txtLogSaveDays.IsReadOnly = isenable;
            txtMaxParallel.IsReadOnly = isenable;
            txtMaxvirresval.IsReadOnly = isenable;
            cboNodeName.IsEnabled = false;
        }

        /// <summary>
        /// 操作按钮是否可用
        /// </summary>
        /// <param name="isenable"></param>
        private void EnableOperate(bool isenable)
        {
            // Edit is the inverse of Save and Cancel, so the page offers either starting an edit
            // or finishing one.
            btnEdit.IsEnabled = !isenable;
            btnSave.IsEnabled = isenable;
            btnCancel.IsEnabled = isenable;
        }

        /// <summary>
        /// 将选中的对象显示到控件
        /// </summary>
        private void LoadData()
        {
            // With no node selected, the boxes keep their current text and Edit and Delete are
            // disabled.
            if (mSelectedItem == null)
            {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
                return;
            }
            txtErrRunInterval.Text = mSelectedItem.ResetErrorInterval.ToString();
            txtHisSaveDays.Text = mSelectedItem.HisSaveDays.ToString();
            txtLogSaveDays.Text = mSelectedItem.LogSaveDays.ToString();
            txtMaxParallel.Text = mSelectedItem.MaxParallel.ToString();
            txtMaxvirresval.Text = mSelectedItem.Maxvirresval.ToString();
            // The combo box follows the row, and SetData later finds the node to update from this
            // selection.
            cboNodeName.SelectedCIRItem = mSelectedItem;
        }

        /// <summary>
        /// 将控价中显示的内容赋值到对象
        /// </summary>
        private void SetData()
        {
            // Looks up the list entry matching the combo box selection; the result is null when
            // the selection is not a CData_CtlNode or has no match.
            mSelectedItem = mCtlNodeContainer.List.Find(c => c == (cboNodeName.SelectedCIRItem as CData_CtlNode));
            if (mSelectedItem == null)
                return;
            mSelectedItem.ResetErrorInterval = int.Parse(txtErrRunInterval.Text);
            mSelectedItem.LogSaveDays = int.Parse(txtLogSaveDays.Text);
            int val=0;
            // HisSaveDays uses TryParse, so text that does not parse as an integer, such as an
            // empty box, leaves the stored days unchanged.
            if (int.TryParse(txtHisSaveDays.Text, out val))
            {
                mSelectedItem.HisSaveDays = val;
            }
          
            mSelectedItem.MaxParallel = int.Parse(txtMaxParallel.Text);
            mSelectedItem.Maxvirresval = int.Parse(txtMaxvirresval.Text);
        }

        /// <summary>
        /// 装载界面控件
        /// </summary>
        private void LoadUI()
        {
            // The combo box lists every node in the container, while the grid below leaves out
            // nodes of type cntEM.
            cboNodeName.DataBindWithTitle(mCtlNodeContainer.List, "Name", "请选择平台节点");
            ObservableCollection<CData_CtlNode> lstCtlNode = new ObservableCollection<CData_CtlNode>(mCtlNodeContainer.List.Where(s => s.CtlNodeType != ECtlNodeType.cntEM));
            // The grid source is rebuilt from the container on each call, ordered by ascending
            // CtlID, so it reflects additions and restores after a save.
            dataGrid.DataContext = lstCtlNode.OrderBy(c => c.CtlID);
            LoadData();
        }

        /// <summary>
        /// 通知后台更新
        /// </summary>
        /// <returns></returns>
        private bool UpdateServer()
        {
            // The shared request object is cleared and refilled with an empty emname and the whole
            // configuration as XML; the reply is read from mRecvInfo8001 after the command runs.
            CommInfo.mSendInfo8001.clear();
            CommInfo.mSendInfo8001.emname = "";
            CommInfo.mSendInfo8001.ctlconfxml = Global.ZalteVex.ParCTLConfig.ConvertToXml();
            Commands.CMAUpdateCommand.Run();
            // Only a success code counts; any other code shows retmsg and reports failure.
            if (CommInfo.mRecvInfo8001.XYM == ERetCode.success)
                return true;
            CIRMessageBox.ShowError(string.Format("更新后台失败,原因:{0}", CommInfo.mRecvInfo8001.retmsg));
            return false;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        private bool OnSave()
        {
            // Boxes are checked in a fixed order, and the first invalid one stops the save and
            // shows its message.
            if (cboNodeName.SelectedCIRItem == null)
            {
                CIRMessageBox.ShowAlert("请选择平台节点");
                return false;
            }
            if (!txtErrRunInterval.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtErrRunInterval.ErrorMessage);
                return false;
            }
            if (!txtHisSaveDays.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtHisSaveDays.ErrorMessage);
                return false;
            }
            if (!txtLogSaveDays.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtLogSaveDays.ErrorMessage);
                return false;
            }
            if (!txtMaxParallel.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtMaxParallel.ErrorMessage);
                return false;
            }
            if (!txtMaxvirresval.IsValidInput)
            {
                CIRMessageBox.ShowAlert(txtMaxvirresval.ErrorMessage);
                return false;
            }

            // The snapshot is taken before SetData changes the node, so a failed backend update
            // can restore the prior configuration.
            string path = BackForCData_CtlNode();
            SetData();
            if (mSelectedItem == null)
                return false;
            // In add mode the node is appended to the container before the configuration is sent,
            // so it is included in the XML.
            if (DealType == EDealType.add)
                mCtlNodeContainer.Add(mSelectedItem);

            if (UpdateServer())
            {
                LoadUI();
                return true;
            }
            else
            {
                // On failure the selected node is removed, the snapshot XML is loaded back into
                // the configuration, and the page is rebuilt from the restored data.
                mCtlNodeContainer.Remove(mSelectedItem);
                Global.ZalteVex.ParCTLConfig.ConvertFromXML(path);
                LoadUI();
                return false;
            }
        }

        /// <summary>
        /// 备份CData_CtlNode
        /// </summary>
        /// <returns></returns>
        private string BackForCData_CtlNode()
        {
            return Global.ZalteVex.ParCTLConfig.ConvertToXml();
        }

        /// <summary>
        /// Hands the event on to the text box's own Submit handler.
        /// </summary>
        private void Submit(object sender, RoutedEventArgs e)
        {
            ((CIRTextBox)sender).Submit(sender, e);
        }

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Buttons are told apart by their Tag string; "del" currently leaves the page
            // unchanged.
            string tag = (sender as CIRButton).Tag.ToString();
            switch (tag)
            {
                case "add":
                    DealType = EDealType.add;
                    break;
                case "del":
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
                        // A failed save in edit mode returns to browsing; in add mode the page
                        // stays in add mode so the inputs can be corrected.
                        if (DealType == EDealType.edit)
                            DealType = EDealType.other;
                    }
                    break;
                case "cancel":
                    DealType = EDealType.other;
                    break;
            }
        }
        #region Property
        private EDealType mDealType = EDealType.other;
        private CData_CtlNode mSelectedItem;
        private CDataContainer_CtlNode mCtlNodeContainer;
        /// <summary>
        /// -1 means no row was selected.
        /// </summary>
        private int tempDGIndex = -1;//记录最后选中的列
        #endregion
    }

    /// <summary>
    /// Holds display strings for a node's settings together with a reference to the node itself,
    /// all through plain get/set properties.
    /// </summary>
    public class CAppSetShow
    {
        private string mID;
        private string mCtlNodeName;
        private string mMaxParallel;
        private string mLogSaveDays;
        private string mHisSaveDays;
        private string mTimeInterval;
        private string mErrorInterval;
        private CData_CtlNode mCtlNode;

        #region Property
        public string ID
        {
            get { return mID; }
            set { mID = value; }
        }
        public string CtlNodeName
        {
            get { return mCtlNodeName; }
            set { mCtlNodeName = value; }
        }
        public string MaxParallel
        {
            get { return mMaxParallel; }
            set { mMaxParallel = value; }
        }
        public string HisSaveDays
        {
            get { return mHisSaveDays; }
            set { mHisSaveDays = value; }
        }
        public string LogSaveDays
        {
            get { return mLogSaveDays; }
            set { mLogSaveDays = value; }
        }
        public string TimeInterval
        {
            get { return mTimeInterval; }
            set { mTimeInterval = value; }
        }
        public string ErrorInterval
        {
            get { return mErrorInterval; }
            set { mErrorInterval = value; }
        }
        public CData_CtlNode CtlNode
        {
            get { return mCtlNode; }
            set { mCtlNode = value; }
        }
        #endregion
    }
}
