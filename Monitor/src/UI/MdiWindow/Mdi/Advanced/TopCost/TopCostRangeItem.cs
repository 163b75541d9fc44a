/*
 * Builds one ranked row of the top cost view. Rather than filling its own content, the constructor
 * places four elements straight into row rowIndex of a parent Grid: a rank badge, a "TccName >
 * JobName" title, a proportional bar, and the CurrTC cost. The bar is a two-column grid whose star
 * widths SetWidth adjusts after construction. A left click on the title or the bar raises Click,
 * and so does opening their shared context menu. IsSelected bolds the title to show the selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalteVex;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.TopCost
{
    public class TopCostRangeItem : UserControl
    {
        #region 变量定义

        /// <summary>
        /// The record this row was built from; the title, tooltip, cost text and context menu all
        /// derive from it.
        /// </summary>
        private CDataTopCost mData;
        public CDataTopCost Data
        {
            get { return mData; }
        }

        private CData_Job job;

        private Border numberbox;
        private TextBlock txtTitle;
        private Grid center;
        private Border right;

        private TextBlock num;

        DockPanel mBox;
        /// <summary>
        /// These two star columns split the bar's width; createValue creates them and SetWidth
        /// changes them.
        /// </summary>
        ColumnDefinition mColumnContent;
        ColumnDefinition mColumnEmpty;

        #endregion

        #region 公共属性

        /// <summary>
        /// Returns the "TccName &gt; JobName" text that createTitle set.
        /// </summary>
        public string Title
        {
            get { return txtTitle.Text; }
        }


        /// <summary>
        /// Setter only: true makes the title bold, false sets it back to normal weight.
        /// </summary>
        public bool IsSelected
        {
            set
            {
                if (value)
                {
                    txtTitle.FontWeight = FontWeights.Bold;
                }
                else
                {
                    txtTitle.FontWeight = FontWeights.Normal;
                }
            }
        }

        #endregion

        #region 界面事件

        /// <summary>
        /// Raised on a left mouse up over the title or the bar, and also whenever their context
        /// menu opens.
        /// </summary>
        public event EventHandler Click;

        #endregion

        #region 公共方法

        /// <summary>
        /// bili is the bar's fraction of the row, from 0 to 1, so both star widths stay
        /// non-negative. For example, 0.3 gives 0.3* to the filled column and 0.7* to the empty
        /// one, so the green box fills 30% of the bar.
        /// </summary>
        public void SetWidth( double bili)
        {
            mColumnContent.Width = new GridLength(bili, GridUnitType.Star);
            mColumnEmpty.Width = new GridLength(1 - bili, GridUnitType.Star);

        }

        #endregion

        #region 构造函数

        /// <summary>
        /// The parent grid needs columns 0 to 3 and a row at rowIndex. The four parts must exist
        /// before the create methods run, because those methods fill them.
        /// </summary>
        public TopCostRangeItem(Grid parent, int rowIndex,  CDataTopCost _mData)
        {
            mData = _mData;
            job = Global.ZalteVex.GetDataObject_Job(mData.TccName, mData.JobName);

            numberbox = new Border()
            {
                Height = 24,
                Width = 24
            };
            numberbox.SetValue(Grid.ColumnProperty, 0);

            txtTitle = new TextBlock()
            {
                Margin = new Thickness(10, 0, 10, 0)
            };
            txtTitle.SetValue(Grid.ColumnProperty, 1);

            center = new Grid()
            {
                Margin = new Thickness(0, 10, 0, 10),
                   Background = Brushes.Aqua,
            };
            center.SetValue(Grid.ColumnProperty, 2);

            right = new Border();
            right.SetValue(Grid.ColumnProperty, 3);

            // All four parts share one row of the parent, so each row index should get only one
            // item.
            numberbox.SetValue(Grid.RowProperty, rowIndex);
            txtTitle.SetValue(Grid.RowProperty, rowIndex);
            center.SetValue(Grid.RowProperty, rowIndex);
            right.SetValue(Grid.RowProperty, rowIndex);

            // The parts become children of parent, not of this control, so they show up even
            // though this control is never added anywhere.
            parent.Children.Add(numberbox);
            parent.Children.Add(txtTitle);
            parent.Children.Add(center);
            parent.Children.Add(right);

            // Ranks are shown 1-based, so row 0 displays "1".
            createNum(rowIndex + 1);
            createTitle();
            createValue();
            createCost();

               this.SetContextMenu();
        }

        /// <summary>
        /// 设置上下文菜单
        /// </summary>
        private void SetContextMenu()
        {
            // A single menu instance is attached to both the title and the bar.
            JobHisCommandContextMenu t = new JobHisCommandContextMenu(Global.ZalteVex.GetDataObject_Job(this.mData.TccName, this.mData.JobName));
            t.Opened += this.ContextMenu_Opened;

            this.txtTitle.ContextMenu = t;
            this.center.ContextMenu = t;
        }

        /// <summary>
        /// Contextmenu打开处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Opening the menu raises Click, so the row gets selected before a menu command runs.
            if(this.Click != null)
                this.Click(this, EventArgs.Empty);
        }

        private void createNum(int rowIndex)
        {
            num = new TextBlock()
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
            };

            numberbox.Child = num;

            num.Text = rowIndex.ToString();

            // The top three ranks get an orange round badge with white text; for example, rowIndex
            // 2 shows "3" in orange, and rowIndex 3 shows a plain dark "4".
            if (rowIndex < 4)
            {
                // A corner radius of 12 on the 24-by-24 border turns the badge into a circle.
                numberbox.CornerRadius = new CornerRadius(12);
                num.Foreground = (Brush)new BrushConverter().ConvertFromString("#FFFFFF");
                numberbox.Background = (Brush)new BrushConverter().ConvertFromString("#E45800");
            }
            else
            {
                 num.Foreground = (Brush)new BrushConverter().ConvertFromString("#2C3D5A");
            }
        }


        public void createTitle()
        {
            txtTitle.VerticalAlignment = VerticalAlignment.Center;
            // Sets the same text that Title returns and that the bar's tooltip uses.
            txtTitle.Text = string.Format("{0} > {1}", mData.TccName, mData.JobName);
            txtTitle.MouseLeftButtonUp += Item_MouseLeftButtonUp;
        }

        private void createValue()
        {

            center.Background = (Brush)new BrushConverter().ConvertFromString("#E7F4D8");

            // Until SetWidth is called, both columns keep the default width of 1*, so the bar
            // starts half filled.
            mColumnContent = new ColumnDefinition();
           
            center.ColumnDefinitions.Add(mColumnContent);

            mColumnEmpty = new ColumnDefinition();
           
            center.ColumnDefinitions.Add(mColumnEmpty);

            mBox = new DockPanel();
            // The green box sits in the first column, so its width follows mColumnContent.
            mBox.SetValue(Grid.ColumnProperty, 0);
            center.Children.Add(mBox);

            mBox.Background = (Brush)new BrushConverter().ConvertFromString("#5ACB85");

            string longText = string.Format("{0} > {1}", this.mData.TccName, this.mData.JobName);
            this.center.ToolTip = longText; 


            TextBlock txtValue = new TextBlock() 
            {
                Text = longText,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10, 0, 0, 0),
                Foreground = Brushes.White
            };

            txtValue.SetValue(DockPanel.DockProperty, Dock.Left);
            // Clicking anywhere on the bar, including the empty part, raises Click just as
            // clicking the title does.
            center.MouseLeftButtonUp += Item_MouseLeftButtonUp;
        }

       


        void Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }

        void createCost()
        {
            // Shows the record's CurrTC value as text in the last column.
            right.Child = new TextBlock()
            {
                Text = this.mData.CurrTC.ToString(),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
        }

        #endregion


    }
}
