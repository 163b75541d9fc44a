/*
 * Deletes the job selected in the active module designer and passes false as the second argument
 * of the job container's Delete. CanExecute enables the command only when the module's flow is
 * checked out and a job other than begin or end is selected.
 */
using ZalteVex;
using FensaNia;

namespace Designer
{
    /// <summary>
    /// 删除单个作业命令
    /// </summary>
    public class DeleteOneJobCommand : DesignerCommand
    {
        #region 构造方法

        public DeleteOneJobCommand()
        {
            this.WaitText = "正在删除作业...";
        }

        #endregion 构造方法

        #region 执行

        protected override void RunWithReport()
        {
            // Run reads ActiveContent, while CanExecute reads ActiveDocument. Run repeats the null
            // and check-out tests and shows an alert when the flow is not checked out.
            if (Global.MainForm.dockManager.ActiveContent is DocumentContentModulDesigner)
            {
                DocumentContentModulDesigner content = Global.MainForm.dockManager.ActiveContent as DocumentContentModulDesigner;
                if (content.MDataModul == null) return;
                if (content.MDataModul.DataContainer_Job == null) return;
                if (!content.MDataModul.Parent.Parent.IsCheckOut)
                {
                    CIRMessageBox.ShowAlert(string.Format("容器{0}未签出,不能删除!", content.MDataModul.Parent.Parent.FlowName));
                    return;
                }
                // Precondition: a job is selected. CanExecute requires one before it enables the
                // command.
                CData_Job mCData_Job = content.MDataModul.DataContainer_Job.SelectedJob;
                if (CIRMessageBox.ShowConfirm("是否确定删除:" + mCData_Job.Name + "?") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
                content.MDataModul.DataContainer_Job.Delete(mCData_Job, false);
            }
        }

        #endregion 执行

        public override bool CanExecute
        {
            get
            {
                DocumentContentModulDesigner content = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                if (content != null && content.MDataModul != null && content.MDataModul.Parent.Parent.IsCheckOut)
                {
                    CData_Job mCData_Job = content.MDataModul.DataContainer_Job.SelectedJob;
                    // A selected job whose TypeName is begin or end keeps the command disabled.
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
