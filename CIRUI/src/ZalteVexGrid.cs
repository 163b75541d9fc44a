/*
 * Helpers for reaching DataGrid rows and cells whose containers may not exist yet because of UI
 * virtualization, plus a Loaded handler that aligns text columns by the type of their bound
 * property. GetCell gets the row through GetRow, finds the row's DataGridCellsPresenter with the
 * depth-first GetVisualChild search, and asks it for the cell container, scrolling it into view
 * when it has not been generated. DataGridEvent.DataGrid_Loaded stores the grid in a field and
 * restyles its DataGridTextColumn columns.
 */
namespace CIRUI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// Data Grid Helper Class 
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// extension method to Get cell from DataGrid
        /// 获取单元格 若单元格为空 则获取行先后获取单元格
        /// </summary>
        /// <param name="dataGrid">数据表格控件</param>
        /// <param name="rowIndex">行数</param>
        /// <param name="columnIndex">列数</param>
        /// <returns>数据表格控件单元格</returns>
        public static DataGridCell GetCell(this DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            // May scroll the grid as a side effect when the row container has not been generated.
            var rowContainer = dataGrid.GetRow(rowIndex);

            if (rowContainer != null)
            {
                // The row template is applied first when its visual tree has not been generated yet.
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                if (presenter == null)
                {
                    // Forces the row's template so its presenter exists; if it is still missing
                    // afterwards the method returns null.
                    rowContainer.ApplyTemplate();
                    presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                }

                if (presenter == null)
                {
                    return null;
                }

                // try to get the cell but it may possibly be virtualized
                var cell = presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;

                if (cell == null)
                {
                    // now try to bring into view and retreive the cell
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[columnIndex]);
                    // The generator is queried again after scrolling the column into view; the
                    // result can still be null.
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }

                return cell;
            }

            return null;
        }

        /// <summary>
        /// extension method to get row from Datagrid 
        /// 获取行 若行为空 则滚动到该行后再获取
        /// </summary>
        /// <param name="dataGrid">数据表格控件</param>
        /// <param name="rowIndex">行号</param>
        /// <returns>数据表格控件行</returns>
        public static DataGridRow GetRow(this DataGrid dataGrid, int rowIndex)
        {
            DataGridRow rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);

            if (rowContainer == null)
            {
                // may be virtualized, bring into view and try again
                dataGrid.UpdateLayout();
                // UpdateLayout runs pending layout first, ScrollIntoView then realizes the row,
                // and the container is requested again; rowIndex must lie within Items for the
                // indexer.
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                rowContainer = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }

            return rowContainer;
        }

        /// <summary>
        /// 在给定对象的视线树中查找具有指定类型的子元素
        /// </summary>
        /// <typeparam name="T">视线类型</typeparam>
        /// <param name="parent">视线树中的父项</param>
        /// <returns>如果找到，返回子项目，否则返回null</returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first: each child is tested, then its own subtree, before the next sibling;
            // the first match is returned, or default(T), which is null because T is a reference
            // type.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;

                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }
    }

    /// <summary>
    /// DataGridEvent
    /// </summary>
    public class DataGridEvent
    {
        /// <summary>
        /// Holds the grid passed to the most recent DataGrid_Loaded call.
        /// </summary>
        DataGrid dg;

        /// <summary>
        /// 数值型文本数据对齐方式靠右
        /// </summary>
        /// <param name="dgt">数据表格控件</param>
        private void NumberToRight(DataGrid dgt)
        {
            foreach (DataGridColumn dc in dgt.Columns)
            {
                if (dc is DataGridTextColumn)
                {
                    DataGridTextColumn dgtc = dc as DataGridTextColumn;
                    // The column's binding is cast to Binding and its path is used as a property
                    // name on the item type.
                    string strBindingPath = (dgtc.Binding as System.Windows.Data.Binding).Path.Path;

                    if (!string.IsNullOrEmpty(strBindingPath))
                    {
                        Type type = null;

                        // DataContext is preferred over ItemsSource when both are set; the generic
                        // arguments of that object's runtime type are used, so a List<Order>
                        // yields Order.
                        if (dgt.DataContext != null)
                        {
                            type = dgt.DataContext.GetType();
                        }
                        else if (dgt.ItemsSource != null)
                        {
                            type = dgt.ItemsSource.GetType();
                        }

                        if (type == null)
                        {
                            continue;
                        }

                        Type[] types = type.GetGenericArguments();

                        if (types.Length > 0)
                        {
                            System.Reflection.PropertyInfo proInfo;

                            if ((proInfo = types[0].GetProperty(strBindingPath)) != null)
                            {
                                Type pType = proInfo.PropertyType;

                                // Example: a bound property of type double gets DG_TextRight,
                                // while decimal, long or string get DG_TextCenter; columns whose
                                // path matches no property keep their style.
                                if (pType == typeof(int) || pType == typeof(float) || pType == typeof(double))
                                {
                                    // The styles are looked up in application resources, not in
                                    // the grid's own resources.
                                    object newStyle = Application.Current.FindResource("DG_TextRight");
                                    dgtc.ElementStyle = newStyle as Style;
                                }
                                else
                                {
                                    object newStyle = Application.Current.FindResource("DG_TextCenter");
                                    dgtc.ElementStyle = newStyle as Style;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Datagrid Loaded Event
        /// </summary>
        /// <param name="sender">事件发送对象</param>
        /// <param name="e">事件参数</param>
        public void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            dg = sender as DataGrid;
            NumberToRight(dg);
        }
    }
}
