using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using FensaNia;
using CIRComm;
using CIRUI;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.CtlNodeMoni
{
    /// <summary>
    /// CtlNodeMoniDetails.xaml 的交互逻辑
    /// </summary>
    public partial class CtlNodeMoniDetails : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this class adds no behaviour of its own.
        /// </summary>
        public CtlNodeMoniDetails()
        {
            InitializeComponent();
        }
    }
}
