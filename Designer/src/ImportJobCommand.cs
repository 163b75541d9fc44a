/*
 * Opens the job import dialog modally, passing it null, with an empty wait text; the command is
 * always enabled.
 */
namespace Designer
{
    /// <summary>
    /// 导入作业
    /// </summary>
    public class ImportJobCommand : DesignerCommand
    {
        public ImportJobCommand()
        {
            this.WaitText = "";
        }

        protected override void DoReportWork()
        {
            Designer.UI.ImportJobDialogWindow form = new UI.ImportJobDialogWindow(null);
            form.ShowDialog();
        }

        public override bool CanExecute
        {
            get
            {
                return true;
            }
        }
    }
}
