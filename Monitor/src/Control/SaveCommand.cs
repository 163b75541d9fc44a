/*
 * RunWithReport has an empty body; running this command changes nothing.
 */
using Monitor.UI;
using ZalteVex;
using CIRComm;
using CIRUI;
using WPF.MDI;

namespace Monitor.Control
{
    class SaveCommand:CommandBase
    {
        public override void RunWithReport(object param)
        {
        
        }



    }
}
