/*
 * Changes a job's priority to a value entered in JobPriorityDialogWindow. Only the selected job is
 * used, never the parameter, and the 3302 request with flow id, job name and chosen priority is
 * sent only when the dialog returns true. A success reply stores the priority on the job as a
 * CAttrValue flagged vfSelf.
 */
using FensaNia;
using ZalteVex;
using CIRComm;
using Monitor.UI;

namespace Monitor.Control
{
    /// <summary>
    /// 修改优先级
    /// </summary>
    public class JobPriorityModifyCommand : CommandBase
    {
        public JobPriorityModifyCommand() {
            BeginText = "正在修改作业优先级...";
            EndText = "修改作业优先级成功";
        }

        public override void RunWithReport(object param)
        {
            ZalteVex.CData_Job job = CommandBase.SelectedJob;
            if (job == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            JobPriorityDialogWindow win = new JobPriorityDialogWindow(job);
            // ShowDialog returns a nullable bool, so a dialog closed with false or null goes to
            // the cancel branch.
            if (win.ShowDialog() == true)
            {
                CIRComm.CommInfo.mSendInfo3302.clear();
                CIRComm.CommInfo.mSendInfo3302.flowid = job.Parent.Parent.Parent.Parent.FlowID;
                CIRComm.CommInfo.mSendInfo3302.jobname = job.Name;
                CIRComm.CommInfo.mSendInfo3302.priority = win.Priority;
                CIRComm.CIRAdapters.MAdapter3302.Run();
                if (CommInfo.mRecvInfo3302.XYM != ERetCode.success)
                {
                    CIRMessageBox.ShowInfo(CommInfo.mRecvInfo3302.retmsg);
                    EndText = "修改作业优先级操作失败:" + CommInfo.mRecvInfo3302.retmsg;
                    return;
                }

                job.Priority = new ZalteVex.CAttrValue<int> { value = win.Priority, vflag = ZalteVex.EValueFlag.vfSelf };
                EndText = "修改作业优先级成功!";
            }
            else
            {
                this.EndText = "操作取消";
            }
        }

        /// <summary>
        /// Enabled only when the selected job's type is found: every non-system type qualifies, a
        /// system type only by name. For example a system type named "ftpget" gives true, any other
        /// system type name gives false, and an unknown type name disables the command.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            if (CommandBase.SelectedJob != null)
            {
                CData_JobType jt = Global.ZalteVex.DataContainer_JobType.GetByName(CommandBase.SelectedJob.TypeName);
                if (jt != null)
                {
                    //非系统作业完全可以修改
                    if (!jt.IsSysType) return true;
                    else
                    {
                        //系统作业
                        return jt.TypeName == "include"
                            || jt.TypeName == "ftpget"
                            || jt.TypeName == "ftpput"
                            || jt.TypeName == "begin"
                            || jt.TypeName == "end";
                    }
                }
            }
            return false;
        }
    }
}
