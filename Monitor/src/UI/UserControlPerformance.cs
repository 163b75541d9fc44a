/*
 * MDI window titled for scheduling performance analysis that sets no content of its own.
 */
using CIRComm;
using FensaNia;
using System.Windows;
using System.Windows.Controls;


namespace Monitor.UI
{
    public class UserControlPerformance : MdiCommonWind
    {
        public UserControlPerformance()
            : base("调度性能分析")
        {

        }

    }
}
