/*
 * With an empty override, executing this only cycles the status bar texts.
 */
using Monitor.UI;

namespace Monitor
{
    public class ShowMonitorTotalCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
        }
    }
}
