/*
 * A read-only grid built in code whose rows are the List property of its DataContext; its eight
 * text columns each bind one property of a row by name.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TopCost
{
    /// <summary>
    /// 选中作业的历史运行记录（DataContext 为 TopCostGridViewModel）
    /// </summary>
    public class TopCostGrid : UserControl
    {
        public TopCostGrid()
        {
            // With CanUserAddRows off, the grid shows no blank new-item row at the end.
            DataGrid grid = new DataGrid() { AutoGenerateColumns = false, IsReadOnly = true, CanUserAddRows = false };
            // The path is resolved against the DataContext inherited by the grid, so a new
            // DataContext swaps all the rows.
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("List"));
            AddColumn(grid, "序号", "RN");
            AddColumn(grid, "容器", "TccName");
            AddColumn(grid, "作业", "JobName");
            AddColumn(grid, "执行代理", "RunAgent");
            AddColumn(grid, "开始时间", "BeginTime");
            AddColumn(grid, "结束时间", "EndTime");
            AddColumn(grid, "耗时(秒)", "CostTime");
            AddColumn(grid, "耗时比例(%)", "Progress");
            Content = grid;
        }

        private static void AddColumn(DataGrid grid, string header, string path)
        {
            grid.Columns.Add(new DataGridTextColumn() { Header = header, Binding = new Binding(path) });
        }
    }
}
