/*
 * Opens the attribute dialog for a job, taken from the parameter or else from the current
 * selection, and shows an alert when neither gives a job. CanExecute checks the same two sources.
 */
using FensaNia;
using ZalteVex;
using Monitor.UI;

namespace Monitor
{
    public class ShowJobAttributeCommand : CommandBase
    {
        #region - 内部方法 -
        /// <summary>
        /// 运行此命令并给出运行消息
        /// </summary>
        /// <param name="param"></param>
        public override void RunWithReport(object param)
        {
            //得到要操作的对象
            CData_Job job = (param as CData_Job) ?? SelectedJob;
            if (job == null)
            {
                CIRMessageBox.ShowAlert("找不到作业，可能已删除或未编译！");
                return;
            }

            //打开窗口显示对象属性
            JobAttributeDialogWindow attributeWindow = new JobAttributeDialogWindow(job);
            // ShowDialog is modal, so the command returns only after the dialog closes.
            attributeWindow.ShowDialog(); //以对话框形式显示
        }

        /// <summary>
        /// 使用该方法来过滤界面事件，返回为True表示此命令可用
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            return SelectedJob != null || parameter is CData_Job;
        } 
        #endregion
    }
}
