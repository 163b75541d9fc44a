/*
 * Holds a job paired with a free-form FTMS information string, passed as one value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using ZalteVex;
using FensaNia;
using CIRResources;

namespace CIRUI
{
    public class FTMSValueTran
    {
        public CData_Job Job { get; set; }

        public string FTMSInfo { get; set; } 
    }
}
