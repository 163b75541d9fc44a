/*
 * Closes the dock manager's active document, but only when it is a module designer or a variable
 * editor; any other active content is left alone.
 */
namespace Designer
{
    /// <summary>
    /// 关闭单个文档命令
    /// </summary>
    public class CloseOneDocumentCommand : DesignerCommand
    {
        #region 构造方法

        public CloseOneDocumentCommand()
        {
            this.WaitText = "正在关闭文档...";
        }

        #endregion 构造方法

        #region 执行

        protected override void RunWithReport()
        {
            // CanExecute tests only the host's item count, not the active document, so this can
            // run when the active document is neither type and then does nothing.
            var activeDocment = Global.MainForm.dockManager.ActiveDocument;
            if (activeDocment is DocumentContentModulDesigner)
            {
                (activeDocment as DocumentContentModulDesigner).Close();
            }
            else if (activeDocment is DocumentContentEditVariable)
            {
                (activeDocment as DocumentContentEditVariable).Close();
            }
        }

        #endregion 执行

        public override bool CanExecute
        {
            get
            {
                return Global.MainForm.DocumentHost.Items.Count > 0;
            }
        }
    }
}
