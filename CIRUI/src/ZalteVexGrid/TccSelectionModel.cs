/*
 * Pairs a flow object with a settable selection flag.
 */
using System.Windows;

namespace CIRUI.ZalteVexGrid
{
    public class TccSelectionModel
    {
        public ZalteVex.CData_Flow Tcc { set; get; }
        public bool IsSelected { get; set; }
    }
}
