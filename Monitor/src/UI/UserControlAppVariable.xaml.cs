/*
 * Shows the project-scope variables of a chosen application in a read-only grid. The constructor
 * binds the application list to the combo box, preselects the passed application by name, and
 * loads its variables at once. After that, changing the combo selection only records the new
 * application, and the grid reloads when the query button is clicked. Loading sends a 1104 request
 * through the shared CommInfo slots, then replaces the application's parameter container with the
 * PROJECT-scope entries from the reply.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlAppVariable.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlAppVariable : UserControl
    {
        ZalteVex.CData_App mCDataApp                         = null;

        public UserControlAppVariable(ZalteVex.CData_App _mCDataApp)
        {
            InitializeComponent();
            this.mCDataApp = _mCDataApp;

            this.dataGrid.IsReadOnly = true;
            comboBoxAppBind();
            if (this.mCDataApp != null) this.comboBoxApp.SelectedCIRText = this.mCDataApp.AppName;
            dataGridDatBind(this.mCDataApp);

            // Selection only updates the stored application, and the grid stays unchanged until a
            // query. A selection that is not a CData_App stores null, which the next query turns
            // into an empty grid.
            comboBoxApp.SelectionChanged       += (s, e) => { var param = (s as CIRUI.CIRComboBox).SelectedCIRItem as ZalteVex.CData_App;this.mCDataApp = param; };

        }

        private void buttonQuery_Click(object sender, RoutedEventArgs e)
        {
            FensaNia.CIRApplication.SetWait(true,sender);
            dataGridDatBind(this.mCDataApp);
            FensaNia.CIRApplication.SetWait(false, sender);
        }

        #region comboBox加载以及绑定
        private void comboBoxAppBind()
        {
            this.comboBoxApp.Items.Clear();
            this.comboBoxApp.DataBind(Global.ZalteVex.DataContainer_App.Open(), "AppName");
        }

        private void dataGridDatBind(ZalteVex.CData_App mDataApp)
        {
            dataGrid.ItemsSource = null;

            if (mDataApp == null) return;

            // Request and reply live in shared static CommInfo slots, so the request is cleared
            // and filled right before Run and the reply is read right after it.
            CIRComm.CommInfo.mSendInfo1104.clear();
            CIRComm.CommInfo.mSendInfo1104.svrid      = mDataApp.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo1104.appid      = mDataApp.AppID.ToString();
            CIRComm.CommInfo.mSendInfo1104.tccid      = string.Empty;
            CIRComm.CommInfo.mSendInfo1104.paraname   = string.Empty;
            CIRComm.CommInfo.mSendInfo1104.dataflag   = CIRComm.EDataEnvFlag.work;
            CIRComm.CIRAdapters.MAdapter1104.Run();
            // On failure an error is shown but processing continues: the parameter container is
            // still cleared and refilled from whatever list the reply holds.
            if (CIRComm.CommInfo.mRecvInfo1104.XYM != CIRComm.ERetCode.success)
            {
                FensaNia.CIRMessageBox.ShowError("获取工程变量信息失败，原因：" + CIRComm.CommInfo.mRecvInfo1104.retmsg);
            }

            // Clearing first makes repeated queries replace, not append to, the application's
            // parameters. For example, a reply with three entries, two of them PROJECT scope,
            // leaves two rows in the grid.
            mDataApp.DataContainer_AppPara.clear();
            if(CIRComm.CommInfo.mRecvInfo1104.list != null && CIRComm.CommInfo.mRecvInfo1104.list.Count > 0)
            {
                foreach (var item in CIRComm.CommInfo.mRecvInfo1104.list)
                {
                    if (item.ParaScope == ZalteVex.ParaScope.PROJECT) mDataApp.DataContainer_AppPara.Add(item);
                }
            }
            this.dataGrid.ItemsSource = mDataApp.DataContainer_AppPara.List;

        }
        #endregion

    }
}
