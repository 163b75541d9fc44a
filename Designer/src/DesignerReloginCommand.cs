/*
 * Re-logs in by running the shared system re-login command.
 */
namespace Designer
{
    public class DesignerReloginCommand : DesignerCommand
    {
        public override void Run()
        {
            Commands.CMDSystemReLogin.Run();
        }
    }
}
