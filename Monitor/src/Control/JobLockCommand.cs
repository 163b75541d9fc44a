/*
 * Commands that act on a single job: lock, re-run and skip. Each takes the job from the parameter,
 * or else the selected job. The controller ID and AppID come from the job's sixth ancestor and the
 * FlowID from its fourth. Each then fills a shared CommInfo send object, calls the matching
 * adapter's Run() and checks XYM on the receive object. Re-run and skip ask for confirmation
 * first; lock does not, and only lock changes the local job on success.
 */
using Monitor.UI;
using CIRUI;
using ZalteVex;
using CIRComm;
using FensaNia;
using Monitor;
using System.Windows.Controls;

namespace Monitor.Control
{
    /// <summary>
    /// 锁定作业
    /// </summary>
    public class JobLockCommand : CommandBase
    {
        /// <summary>
        /// 空参构造器
        /// </summary>
        public JobLockCommand()
        {
            // Default texts; RunWithReport replaces EndText with the text for its outcome.
            this.BeginText = "正在锁定作业...";
            this.EndText = "锁定作业成功";
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            // A parameter that is not a CData_Job falls back to SelectedJob; with neither, an
            // alert shows and nothing is sent.
            CData_Job data = param as CData_Job;
            if (data == null)
                data = SelectedJob;
            if (data == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            // The shared send object is cleared before it is filled. Four levels up is the job's
            // flow, as JobSkipCommand.CanExecute types it, and six levels up is the node holding
            // CtlNode and AppID.
            CommInfo.mSendInfo3205.clear();
            CommInfo.mSendInfo3205.svrid = data.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3205.appid = data.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo3205.flowid = data.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3205.jobname = data.Name;

            CommInfo.mSendInfo3205.modulname = data.ModulName;
            // Lock sends flag as the string "1", while re-run sends its flag as the integer 0.
            CommInfo.mSendInfo3205.flag = "1";
            CIRAdapters.MAdapter3205.Run();

            // Only a success code marks the job paused locally; any other code shows retmsg and
            // leaves IsPause unchanged.
            if (CommInfo.mRecvInfo3205.XYM == ERetCode.success)
            {
                data.IsPause = true;
                this.EndText = "锁定作业操作成功";
            }
            else
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3205.retmsg);
                this.EndText = "锁定作业操作失败";
            }
        }

        /// <summary>
        /// 是否接收命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            // A parameter that is not a job falls back to the selected job, like the 'as'
            // used in RunWithReport.
            return ((parameter as CData_Job) ?? SelectedJob) != null;
        }
    }

    /// <summary>
    /// 重运行作业
    /// </summary>
    public class JobReRunCommand : CommandBase
    {
        /// <summary>
        /// 空参构造器
        /// </summary>
        public JobReRunCommand()
        {
            this.BeginText = "正在运行作业...";
            this.EndText = "运行作业成功";
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            // Re-run confirms with the user, then sends the 3203 request with flag 0; on success
            // it only sets EndText and changes no local job state.
            CData_Job data = param as CData_Job;
            if (data == null)
                data = SelectedJob;
            if (data == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            if (CIRMessageBox.ShowConfirm(string.Format("确定要运行作业 {0} ?", data.Name)) == System.Windows.MessageBoxResult.No)
            {
                this.EndText = "操作取消";
                return;
            }

            CommInfo.mSendInfo3203.clear();
            CommInfo.mSendInfo3203.svrid = data.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3203.appid = data.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo3203.flowid = data.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3203.jobname = data.Name;
            CommInfo.mSendInfo3203.modulname = data.ModulName;
            CommInfo.mSendInfo3203.flag = 0;
            CIRAdapters.MAdapter3203.Run();

            if (CommInfo.mRecvInfo3203.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3203.retmsg);
                this.EndText = "运行作业操作失败:" + CommInfo.mRecvInfo3203.retmsg;
                return;
            }
            this.EndText = "运行作业成功";
        }

        /// <summary>
        /// 是否可以操作命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            // Disabled when there is no job, for group nodes, and for jobs whose TypeName equals
            // "include" exactly; string == compares case-sensitively.
            CData_Job data = parameter as CData_Job;
            if (data == null)
                data = SelectedJob;
            if (data == null)
                return false;
            if (data.NodeAttr == EJobNodeAttr.jnaGroupNode ||
                data.TypeName == "include")
                return false;
            return true;
        }
    }

    /// <summary>
    /// 强制通过作业
    /// </summary>
    public class JobSkipCommand : CommandBase
    {
        /// <summary>
        /// 空参构造器
        /// </summary>
        public JobSkipCommand()
        {
            this.BeginText = "正在强制通过作业...";
            this.EndText = "作业强制通过成功";
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            // Skip confirms, then sends the 3204 request, which has no flag field; on success only
            // EndText changes.
            CData_Job data = param as CData_Job;
            if (data == null)
                data = SelectedJob;
            if (data == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            if (CIRMessageBox.ShowConfirm(string.Format("确定要强制通过作业 {0} ?", data.Name)) == System.Windows.MessageBoxResult.No)
            {
                this.EndText = "操作取消";
                return;
            }

            CommInfo.mSendInfo3204.clear();
            CommInfo.mSendInfo3204.svrid = data.Parent.Parent.Parent.Parent.Parent.Parent.CtlNode.CtlID;
            CommInfo.mSendInfo3204.appid = data.Parent.Parent.Parent.Parent.Parent.Parent.AppID;
            CommInfo.mSendInfo3204.flowid = data.Parent.Parent.Parent.Parent.FlowID;
            CommInfo.mSendInfo3204.jobname = data.Name;
            CommInfo.mSendInfo3204.modulname = data.ModulName;
            CIRAdapters.MAdapter3204.Run();

            if (CommInfo.mRecvInfo3204.XYM != ERetCode.success)
            {
                CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3204.retmsg);
                this.EndText = "作业强制通过操作失败:" + CommInfo.mRecvInfo3204.retmsg;
                return;
            }
            this.EndText = "作业强制通过成功!";
        }

        /// <summary>
        /// 是否可以操作命令
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            CData_Job data = parameter as CData_Job;
            if (data == null)
                data = SelectedJob;
            if (data == null)
                return false;

            // Skip is offered only when the job's flow has MFlowType ETCCType.Flow; any other flow
            // type disables it, as does having no job.
            CData_Flow flow = data.Parent.Parent.Parent.Parent;
            if (flow.MFlowType != ETCCType.Flow)
                return false;
            return true;
        }
    }
}
