/*
 * Fills the text boxes with a job's attributes once, in the constructor. When its button is
 * clicked, it opens the run-parameter editor in read-only mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CIRUI;
using ZalteVex;
using CIRComm;
using FensaNia;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlBaseAttribute.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlBaseAttribute : UserControl
    {
        #region 全局变量
        CData_Job job;
        #endregion

        #region 构造函数
        public UserControlBaseAttribute(CData_Job mCDataJob)
        {
            InitializeComponent();
            job = mCDataJob;
            // The node number shown beside the job name comes from the last 1121 reply held in
            // CommInfo, not from the job, so it reflects whichever request ran before.
            RecvInfo1121 info = CommInfo.mRecvInfo1121;
            this.txtAgentID.Text                = job.AgentID.value;
            this.txtHostUser.Text               = job.HostUser.value;
            // The application ID is read six Parent levels above the job and the flow ID four
            // levels above it. Any null level along either chain throws here.
            this.txtAppName.Text                = string.Format("{0}【{1}】", job.AppName, job.Parent.Parent.Parent.Parent.Parent.Parent.AppID);
            this.txtDesc.Text                   = job.Desc;
            this.txtExpPara.Text                = job.ExpPara.value;
            this.txtFlowName.Text               = string.Format("{0}【{1}】", job.FlowName, job.Parent.Parent.Parent.Parent.FlowID);
            this.txtModulName.Text              = job.ModulName;
            this.txtName.Text                   = string.Format("{0}【{1}】", job.Name, info.iNodeNo);
            this.txtPara.Text                   = job.Para.value;
            this.txtProgName.Text               = job.ProgName;
            this.txtTypeName.Text               = job.TypeName;
            this.txtPrevShell.Text              = job.PrevShell;
            this.txtNextShell.Text              = job.NextShell;
        }
        #endregion

        #region 点击命令按钮弹出相应的配置框
        private void txtBtnRunPara_ButtonClick(object sender, EventArgs e)
        {
            // A null Para value is passed to the editor as an empty string, together with the full
            // control-node list.
            FormFTMSEdit fTMSEdit = new FormFTMSEdit(new FTMSValueTran()
            {
                Job = job,
                FTMSInfo = job.Para.value != null ? job.Para.value : string.Empty
            }, Global.ZalteVex.DataContainer_CtlNode.List);
            fTMSEdit.IsReadOnly = true;
            // Owner is the window hosting this control, so the modal editor belongs to it.
            // GetWindow returns null when the control is not inside a window.
            fTMSEdit.Owner = Window.GetWindow(this);
            fTMSEdit.ShowDialog();
        }
        #endregion
    }
}
