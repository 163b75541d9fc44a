/*
 * Deletes the job selected in the active module designer after a check-out test and user
 * confirmation, and passes true as the second argument of the job container's Delete. CanExecute
 * enables the command only when a module with a job container is active, its flow is checked out,
 * and the selected job is neither begin nor end.
 */
using ZalteVex;
using FensaNia;

namespace Designer
{
    /// <summary>
    /// 删除单个作业及组为空命令
    /// </summary>
    public class DeleteOneJobWithEmptyGroupCommand : DesignerCommand
    {
        #region 构造方法

        public DeleteOneJobWithEmptyGroupCommand()
        {
            this.WaitText = "正在删除作业...";
        }

        #endregion 构造方法

        #region 执行

        protected override void RunWithReport()
        {
            if (Global.MainForm.dockManager.ActiveContent is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner content = Global.MainForm.dockManager.ActiveContent as DocumentContentModulDesigner;
                if (content.MDataModul == null) return;
                if (content.MDataModul.DataContainer_Job == null) return;
                // The flow that owns the module is two Parent steps up. A flow that is not checked
                // out gets an alert.
                if (!content.MDataModul.Parent.Parent.IsCheckOut)
                {
                    CIRMessageBox.ShowAlert(string.Format("容器{0}未签出,不能删除!", content.MDataModul.Parent.Parent.FlowName));
                    return;
                }
                CData_Job mCData_Job = content.MDataModul.DataContainer_Job.SelectedJob;
                // Precondition: SelectedJob is set. CanExecute requires a non-null job before it
                // enables the command.
                if (CIRMessageBox.ShowConfirm("是否确定删除:" + mCData_Job.Name + "?") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
                content.MDataModul.DataContainer_Job.Delete(mCData_Job, true);
            }
        }

        #endregion 执行

        public override bool CanExecute
        {
            get
            {
                DocumentContentModulDesigner content = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                // DataContainer_Job must also be non-null before SelectedJob is read.
                if (content != null && content.MDataModul != null && content.MDataModul.DataContainer_Job != null
                    && content.MDataModul.Parent.Parent.IsCheckOut)
                {
                    CData_Job mCData_Job = content.MDataModul.DataContainer_Job.SelectedJob;
                    if (mCData_Job != null
                        && mCData_Job.TypeName != "begin" && mCData_Job.TypeName != "end")
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
