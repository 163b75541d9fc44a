/*
 * Refreshes the resource tree control in the dock panel through RunWithReport, using the wait text
 * set in the constructor.
 */
using FensaNia;

namespace Designer
{
    public class ResourceTreeRefreshCommand : DesignerCommand
    {
        public ResourceTreeRefreshCommand()
        {
            this.WaitText = "正在刷新...";
        }
        #region override
        protected override void RunWithReport()
        {
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.Refresh();
        }
        #endregion
    }
}
