/*
 * Shows the batch job conversion window at 840 by 560, and its content depends only on whether a
 * flow is given: null shows the batch import control, any flow shows the single job import
 * control.
 */
using System.Windows;
using ZalteVex;
using CIRUI;

namespace Designer.UI
{
    /// <summary>
    /// 批量作业转换窗口包装类
    /// </summary>
    public class ImportJobDialogWindow : CIRWindowBase
    {
        /// <summary>
        /// 初始化批量作业转换窗口界面
        /// </summary>
        /// <param name="flow">流程</param>
        public ImportJobDialogWindow(CData_Flow flow)
            : base("批量作业转换")
        {
            Width = 840;
            Height = 560;
            if (flow == null)
            {
                Content = new DialogWindow.ImportJob.UserControlBatchImport();
            }
            else
            {
                Content = new DialogWindow.ImportJob.UserControlImportJob();
            }
        }
    }
}
