using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.CustomUserControls
{
    /// <summary>
    /// CtlNodeResourceChart.xaml 的交互逻辑
    /// </summary>
    public partial class CtlNodeResourceChart : UserControl
    {
        /// <summary>
        /// The XAML draws one bar per item of the DataContext's Data (a CtlNodeResourceChartModel).
        /// </summary>
        public CtlNodeResourceChart()
        {
            InitializeComponent();
        }
    }
}
