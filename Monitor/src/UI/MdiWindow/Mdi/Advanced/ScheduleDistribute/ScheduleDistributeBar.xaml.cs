/*
 * Hosts a bar chart whose DataContext is expected to be a ColumnBarModel, and turns a double-click
 * into that model's command with the selected bar as parameter.
 */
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
            InitializeComponent();
        }

        /// <summary>
        /// 双击柱子：执行柱状图数据的双击命令，参数为该柱
        /// </summary>
        private void barChart_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Monitor.Model.ColumnBarModel model = DataContext as Monitor.Model.ColumnBarModel;
            // Does nothing if the context is another type, the model has no command, or no bar is
            // selected.
            if (model != null && model.DoubleClickCommand != null && barChart.SelectedItem != null)
                model.DoubleClickCommand.Execute(barChart.SelectedItem);
        }
    }
}
