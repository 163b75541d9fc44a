/*
 * Its empty override means that running it only changes the status bar text.
 */
using Monitor.UI;

namespace Monitor
{
    class ShowMonitorJobLabelCommand : CommandBase
    {
        public override void RunWithReport(object param)
        {
        }
    }
}
