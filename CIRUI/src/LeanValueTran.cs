using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using ZalteVex;
using FensaNia;
using CIRResources;

namespace CIRUI
{
    /// <summary>
    /// Holds the job being edited and its dependency list, saved as comma-separated job names.
    /// </summary>
    public class LeanValueTran
    {
        public CData_Job Job { get; set; }

        public string LeanInfo { get; set; } 
    }
}
