using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.ScheduleDistribute
{
    /// <summary>
    /// 柱状图界面控制。
    /// </summary>
    public partial class ScheduleDistributeBar : UserControl
    {
        /// <summary>
        /// 构造 柱状图界面控制 对象。
        /// </summary>
        public ScheduleDistributeBar()
        {
            // Code-behind holds no logic; the column chart is declared in XAML.
            InitializeComponent();
        }
    }
}
