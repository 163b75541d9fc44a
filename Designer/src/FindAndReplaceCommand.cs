/*
 * Shows the docked find-and-replace content, which searches across documents, as a floating window
 * of the main dock manager. The command does nothing else.
 */
namespace Designer
{
    /// <summary>
    /// 所有文档查找替换命令
    /// </summary>
    class FindAndReplaceCommand : DesignerCommand
    {
        #region 构造方法

        public FindAndReplaceCommand()
        {
            this.WaitText = "正在查找...";
        }
        #endregion

        #region 执行

        protected override void RunWithReport()
        {
            Global.MainForm.MAvalonDockCtl.MDockableContentFindAndReplace.ShowAsFloatingWindow(Global.MainForm.dockManager, true);
        }
        #endregion 执行
    }
}
