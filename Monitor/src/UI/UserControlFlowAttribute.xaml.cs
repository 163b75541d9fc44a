/*
 * Displays a flow object's attributes in a WPF control and opens read-only dialogs for its
 * privilege, user groups and owners. The flow is supplied through DataFlow, which also becomes the
 * binding source for the XAML. Each dialog handler fills a value-transfer object from the stored
 * flow, and the group and owner handlers also pass a global list. The handler then shows a modal
 * form owned by the hosting window.
 */
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using FensaNia;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlFlowAttribute.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlFlowAttribute : UserControl
    {
        private CData_Flow mDataFlow;//流程

        public UserControlFlowAttribute()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Write-only. Set it before any dialog button is clicked, because each handler reads
        /// fields from mDataFlow.
        /// </summary>
        public CData_Flow DataFlow
        {
            set
            {
                mDataFlow = value;
                this.DataContext = value;
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        void LoadData()
        {
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the whole window hosting this control, not only the control.
            Window.GetWindow(this).Close();
        }
        /// <summary>
        /// 弹出权限设置界面
        /// </summary>
        void txtPRIRWX_ButtonClick(object sender, System.EventArgs e)
        {
            CIRUI.PrivilegeValueTran mValTran = new CIRUI.PrivilegeValueTran();
            mValTran.PrivilegeInfo = mDataFlow.Privilege;

            CIRUI.PrivilegeEditForm frm = new CIRUI.PrivilegeEditForm(mValTran);
            // View-only dialog, so the flow's privilege is shown but not edited here.
            frm.IsReadOnly = true;
            frm.Owner = Window.GetWindow(this);
            frm.ShowDialog();
        }
        /// <summary>
        /// 弹出用户组设置界面
        /// </summary>
        void txtUserGroups_ButtonClick(object sender, System.EventArgs e)
        {
            CIRUI.UserGroupsValueTran mValTran = new CIRUI.UserGroupsValueTran();
            mValTran.UserGroupsInfo = mDataFlow.UserGroups;
            // The dialog gets both the flow's current groups and the full group list from the
            // global container.
            mValTran.UserGroupList = Global.ZalteVex.CDataContainer_Group.List;

            CIRUI.UserGroupsEditForm frm = new CIRUI.UserGroupsEditForm(mDataFlow, mValTran);
            frm.IsReadOnly = true;
            frm.Owner = Window.GetWindow(this);
            frm.ShowDialog();
        }
        /// <summary>
        /// 弹出责任人设置界面
        /// </summary>
        void txtOwner_ButtonClick(object sender, System.EventArgs e)
        {
            CIRUI.OwnersValueTran mValTran = new CIRUI.OwnersValueTran();
            mValTran.UserInfo = mDataFlow.Owners;
            mValTran.UserList = Global.ZalteVex.CDataContainer_User.List;

            CIRUI.OwnersEditForm frm = new CIRUI.OwnersEditForm(mDataFlow, mValTran);
            frm.IsReadOnly = true;
            // Owning the dialog keeps it above the host window while ShowDialog blocks.
            frm.Owner = Window.GetWindow(this);
            frm.ShowDialog();
        }
    }
}
