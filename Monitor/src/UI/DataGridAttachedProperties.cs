/*
 * Defines an attached bool property. When it is set true on a DataGrid, the grid's MaxHeight is
 * bound on Loaded to its visual parent's ActualHeight, so the grid grows with its rows up to the
 * parent's height and scrolls beyond that.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Monitor.UI
{
    /// <summary>
    /// 表格附加属性：AutoFillDataGridHeight 为 True 时表格高度以所在容器的高度为上限，行多时滚动
    /// </summary>
    public static class DataGridAttachedProperties
    {
        public static readonly DependencyProperty AutoFillDataGridHeightProperty = DependencyProperty.RegisterAttached(
            "AutoFillDataGridHeight", typeof(bool), typeof(DataGridAttachedProperties), new PropertyMetadata(false, OnAutoFillChanged));

        public static bool GetAutoFillDataGridHeight(DependencyObject d)
        {
            return (bool)d.GetValue(AutoFillDataGridHeightProperty);
        }

        public static void SetAutoFillDataGridHeight(DependencyObject d, bool value)
        {
            d.SetValue(AutoFillDataGridHeightProperty, value);
        }

        private static void OnAutoFillChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataGrid grid = d as DataGrid;
            // Non-grids and false values do nothing. Setting false later does not remove a binding
            // already made.
            if (grid == null || !(bool)e.NewValue)
                return;
            // The parent is looked up in Loaded because the visual tree is connected by then.
            // Loaded can fire again after re-parenting, which rebinds the height to the new
            // parent.
            grid.Loaded += (s, a) =>
            {
                FrameworkElement parent = VisualTreeHelper.GetParent(grid) as FrameworkElement;
                if (parent != null)
                    grid.SetBinding(FrameworkElement.MaxHeightProperty, new Binding("ActualHeight") { Source = parent });
            };
        }
    }
}
