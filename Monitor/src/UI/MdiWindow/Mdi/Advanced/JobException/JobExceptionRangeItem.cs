/*
 * Builds one ranked row of a job exception list by placing elements straight into a parent Grid.
 * The constructor puts a rank badge, a title, a bar grid and an error count into columns 0 to 3 of
 * the given row, then fills each one and attaches one shared context menu. The control itself is
 * not added to the parent; it only keeps references to those elements. A left click on the title
 * or bar, or opening the menu, raises Click. SetWidth sets the bar's length, and IsSelected bolds
 * the title.
 */
using ZalteVex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.JobException
{
    public class JobExceptionRangeItem : UserControl
    {
        /// <summary>
        /// This record supplies TccName and JobName for the title, tooltip and menu lookup, and
        /// ErrCount for the count cell.
        /// </summary>
        private CDataTopException mData ;
        public CDataTopException Data
        {
            get { return mData; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        private Border numberbox;
        /// <summary>
        /// 标题
        /// </summary>
        private TextBlock txtTitle;
        /// <summary>
        /// 内容面板
        /// </summary>
        private Grid center;
        /// <summary>
        /// 右边面板
        /// </summary>
        private Border right;
        /// <summary>
        /// 序号
        /// </summary>
        private TextBlock num;

        /// <summary>
        /// 指标面板
        /// </summary>
        private DockPanel mBox;
        /// <summary>
        /// 指标列
        /// </summary>
        private ColumnDefinition mColumnContent;
        /// <summary>
        /// 空白列
        /// </summary>
        private ColumnDefinition mColumnEmpty;

        public string Title
        {
            get { return txtTitle.Text; }
        }

        /// <summary>
        /// 当前行是否被选中
        /// </summary>
        public bool IsSelected
        {
            // The property can only be set: true makes the title bold, and false restores normal
            // weight.
            set
            {
                if (value)
                    txtTitle.FontWeight = FontWeights.Bold;
                else
                    txtTitle.FontWeight = FontWeights.Normal;
            }
        }

        /// <summary>
        /// 鼠标单击事件
        /// </summary>
        public event EventHandler Click;

        #region 数值比例
        /// <summary>
        /// The bili value is a fraction from 0 to 1. The content column gets bili stars and the
        /// empty column gets 1 - bili, so 0.3 fills 30% of the bar grid. A value above 1 makes the
        /// empty width negative, which GridLength does not accept.
        /// </summary>
        public void SetWidth(double bili)
        {
            mColumnEmpty.Width = new GridLength(1 - bili, GridUnitType.Star);
            mColumnContent.Width = new GridLength(bili, GridUnitType.Star);
        }
        #endregion

        /// <summary>
        /// Each element goes into row rowIndex, counted from zero, and columns 0 to 3 of parent.
        /// The shown rank is rowIndex + 1.
        /// </summary>
        public JobExceptionRangeItem(Grid parent, int rowIndex, CDataTopException _mData)
        {
            this.mData = _mData;
            numberbox = new Border() { Height = 24, Width = 24 };
            numberbox.SetValue(Grid.ColumnProperty, 0);

            txtTitle = new TextBlock() { Margin = new Thickness(10, 0, 10, 0) };
            txtTitle.SetValue(Grid.ColumnProperty, 1);

            center = new Grid() { Margin = new Thickness(0, 10, 0, 10) };
            center.SetValue(Grid.ColumnProperty, 2);

            right = new Border();
            right.SetValue(Grid.ColumnProperty, 3);

            numberbox.SetValue(Grid.RowProperty, rowIndex);
            txtTitle.SetValue(Grid.RowProperty, rowIndex);
            center.SetValue(Grid.RowProperty, rowIndex);
            right.SetValue(Grid.RowProperty, rowIndex);


            parent.Children.Add(numberbox);
            parent.Children.Add(txtTitle);
            parent.Children.Add(center);
            parent.Children.Add(right);

            // The badge shows a rank that starts at one, so row 0 is labelled 1.
            createNum(rowIndex + 1);
            createTitle();
            // createValue creates the bar columns, so SetWidth only works after construction.
            createValue();
            createCost();
            SetContextMenu();
        }

        private void SetContextMenu()
        {
            // This looks up the job object by TccName and JobName. The same menu instance is
            // shared by the title and the bar.
            var menu = new JobHisCommandContextMenu(Global.ZalteVex.GetDataObject_Job(mData.TccName, mData.JobName));
            menu.Opened += new RoutedEventHandler(ContextMenu_Opened);
            this.txtTitle.ContextMenu = menu;
            this.center.ContextMenu= menu;
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Opening the menu raises Click too, so listeners are told of a right-click the same
            // way as a left click.
            if (this.Click != null)
                this.Click(this, EventArgs.Empty);
        }

        #region 序号部分
        private void createNum(int rowIndex)
        {
            num = new TextBlock()
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
            };
            numberbox.Child = num;
            num.Text = rowIndex.ToString();
            // Ranks 1 to 3 get a round orange badge with white text. A radius of 12 is half the
            // 24-pixel box, which makes a circle. Later ranks show plain dark text with no badge.
            if (rowIndex < 4)
            {
                numberbox.CornerRadius = new CornerRadius(12);
                num.Foreground = new BrushConverter().ConvertFromString("#FFFFFF") as SolidColorBrush;
                numberbox.Background = new BrushConverter().ConvertFromString("#E45800") as SolidColorBrush;
            }
            else
            {
                num.Foreground = new BrushConverter().ConvertFromString("#2C3D5A") as SolidColorBrush;
            }
        }
        #endregion

        #region 标题部分
        public void createTitle()
        {
            this.txtTitle.VerticalAlignment = VerticalAlignment.Center;
            this.txtTitle.Text = string.Format("{0} > {1}",this.mData.TccName,this.mData.JobName);
            this.txtTitle.MouseLeftButtonUp += new MouseButtonEventHandler(Item_MouseLeftButtonUp);
        }

        private void Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.Click != null)
                this.Click(this, EventArgs.Empty);
        }
        #endregion

        #region 指标部分
        private void createValue()
        {
            center.Background = new BrushConverter().ConvertFromString("#FDEADA") as SolidColorBrush;

            // Column 0 holds the coloured panel and column 1 stays empty. Both start at one star
            // each, so until SetWidth runs the bar fills half the grid.
            mColumnContent = new ColumnDefinition();
            center.ColumnDefinitions.Add(mColumnContent);
            mColumnEmpty = new ColumnDefinition();
            center.ColumnDefinitions.Add(mColumnEmpty);
            mBox = new DockPanel();
            mBox.SetValue(Grid.ColumnProperty, 0);
            center.Children.Add(mBox);
            mBox.Background = new BrushConverter().ConvertFromString("#ED9D5B") as SolidColorBrush;

            var jobhisName = string.Format("{0} > {1}", this.mData.TccName, this.mData.JobName);
            center.ToolTip = jobhisName;

            // The title and the bar share the same handler, so either one raises Click when the
            // left button is released.
            center.MouseLeftButtonUp += new MouseButtonEventHandler(Item_MouseLeftButtonUp);
        }
        #endregion

        private void createCost()
        {
            // The count is drawn centred in column 3 of the parent row.
            right.Child = new TextBlock()
            {
                Text = mData.ErrCount.ToString(),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
        }
    }
}
