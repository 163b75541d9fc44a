/*
 * Fills the running-status fields for a job from the record in CommInfo.mRecvInfo1121, not from
 * the job passed in; the job is used only to decide whether the cycle count is shown.
 */
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using FensaNia;
using CIRComm;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlRunningStatus.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlRunningStatus : UserControl
    {
        private CData_Job mCDataJob;
        public UserControlRunningStatus(CData_Job mCDataJob)
        {
            InitializeComponent();
            this.mCDataJob = mCDataJob;
            RecvInfo1121 mRecv1121 = CommInfo.mRecvInfo1121;
            txtAvgCostTime.Text = mRecv1121.lAverageTC;
            // Empty or null begin and end times leave their fields as designed; non-empty ones go
            // through base_GetSvrDateTime before formatting.
            if (!string.IsNullOrEmpty(mRecv1121.szBeginTime))
            {
             
                txtBeginTime.Text = PubBase.base_GetSvrDateTime(mRecv1121.szBeginTime).ToString("yyyy/MM/dd HH:mm:ss");
            }
            txtCtlBatch.Text = mRecv1121.szCtlBatch;
            txtCurrCostTime.Text = mRecv1121.currtc;
            if (!string.IsNullOrEmpty(mRecv1121.szEndTime))
            {
                txtEndTime.Text = PubBase.base_GetSvrDateTime(mRecv1121.szEndTime).ToString("yyyy/MM/dd HH:mm:ss");
            }
            txtLastCostTime.Text = mRecv1121.lLastTC;
            txtReNum.Text = mRecv1121.iReNum;
            txtRunAgent.Text = mRecv1121.szRunAgent;
            txtRunMsg.Text = mRecv1121.szRunMsg;
            txtRunResult.Text = mRecv1121.iRunResult;
            if (!string.IsNullOrEmpty(mRecv1121.iRunState))
            {
                // The state text is parsed as an integer, cast to EJobRunState, mapped to a
                // monitor state and shown by its description; int.Parse throws on non-numeric
                // text.
                txtRunState.Text = MoniStateConvert.ConvertJobStateToMoniState((ZalteVex.EJobRunState)int.Parse(mRecv1121.iRunState)).GetDescription();
            }
            // Any value other than "0", null included, shows the split count.
            if (mRecv1121.issplite != "0")
            {
                txtSplitCount.Text = mRecv1121.splitecount;
            }
            txtCycleCount.Text = mRecv1121.iOKNum;

            // Walks four levels up from the job; when that ancestor's MFlowType is Flow, the cycle
            // label and count are hidden but keep their layout space.
            if (this.mCDataJob.Parent.Parent.Parent.Parent.MFlowType == ETCCType.Flow)
            {
                txtCycleLabel.Visibility = Visibility.Hidden;
                txtCycleCount.Visibility = Visibility.Hidden;
            }

        }
    }
}
