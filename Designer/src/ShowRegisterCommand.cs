/*
 * Shows the shared license form modally unless it is already visible, because calling ShowDialog
 * on a visible window throws.
 */
namespace Designer
{
    public class ShowRegisterCommand : DesignerCommand
    {
        public ShowRegisterCommand()
        {
            this.WaitText = "正在查看注册信息";
        }
        #region override
        protected override void RunWithReport()
        {
            if (!Global.LicForm.IsVisible)
                Global.LicForm.ShowDialog();
        }
        #endregion
    }
}
