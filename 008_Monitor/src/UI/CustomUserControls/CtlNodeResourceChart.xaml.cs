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
        /// The XAML defines only an empty Grid; this class adds no content.
        /// </summary>
        public CtlNodeResourceChart()
        {
            InitializeComponent();
        }
    }
}
