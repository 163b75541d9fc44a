/*
 * Logs off by running the shared system log-off command.
 */
namespace Designer
{
    public class DesignerLoginOffCommand : DesignerCommand
    {
        public override void Run()
        {
            Commands.CMDSystemLoginoff.Run();
        }
    }
}
