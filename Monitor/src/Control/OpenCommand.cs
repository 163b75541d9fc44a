/*
 * The RunWithReport override is empty; running this command has no effect.
 */
using Monitor.UI;
using System.Windows;
using CIRComm;
using WPF.MDI;

namespace Monitor.Control
{
    class OpenCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
          
        }
    }
}
