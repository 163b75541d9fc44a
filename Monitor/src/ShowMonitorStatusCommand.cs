/*
 * Running this command does no work beyond the status bar text updates.
 */
using Monitor.UI;

namespace Monitor
{
    class ShowMonitorStatusCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
        }
    }
}
