/*
 * Shows the shared Global.LicForm modally; Activate runs only after ShowDialog returns, that is,
 * once the form has closed.
 */
namespace Designer
{
    public class ShowWeChatRegisterCommand : DesignerCommand
    {
        public ShowWeChatRegisterCommand()
        {
            this.WaitText = "正在查看授权信息";
        }
        #region override
        protected override void RunWithReport()
        {
            Global.LicForm.ShowDialog();
            Global.LicForm.Activate();
        }
        #endregion
    }
}
