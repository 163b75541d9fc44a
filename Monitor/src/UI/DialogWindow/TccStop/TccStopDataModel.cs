/*
 * Holds a CData_Flow controller together with a settable IsSelected flag.
 */
using ZalteVex;

namespace Monitor.UI.DialogWindow.TccStop
{
    public class TccStopDataModel
    {
        public bool IsSelected { get; set; }
        public CData_Flow Tcc { get; set; }
    } //end class
}
