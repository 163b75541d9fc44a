/*
 * RunWithReport only forwards to CommandBase, adding no behavior of its own.
 */
using Monitor.UI;
using CIRUI;

namespace Monitor.Control
{
    class ToBigCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
            base.RunWithReport(param);
        }
    }
}
