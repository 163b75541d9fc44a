/*
 * Closes the main window if one exists; when Global.MainForm is null the command does nothing.
 */
namespace Designer
{
    /// <summary>
    /// 关闭MDI主窗体
    /// </summary>
    public class SystemCloseCommand : DesignerCommand
    {
        #region override
        public override void Run()
        {
            if (Global.MainForm != null)
                Global.MainForm.Close();
        }
        #endregion
    }
}
