/*
 * A WPF control for maintaining control nodes: a grid lists the nodes of the shared container
 * except the EM node, a form shows the selected node, and buttons move between viewing, adding and
 * editing. Setting DealType switches the mode by toggling field read-only state, button enablement
 * and grid selection, and it keeps the grid row in tempDGIndex. Save and delete first take an XML
 * snapshot of the whole configuration, change the in-memory container, then send the configuration
 * with the 8001 update command. If that fails they reload the snapshot and rebuild the grid. A
 * successful save or delete raises NodeChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using CIRUI;
using CIRResources;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Manager
{
    /// <summary>
    /// UserControlNodeManager.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlNodeManager : UserControl
    {

        #region 变量命名
        // 用于隐藏类CDataContainer_CtlNode
        private CDataContainer_CtlNode mCtlNodeContainer;
        // 节点类型
        private class CNodeType
        {
            /// <summary>
            /// Wraps a node type so the type combo can bind to it: each combo item's Tag holds one
            /// of these, and Name, the enum's text, is the display member given to
            /// DataBindWithTitle.
            /// </summary>
            private ECtlNodeType mECtlNodeType;
            public ECtlNodeType MECtlNodeType
            {
                get { return mECtlNodeType; }
                set { mECtlNodeType = value; }
            }
            public string Name
            {
                get { return mECtlNodeType.ToString(); }
            }
        }
        #endregion

        #region 属性

        /// <summary>
        /// Follows the grid selection. In add mode SetData replaces it with a fresh node, which
        /// OnSave then adds to the container.
        /// </summary>
        private CData_CtlNode mSelectedItem = null;
        private EDealType mDealType = EDealType.other;
        /// <summary>
        /// Each assignment reruns the mode switch below, even if the value is unchanged, so
        /// assigning other also refreshes the buttons and re-selects the grid row.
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
                        // Keeps the current row so that returning to other mode can select it
                        // again. Clearing the selection leaves the form blank for the new node.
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
                        // The node type is locked while editing; OnSave also rejects a changed
                        // type.
                        this.cboNodeType.IsEnabled = false;
                        // ReadonlyControl(false) has just made every field editable, so for EM and
                        // Server nodes the IP and port are made read-only again.
                        if (mSelectedItem.CtlNodeType == ECtlNodeType.cntEM)
                        {
                            this.txtAppPort.IsReadOnly = true;
                            this.txtIpAddrees.IsReadOnly = true;
                        }
                        if (mSelectedItem.CtlNodeType == ECtlNodeType.cntServer)
                        {
                            this.txtAppPort.IsReadOnly = true;
                            this.txtIpAddrees.IsReadOnly = true;
                        }
                        break;
                    case EDealType.other:
                        ReadonlyControl(true);
                        EnableOperate(false);
                        // EnableOperate(false) has just enabled edit and delete, so they are
                        // turned off again when nothing is selected.
                        if (mSelectedItem == null)
                        {
                            btnEdit.IsEnabled = false;
                            btnDel.IsEnabled = false;
                        }
                        //用来显示初始的数据
                        dataGrid.IsEnabled = true;
                        // Going through -1 before restoring the saved index makes the restore a
                        // real selection change even when the index is the same. Example: after an
                        // add begun with no row selected, tempDGIndex is -1, becomes 0, and the
                        // first row is selected.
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
        #endregion

        #region 事件
        /// <summary>
        /// 节点发生变化时将触发此事件
        /// </summary>
        public event EventHandler NodeChanged;
        #endregion

        #region 方法
        /// <summary>
        /// 清空节点信息
        /// </summary>
        private void ClearControl()
        {
            // New nodes start with MaxParallel 10 and VirResource 100.
            this.txtAppPort.Text = string.Empty;
            this.txtIpAddrees.Text = string.Empty;
            this.txtNodeDesc.Text = string.Empty;
            this.txtNodeName.Text = string.Empty;
            this.cboNodeType.SelectedIndex = 0;
            this.cboParentNode.SelectedIndex = 0;
            // In add mode ReadonlyControl(false) runs right after this and enables the checkbox
            // again.
            this.chkEanble.IsEnabled = false;
            this.txtMaxParallel.Text = "10";
            this.txtVirResource.Text = "100";
        }


        /// <summary>
        /// 设置节点信息为可编辑或只读
        /// </summary>
        /// <param name="isenable">是否可编辑</param>
        private void ReadonlyControl(bool isenable)
        {
            // A true argument makes the form read-only: text boxes become read-only and the combos
            // and checkbox are disabled. A false argument opens them all for input.
            this.txtAppPort.IsReadOnly = isenable;
            this.txtMaxParallel.IsReadOnly = isenable;
            this.txtVirResource.IsReadOnly = isenable;
            this.txtIpAddrees.IsReadOnly = isenable;
            this.txtNodeDesc.IsReadOnly = isenable;
            this.txtNodeName.IsReadOnly = isenable;
            this.cboNodeType.IsEnabled = !isenable;
            this.cboParentNode.IsEnabled = !isenable;
            this.chkEanble.IsEnabled = !isenable;
        }

        /// <summary>
        /// 设置节点操作状态，主要为按钮的状态
        /// </summary>
        /// <param name="isenable"></param>
        private void EnableOperate(bool isenable)
        {
            // New, delete and edit are always the opposite of save and cancel. True means an add
            // or edit is in progress.
            btnNew.IsEnabled = !isenable;
            btnDel.IsEnabled = !isenable;
            btnEdit.IsEnabled = !isenable;
            btnSave.IsEnabled = isenable;
            btnCancel.IsEnabled = isenable;
        }

        /// <summary>
        /// 根据选择节点的改变来设置操作界面
        /// </summary>
        private void LoadData()
        {
            // With no selection the fields keep whatever they last held; only edit and delete are
            // disabled.
            if (mSelectedItem == null)
            {
                btnEdit.IsEnabled = false;
                btnDel.IsEnabled = false;
                return;
            }
            txtAppPort.Text = mSelectedItem.Port.ToString();
            txtIpAddrees.Text = mSelectedItem.IP;
            txtNodeDesc.Text = mSelectedItem.Desc;
            txtNodeName.Text = mSelectedItem.Name;
            txtVirResource.Text = mSelectedItem.Maxvirresval.ToString();
            txtMaxParallel.Text = mSelectedItem.MaxParallel.ToString();
            chkEanble.IsChecked = (mSelectedItem.Enable == ECtlNodeEnable.Y);
            // Selects the combo item whose CNodeType Tag matches the node's type. This must come
            // before LoadParentNode, which reads the selected type to choose the parent
            // candidates.
            foreach (CIRComboBoxItem ccitem in this.cboNodeType.Items)
            {
                var nodeTypeObj = ccitem.Tag as CNodeType;
                if (nodeTypeObj != null && nodeTypeObj.MECtlNodeType == mSelectedItem.CtlNodeType)
                {
                    ((ListBoxItem)ccitem).IsSelected = true;
                    break;
                }
            }
            LoadParentNode();
            // The parent is selected only after LoadParentNode has rebound the parent list for
            // this type.
            cboParentNode.SelectedCIRItem = mSelectedItem.LastCtlNode;
        }

        /// <summary>
        /// 根据UI修改相关的值<para></para>
        /// 注:调用该方法后请判断是否成功
        /// </summary>
        private void SetData()
        {
            // In edit mode the selected node is changed in place. The grid items share references
            // with the container list, so the container entry changes at once, and OnSave's XML
            // snapshot is the only way back.
            if (DealType == EDealType.add)
            {
                mSelectedItem = new CData_CtlNode();
            }
            else if (mSelectedItem == null)
            {
                return;
            }
            // These fields are read with int.Parse; OnSave has already checked that they hold
            // integers.
            mSelectedItem.Port = int.Parse(txtAppPort.Text);
            mSelectedItem.MaxParallel = int.Parse(txtMaxParallel.Text);            
            mSelectedItem.Maxvirresval = int.Parse(txtVirResource.Text);
            mSelectedItem.IP = txtIpAddrees.Text;
            mSelectedItem.Desc = txtNodeDesc.Text;
            mSelectedItem.Name = txtNodeName.Text;
            mSelectedItem.Enable = ((bool)chkEanble.IsChecked) ? ECtlNodeEnable.Y : ECtlNodeEnable.N;
            // OnSave rejects a missing node type before this runs.
            mSelectedItem.CtlNodeType = ((CNodeType)cboNodeType.SelectedCIRItem).MECtlNodeType;
            mSelectedItem.LastCtlNode = cboParentNode.SelectedCIRItem as CData_CtlNode;
            // 服务器的上级列表为空，它的上级总是EM节点
            if (mSelectedItem.CtlNodeType == ECtlNodeType.cntServer)
                mSelectedItem.LastCtlNode = mCtlNodeContainer.List.Find(c => c.CtlNodeType == ECtlNodeType.cntEM);

            // New nodes start as cnsNotInit; an edited node is set to cnsRun.
            if (DealType == EDealType.add)
            {
                mSelectedItem.State = ECtlNodeState.cnsNotInit;
            }
            else
            {
                //修改初始状态为idle
                mSelectedItem.State = ECtlNodeState.cnsRun;
            }
        }
        #endregion

        #region 构造函数
        public UserControlNodeManager()
        {
            InitializeComponent();
            //初始化按钮的图标
            btnNew.MECommonICON = CIRResources.ECommonICON.BMNewItem;
            btnDel.MECommonICON = CIRResources.ECommonICON.BMDelelteItem;
            btnEdit.MECommonICON = CIRResources.ECommonICON.BMEditItem;
            btnSave.MECommonICON = CIRResources.ECommonICON.BMSaveItem;
            btnCancel.MECommonICON = CIRResources.ECommonICON.BMCancelItem;
            // All reads and changes in this control go through this shared container.
            mCtlNodeContainer = Global.ZalteVex.DataContainer_CtlNode;

            //设置节点类型的类型，与图标img保持一致
            var nodetype = new List<CNodeType>();
            // Only these three types can be chosen, so a node created here is never of type EM.
            nodetype.Add(new CNodeType() { MECtlNodeType = ECtlNodeType.cntServer });
            nodetype.Add(new CNodeType() { MECtlNodeType = ECtlNodeType.cntMAgent });
            nodetype.Add(new CNodeType() { MECtlNodeType = ECtlNodeType.cntSAgent });
            cboNodeType.DataBindWithTitle(nodetype, "Name", "请选择节点类型");
            // LoadUI must come after the type combo is bound, because LoadData selects the node's
            // type in that combo.
            this.LoadUI();

            #region 原逻辑
            // With no Server node in the container, the control opens in add mode with the login
            // IP and port filled in. The type combo is set to index 1 and locked, and cancel and
            // the parent combo are disabled, so a server must be created first.
            if (!mCtlNodeContainer.List.Exists(c => c.CtlNodeType == ECtlNodeType.cntServer))
            {
                DealType = EDealType.add;
                txtAppPort.Text = FensaNia.CIRGlobal.LoginPort.ToString();
                txtIpAddrees.Text = FensaNia.CIRGlobal.LoginIP;
                cboNodeType.SelectedIndex = 1;
                cboNodeType.IsEnabled = false;
                btnCancel.IsEnabled = false;
                cboParentNode.IsEnabled = false;
            }
            else
            {
                DealType = EDealType.other;
                // Otherwise the control opens in view mode with the first row selected.
                dataGrid.SelectedIndex = 0;
            }
            #endregion

            this.dataGrid.Loaded += new RoutedEventHandler(dataGrid_Loaded);
        }

        /// <summary>
        /// Runs once the grid is loaded, because cells only exist after layout. It blanks the
        /// second-to-last column's cell for the Server row. Example: with 6 columns it is
        /// Columns[4]. GetCellContent yields null if that row has no visual yet, and then nothing
        /// changes.
        /// </summary>
        void dataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            var ctlNode= (this.dataGrid.DataContext as ObservableCollection<ZalteVex.CData_CtlNode>).FirstOrDefault(s => s.CtlNodeType == ECtlNodeType.cntServer);
            if (ctlNode != null && ctlNode.CtlNodeType == ECtlNodeType.cntServer)
            {
                var con_de = this.dataGrid.Columns[this.dataGrid.Columns.Count - 2].GetCellContent(ctlNode);
                if (con_de != null && con_de is TextBlock)
                {
                    (con_de as TextBlock).Text = "";
                }
            }
        }
        #endregion

        #region 逻辑
        #region 加载UI
        /// <summary>
        /// 初始化:加载界面
        /// </summary>
        private void LoadUI()
        {
            // Builds a new collection from the container each time, leaving out EM nodes. The grid
            // therefore shows container changes only when LoadUI runs again, as it does after
            // every save or delete attempt.
            ObservableCollection<CData_CtlNode> tempObjs = new ObservableCollection<CData_CtlNode>(mCtlNodeContainer.List.Where(s => s.CtlNodeType != ECtlNodeType.cntEM));
            this.dataGrid.DataContext = tempObjs;
            this.LoadData();
        }
        #endregion

        #region 加载父节点

        /// <summary>
        /// 初始化:加载父节点
        /// </summary>
        private void LoadParentNode()
        {
            // The parent candidates follow the hierarchy: MAgent nodes take a Server as parent,
            // and SAgent nodes take an MAgent. For Server the break falls through to the final
            // bind, so the list ends up empty but with the prompt title. Only EM returns with the
            // empty title. With no type selected, the list is empty with the prompt.
            List<CData_CtlNode> lastNodes = new List<CData_CtlNode>();
            var ccitem = (CNodeType)cboNodeType.SelectedCIRItem;
            if (ccitem != null)
            {
                switch (ccitem.MECtlNodeType)
                {
                    case ECtlNodeType.cntServer:
                        cboParentNode.DataBindWithTitle(lastNodes, "Name", "");
                        break;
                    case ECtlNodeType.cntEM:
                        cboParentNode.DataBindWithTitle(lastNodes, "Name", "");
                        return;
                    case ECtlNodeType.cntMAgent:
                        lastNodes = mCtlNodeContainer.List.FindAll(c => c.CtlNodeType == ECtlNodeType.cntServer);
                        break;
                    case ECtlNodeType.cntSAgent:
                        lastNodes = mCtlNodeContainer.List.FindAll(c => c.CtlNodeType == ECtlNodeType.cntMAgent);
                        break;
                }
            }
            cboParentNode.DataBindWithTitle(lastNodes, "Name", "请选择上级节点");
        }
        #endregion

        #region 修改服务器配置
        /// <summary>
        /// 向服务器提交修改
        /// </summary>
        /// <returns>
        /// true:修改成功;
        /// false:修改失败
        /// </returns>
        private bool UpdateServer()
        {
            // The whole configuration is sent as XML in the shared 8001 request, with an empty
            // emname. The reply is read from CommInfo.mRecvInfo8001 right after Run returns.
            CIRComm.CommInfo.mSendInfo8001.clear();
            CIRComm.CommInfo.mSendInfo8001.emname = "";
            CIRComm.CommInfo.mSendInfo8001.ctlconfxml = Global.ZalteVex.ParCTLConfig.ConvertToXml();
            Commands.CMAUpdateCommand.Run();
            {
                if (CommInfo.mRecvInfo8001.XYM != ERetCode.success)
                {
                    FensaNia.CIRMessageBox.ShowError(string.Format("更新后台失败,原因:{0}", CommInfo.mRecvInfo8001.retmsg));
                    return false;
                }
                // After an add or delete a follow-up 8010 control-info request is sent with zero
                // ids. Its reply is not checked, and the method returns true regardless.
                if (DealType == EDealType.add || DealType == EDealType.delete)
                {
                    CommInfo.mRecvInfo8010.clear();
                    CommInfo.mSendInfo8010.currentsvrid = 0;
                    CommInfo.mSendInfo8010.svrid = 0;
                    Commands.CMACtlInfoCommand.Run();
                }
                return true;
            }
        }
        #endregion

        #region 执行新建或修改操作
        /// <summary>
        /// 新建或修改节点
        /// </summary>
        private bool OnSave()
        {
            #region 验证
            // Checks run in order; the first failure shows an alert and returns false.
            // Button_Click then stays in add mode but leaves edit mode.
            if (cboNodeType.SelectedCIRItem == null)
            {
                FensaNia.CIRMessageBox.ShowAlert("请选择节点类型");
                return false;
            }
            // Only one EM node and one Server node may exist; this is checked only when adding.
            if (mCtlNodeContainer.List.Exists(c => c.CtlNodeType == ECtlNodeType.cntEM) && ((CNodeType)cboNodeType.SelectedCIRItem).MECtlNodeType == ECtlNodeType.cntEM
                && DealType == EDealType.add)
            {
                FensaNia.CIRMessageBox.ShowAlert("只能有一个EM节点");
                return false;
            }
            if (mCtlNodeContainer.List.Exists(c => c.CtlNodeType == ECtlNodeType.cntServer) && ((CNodeType)cboNodeType.SelectedCIRItem).MECtlNodeType == ECtlNodeType.cntServer
                && DealType == EDealType.add)
            {
                FensaNia.CIRMessageBox.ShowAlert("只能有一个server节点");
                return false;
            }
            #endregion

            if (!txtNodeName.IsValidInput)
            {
                FensaNia.CIRMessageBox.ShowAlert(txtNodeName.ErrorMessage);
                return false;
            }
            if (!txtIpAddrees.IsValidInput)
            {
                FensaNia.CIRMessageBox.ShowAlert(txtIpAddrees.ErrorMessage);
                return false;
            }
            if (!txtAppPort.IsValidInput)
            {
                FensaNia.CIRMessageBox.ShowAlert(txtAppPort.ErrorMessage);
                return false;
            }
            int parsedNumber;
            // The parsed value is thrown away. The check only makes sure that SetData's int.Parse
            // calls will succeed. Example: "10a", or a value too large for int, fails here.
            if (!int.TryParse(txtAppPort.Text, out parsedNumber) || !int.TryParse(txtMaxParallel.Text, out parsedNumber) || !int.TryParse(txtVirResource.Text, out parsedNumber))
            {
                FensaNia.CIRMessageBox.ShowAlert("请输入有效的数字");
                return false;
            }
            // Every type except Server needs a parent; SetData gives the server its parent.
            if (cboParentNode.SelectedCIRItem == null && ((CNodeType)cboNodeType.SelectedCIRItem).MECtlNodeType != ECtlNodeType.cntServer)
            {
                FensaNia.CIRMessageBox.ShowAlert("请选择上级节点");
                return false;
            }
            //节点名不能重复
            var temp = mCtlNodeContainer.GetByName(txtNodeName.Text.Trim());
            if (temp != null && temp != mSelectedItem)
            {
                FensaNia.CIRMessageBox.ShowAlert("该节点名已重复.请重新输入");
                txtNodeName.IsValidInput = false;
                return false;
            }
            //IP地址和端口不能重复
            if (mCtlNodeContainer.List.Where(t => t.Port.ToString() == txtAppPort.Text.Trim() && t.IP.ToString()== txtIpAddrees.Text.Trim()).ToList().Count > 0)
            {
                if (DealType != EDealType.edit)
                {
                    FensaNia.CIRMessageBox.ShowAlert("该IP地址和端口号已被占用.请重新输入");
                    txtAppPort.IsValidInput = false;
                    txtIpAddrees.IsValidInput = false;
                    return false;
                }
            }
            //修改时的验证
            if (DealType == EDealType.edit)
            {
                if (mSelectedItem.CtlNodeType != ((CNodeType)cboNodeType.SelectedCIRItem).MECtlNodeType)
                {
                    FensaNia.CIRMessageBox.ShowAlert("节点生成后.不能更改节点类型");
                    return false;
                }
                // A running node can't be disabled; the checkbox is ticked again so the form shows
                // the state that was kept.
                if (chkEanble.IsChecked == false && mSelectedItem.State == ECtlNodeState.cnsRun)
                {
                    FensaNia.CIRMessageBox.ShowAlert("请先停止该节点再禁用!");
                    chkEanble.IsChecked = true;
                    return false;
                }

            }
            // The snapshot is taken before SetData changes anything, so a failed update can
            // restore it.
            var xmlBack = BackForCData_CtlNode();
            SetData();
            // SetData leaves mSelectedItem null when editing with no selection.
            if (mSelectedItem == null)
            {
                return false;
            }
            if (DealType == EDealType.add)
            {
                // Only new nodes need adding; an edited node is already in the container.
                mCtlNodeContainer.Add(mSelectedItem);
            }            
            if (this.UpdateServer())
            {
                LoadUI();
                return true;
            }
            else
            {
                //更新失败后回退本地
                #region 回退节点类型
                mCtlNodeContainer.Remove(mSelectedItem);
                Global.ZalteVex.ParCTLConfig.ConvertFromXML(xmlBack);
                #endregion
                LoadUI();
                return false;
            }
        }
        #endregion

        #region 执行删除操作
        /// <summary>
        /// 删除节点
        /// </summary>
        private bool OnDelete()
        {

            // The confirmation comes before the type check, so EM and Server nodes are refused
            // only after the user confirms. Button_Click already filters them out.
            if (mSelectedItem == null)
            {
                FensaNia.CIRMessageBox.ShowInfo("请选择需要删除的内容");
                return false;
            }
            if (CIRMessageBox.ShowConfirm("确认删除吗?") == System.Windows.MessageBoxResult.Yes)
            {
                var xmlBack = BackForCData_CtlNode();
                switch (mSelectedItem.CtlNodeType)
                {
                    case ECtlNodeType.cntEM:
                        FensaNia.CIRMessageBox.ShowAlert("em节点不允许被删除");
                        return false;
                    case ECtlNodeType.cntServer:
                        FensaNia.CIRMessageBox.ShowAlert("server节点不允许被删除");
                        return false;
                    case ECtlNodeType.cntMAgent:
                        // Removes the MAgent together with its SAgent children before the
                        // container removal below.
                        this.DeleteMAgentByCtlNode(mSelectedItem);
                        break;
                    case ECtlNodeType.cntSAgent:
                        this.DeleteSAgentByCtlNode(mSelectedItem);
                        break;
                }
                mCtlNodeContainer.Remove(mSelectedItem);
                // On success the grid is rebuilt. On failure the configuration is restored from
                // the snapshot.
                if (this.UpdateServer())
                {
                    LoadUI();
                    return true;
                }
                else
                {
                    //更新失败后回退配置文件
                    Global.ZalteVex.ParCTLConfig.ConvertFromXML(xmlBack);
                    this.LoadUI();
                    return false;
                }
            }
            return false;
        }


        /// <summary>
        /// 将对象转成字符串
        /// </summary>
        /// <returns></returns>
        private string BackForCData_CtlNode()
        {
            // The serialized ParCTLConfig is both the rollback point for save and delete and the
            // request body in UpdateServer.
            return Global.ZalteVex.ParCTLConfig.ConvertToXml();
        }

        #endregion
        #endregion

        #region 事件操作
        #region 按钮事件操作

        /// <summary>
        /// 将添加和编辑放在一个按钮中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //判断类型
            switch ((sender as CIRButton).Tag.ToString())
            {
                // Each button's Tag string chooses the action.
                case "add":
                    DealType = EDealType.add;
                    break;
                case "del":
                    if (mSelectedItem.CtlNodeType == ECtlNodeType.cntEM)
                    {
                        FensaNia.CIRMessageBox.ShowAlert("em节点不允许被删除");
                        break;
                    }
                    if (mSelectedItem.CtlNodeType == ECtlNodeType.cntServer)
                    {
                        FensaNia.CIRMessageBox.ShowAlert("server节点不允许被删除");
                        break;
                    }
                    // After a delete attempt the control always returns to view mode. NodeChanged
                    // is raised only when the delete succeeds.
                    if (this.OnDelete())
                    {
                        DealType = EDealType.other;
                        if (NodeChanged != null)
                        {
                            NodeChanged(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        DealType = EDealType.other;
                    }
                    break;
                case "edit":
                    DealType = EDealType.edit;
                    break;
                case "save":
                    if (this.OnSave())
                    {
                        DealType = EDealType.other;
                        if (NodeChanged != null)
                        {
                            NodeChanged(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        // A failed add stays in add mode so the input can be corrected. A failed
                        // edit returns to view mode, which reloads the row.
                        if (DealType == EDealType.edit)
                        {
                            DealType = EDealType.other;
                        }
                    }
                    break;
                case "cancel":
                    DealType = EDealType.other;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 响应Entery回车的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Submit(object sender, RoutedEventArgs e)
        {
            (sender as CIRTextBox).Submit(sender, e);
        }

        #region 删除操作

        /// <summary>
        /// 根据代理节点删除它下的app
        /// </summary>
        /// <param name="ctlNode"></param>
        private void DeleteAppByCtlNode(CData_CtlNode ctlNode)
        {
            // Matches apps to the node by name, not by reference.
            Global.ZalteVex.DataContainer_App.List.RemoveAll(c => c.CtlNode.Name == ctlNode.Name);
        }

        /// <summary>
        /// 根据代理节点删除它下的参数列表
        /// </summary>
        /// <param name="ctlNode"></param>
        private void DeleteParaByCtlNode(CData_CtlNode ctlNode)
        {
            CDataContainer_Para ctlNodeParaContainer = ctlNode.DataContainer_CtlNodePara;
            int count = ctlNodeParaContainer.List.Count;
            // Walks backwards so removing by index never skips an item. The Parent test does not
            // depend on i, so either every parameter is removed or none. Example: with 3 items, i
            // runs 2, 1, 0.
            for (int i = count - 1; i >= 0; i--)
            {
                // 添加类型判断，如果是处理确保是控制节点类型       
                if (ctlNodeParaContainer.Parent is CData_CtlNode)
                {
                    if (ctlNode.Name == (ctlNodeParaContainer.Parent as CData_CtlNode).Name)
                    {
                        ctlNodeParaContainer.List.Remove(ctlNodeParaContainer.List[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 删除sagent节点
        /// </summary>
        /// <param name="ctlNode"></param>
        private void DeleteSAgentByCtlNode(CData_CtlNode ctlNode)
        {
            // Matches by CtlID, so every SAgent sharing the given node's CtlID is removed.
            mCtlNodeContainer.List.RemoveAll(c => c.CtlID== ctlNode.CtlID && c.CtlNodeType == ECtlNodeType.cntSAgent);
        }

        /// <summary>
        /// 根据magent节点删除它下的agent
        /// </summary>
        /// <param name="ctlNode"></param>
        private void DeleteMAgentByCtlNode(CData_CtlNode ctlNode)
        {
            // Finds SAgents whose parent is this exact object. ToList copies them first, because
            // the removals below change the list the query reads.
            var temp = mCtlNodeContainer.List.Where(c => c.LastCtlNode == ctlNode && c.CtlNodeType == ECtlNodeType.cntSAgent).ToList();
            for (int i = 0; i < temp.Count; i++)
            {
                DeleteSAgentByCtlNode(temp[i]);
            }
            mCtlNodeContainer.List.RemoveAll(c => c.CtlID== ctlNode.CtlID && c.CtlNodeType == ECtlNodeType.cntMAgent);
        }

        /// <summary>
        /// 根据server节点删除mangent
        /// </summary>
        /// <param name="ctlNode"></param>
        private void DeleteServerByCtlNode(CData_CtlNode ctlNode)
        {
            // Same pattern one level up: each MAgent child, with its SAgents, is removed before
            // the server itself.
            var temp = mCtlNodeContainer.List.Where(c => c.LastCtlNode == ctlNode && c.CtlNodeType == ECtlNodeType.cntMAgent).ToList();
            for (int i = 0; i < temp.Count; i++)
            {
                DeleteMAgentByCtlNode(temp[i]);
            }
            mCtlNodeContainer.Remove(ctlNode);
        }
        #endregion
        /// <summary>
        /// -1 means no row is saved. View mode then selects row 0.
        /// </summary>
        private int tempDGIndex = -1;//该变量主要是用来处理选择节点时发生的奇怪的选择问题
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Edit and delete are enabled only in view mode with a selection. In add or edit mode
            // the selection changes made by the DealType setter also arrive here and leave them
            // disabled.
            mSelectedItem = dataGrid.SelectedItem as CData_CtlNode;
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

        private void cboNodeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the type rebinds the parent list to that type's candidates.
            LoadParentNode();
        }
        #endregion
    }
}
