/*
 * A Grid whose row and column definitions are created once, in the constructor. It can place its
 * existing children into those cells in row order or column order. CreateTable reads rows, cols,
 * rowHeight and colWidth, and RowHeight and ColWidth are read nowhere else. Children must be added
 * before AutoHorizontal or AutoVertical is called, since each call positions only the current
 * children.
 */
using System.Windows;
using System.Windows.Controls;
using FensaNia;
namespace Monitor.UI
{
    public class MonitorGrid : Grid
    {
        #region 构造
        /// <summary>
        /// A positive value is applied as a fixed pixel height to each row that CreateTable
        /// creates; zero or less keeps the default sizing.
        /// </summary>
        private int rowHeight;
        private int colWidth;
        public int RowHeight
        {
            get { return rowHeight; }
            set { rowHeight = value; }
        }
        public int ColWidth
        {
            get { return colWidth; }
            set { colWidth = value; }
        }
        /// <summary>
        /// 构造默认的网格布局
        /// </summary>
        public MonitorGrid()
        {
            // Default layout is a single 1 by 1 cell.
            rows = 1;
            cols = 1;
            CreateTable();
        }
        /// <summary>
        /// 构造行固定列自动增加的网格布局
        /// </summary>
        /// <param name="_rows">行</param>
        public MonitorGrid(int _rows)
        {
            // Zero rows is allowed and creates no RowDefinitions; there is always one column.
            if (_rows < 0)
            {
                throw new CIRException("行不能小于零");
            }
            rows = _rows;
            cols = 1;
            CreateTable();
        }
        /// <summary>
        /// 构造指定行指定列的网格布局
        /// </summary>
        /// <param name="_rows">行</param>
        /// <param name="_cols">列</param>
        public MonitorGrid(int _rows, int _cols)
        {
            // Rows are checked before columns, so a negative _rows throws even when _cols is also
            // bad.
            if (_rows < 0)
            {
                throw new CIRException("行不能小于零");
            }
            rows = _rows;
            if (_cols < 0)
            {
                throw new CIRException("列不能小于零");
            }
            cols = _cols;
            CreateTable();
        }
        #endregion

        private int rows;
        private int cols;

        /// <summary>
        /// 创建Grid网格布局
        /// </summary>
        private void CreateTable()
        {
            //创建行
            for (int i = 0; i < rows; i++)
            {
                RowDefinition rowDefinition = new RowDefinition();
                // Zero or negative leaves the row at Grid's default height.
                if (rowHeight > 0)
                {
                    rowDefinition.Height = new GridLength(rowHeight);
                }
                RowDefinitions.Add(rowDefinition);
            }
            //创建列
            for (int i = 0; i < cols; i++)
            {
                ColumnDefinition columnDefinition = new ColumnDefinition();
                if (colWidth > 0)
                {
                    columnDefinition.Width = new GridLength(colWidth);
                }
                ColumnDefinitions.Add(columnDefinition);
            }
        }
        /// <summary>
        /// 自动横向布局，依次从左往右排列
        /// </summary>
        public void AutoHorizontal()
        {
            int modelRow = 0;
            int modelCol = 0;
            // Fills across, then down: with cols 3, five children go to cells (0,0), (0,1), (0,2),
            // (1,0), (1,1). Row indices are not capped at rows.
            foreach (UIElement control in Children)
            {
                control.SetValue(Grid.RowProperty, modelRow);
                control.SetValue(Grid.ColumnProperty, modelCol);
                // With cols 0 this never matches, so every child lands in row 0 with an increasing
                // column index.
                if (cols == modelCol + 1)
                {
                    modelRow += 1;
                    modelCol = 0;
                    continue;
                }
                modelCol += 1;
            }
        }
        /// <summary>
        /// 自动纵向布局，根据列定义，逐列依次从上往下排列
        /// </summary>
        public void AutoVertical()
        {
            int modelRow = 0;
            int modelCol = 0;
            // Fills down, then across: with rows 2, five children go to cells (0,0), (1,0), (0,1),
            // (1,1), (0,2). Column indices are not capped at cols.
            foreach (UIElement control in Children)
            {
                control.SetValue(Grid.RowProperty, modelRow);
                control.SetValue(Grid.ColumnProperty, modelCol);
                if (rows == modelRow + 1)
                {
                    modelCol += 1;
                    modelRow = 0;
                    continue;
                }
                modelRow += 1;
            }
        }
    }
}
