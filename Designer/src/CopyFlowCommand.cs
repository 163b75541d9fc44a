/*
 * Opens the flow-copy dialog window modally when the command runs; CanExecute returns true in
 * every case, and the constructor leaves the wait text empty.
 */
using FensaNia;

namespace Designer
{
    public class CopyFlowCommand : DesignerCommand
    {
        public CopyFlowCommand()
        {
            this.WaitText = "";
        }
        #region override
        protected override void RunWithReport()
        {
            Designer.UI.CopyFLowDialogWindow window = new Designer.UI.CopyFLowDialogWindow();
            window.ShowDialog();
        }

        public override bool CanExecute
        {
            get
            {
                return true;
            }
        }
        #endregion
    }
}
