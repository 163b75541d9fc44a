using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TimeWindow
{
    /// <summary>
    /// 统计图界面控制。
    /// </summary>
    public partial class TimeWindowTotal : UserControl
    {
        /// <summary>
        /// 构造 统计图界面控制 对象。
        /// </summary>
        public TimeWindowTotal()
        {
            // Code-behind holds no logic; the column chart is declared in XAML.
            InitializeComponent();
        }
    }
}
