/*
 * Lists the open MDI child windows by title and lets the user focus or close one. The constructor
 * builds a two-column grid: a 440-pixel left column holding the DataGrid bound to the container's
 * Children, and a right column with the activate and close buttons at the top and the confirm
 * button in a 60-pixel bottom row. The top child, when there is one, starts selected. Activate and
 * confirm both go through SetMdiFocusedBySelectedItem, which acts on the grid's current selection.
 */
using System.Windows.Controls;
using WPF.MDI;
using System.Windows;
using CIRUI;

namespace Monitor.UI
{
    public class MdiWindowsListDialogWindow : CIRWindowBase
    {
        private MdiManager mMdiManager;
        private Grid mMainGrid;
        private DataGrid mDataGrid;
        private ColumnDefinition mLeftColumnDefinition;
        private ColumnDefinition mRightColumnDefinition;
        private RowDefinition mTopRowDefinition;
        private RowDefinition mBottomRowDefinition;

        private MonitorButton mButtonConfrim;
        private MonitorButton mButtonClose;
        private MonitorButton mButtonActive;

        /// <summary>
        /// Builds a read-only grid with one Title column; as the only star-sized column it takes
        /// the full width whatever its 436 weight.
        /// </summary>
        private DataGrid InitDataGrid()
        {
            DataGrid d = new DataGrid()
            {
                IsReadOnly = true,
                AutoGenerateColumns = false,
                CanUserResizeColumns = false
            };

            DataGridTextColumn c1 = new DataGridTextColumn()
            {
                Binding = new System.Windows.Data.Binding("Title"),
                Header = "名称",
                Width = new DataGridLength(436, DataGridLengthUnitType.Star)
            };
            d.Style = this.FindResource("DataGrid2") as Style;
            d.CellStyle = this.FindResource("DataGridCell2") as Style;
            d.ColumnHeaderStyle = this.FindResource("DataGridColumnHeader2") as Style;

            d.Columns.Add(c1);
            return d;
        }

        /// <summary>
        /// Does nothing when no row is selected or the selected item is not an MdiChild.
        /// </summary>
        private void SetMdiFocusedBySelectedItem()
        {
            MdiChild item = mDataGrid.SelectedItem as MdiChild;
            if (item == null)
                return;

            item.Focus();
        }

        public MdiWindowsListDialogWindow(MdiManager _mMdiManager)
            : base("窗口")
        {
            mMdiManager = _mMdiManager;
            mDataGrid = InitDataGrid();
            mMainGrid = new Grid();
            mLeftColumnDefinition = new ColumnDefinition();
            mRightColumnDefinition = new ColumnDefinition();
            mTopRowDefinition = new RowDefinition();
            mBottomRowDefinition = new RowDefinition();

            this.mButtonActive = new MonitorButton();
            this.mButtonClose = new MonitorButton();
            this.mButtonConfrim = new MonitorButton();

            this.Width = 620;
            this.Height = 440;


            this.mLeftColumnDefinition.Width = new GridLength(440);
            this.mMainGrid.ColumnDefinitions.Add(this.mLeftColumnDefinition);
            this.mMainGrid.ColumnDefinitions.Add(this.mRightColumnDefinition);

            this.mBottomRowDefinition.Height = new GridLength(60);
            this.mMainGrid.RowDefinitions.Add(this.mTopRowDefinition);
            this.mMainGrid.RowDefinitions.Add(this.mBottomRowDefinition);

            this.mDataGrid.SetValue(Grid.ColumnProperty, 0);
            this.mDataGrid.SetValue(Grid.RowProperty, 0);
            mDataGrid.Margin = new Thickness(14, 16, 0, 0);
            mMainGrid.Children.Add(this.mDataGrid);


            this.mButtonActive.SetValue(Grid.ColumnProperty, 1);
            this.mButtonActive.SetValue(Grid.RowProperty, 0);
            // Both side buttons share one cell and are stacked by their top margins: at 28 pixels
            // high, activate spans 20 to 48 and close 60 to 88.
            this.mButtonActive.Margin = new Thickness(0, 20, 0, 40);
            this.mButtonActive.VerticalAlignment = VerticalAlignment.Top;
            mMainGrid.Children.Add(this.mButtonActive);

            this.mButtonClose.SetValue(Grid.ColumnProperty, 1);
            this.mButtonClose.SetValue(Grid.RowProperty, 0);
            this.mButtonClose.Margin = new Thickness(0, 60, 0, 0);
            this.mButtonClose.VerticalAlignment = VerticalAlignment.Top;
            mMainGrid.Children.Add(this.mButtonClose);

            this.mButtonConfrim.SetValue(Grid.ColumnProperty, 1);
            this.mButtonConfrim.SetValue(Grid.RowProperty, 1);
            this.mButtonConfrim.Margin = new Thickness(10);
            mMainGrid.Children.Add(this.mButtonConfrim);

            this.Content = mMainGrid;

            this.mButtonActive.Content = "激活(A)";
            this.mButtonActive.Width = 130;
            this.mButtonActive.Height = 28;

            this.mButtonClose.Content = "关闭窗口(C)";
            this.mButtonClose.Width = 130;
            this.mButtonClose.Height = 28;


            this.mButtonConfrim.Content = "确定";
            // IsDefault makes the Enter key press this button.
            this.mButtonConfrim.IsDefault = true;
            this.mButtonConfrim.Width = 130;
            this.mButtonConfrim.Height = 28;

            this.mDataGrid.Style = this.FindResource("DataGrid2") as Style;
            this.mDataGrid.ColumnHeaderStyle = this.FindResource("DataGridColumnHeader2") as Style;
            this.mDataGrid.CellStyle = this.FindResource("DataGridCell2") as Style;

            this.mButtonConfrim.Click += new RoutedEventHandler(mButtonConfrim_Click);
            this.mButtonClose.Click += new RoutedEventHandler(mButtonClose_Click);
            this.mButtonActive.Click += new RoutedEventHandler(mButtonActive_Click);

            // The grid shows the container's own Children collection, so its rows are the MdiChild
            // objects the buttons act on.
            mDataGrid.ItemsSource = mMdiManager.MMdiContainer.Children;

            MdiChild topChild = mMdiManager.MMdiContainer.GetTopChild();
            if (topChild != null)
            {
                mDataGrid.SelectedItem = topChild;
            }
        }

        void mButtonActive_Click(object sender, RoutedEventArgs e)
        {
            SetMdiFocusedBySelectedItem();
        }

        /// <summary>
        /// Keeps the selection on the same position after a close. With three windows and the last
        /// (index 2) closed, once its row is removed the count drops to 2, equal to the old index,
        /// so index 1 is selected instead; closing the only window gives -1, which clears the
        /// selection. ClosedEvent is raised on the child after the selection has moved.
        /// </summary>
        void mButtonClose_Click(object sender, RoutedEventArgs e)
        {
            int selIndex = this.mDataGrid.SelectedIndex;

            MdiChild child = mDataGrid.SelectedItem as MdiChild;
            if (child == null)
                return;

            child.Close();

            if (this.mDataGrid.Items.Count == selIndex)
            {
                selIndex = this.mDataGrid.Items.Count - 1;
            }

            this.mDataGrid.SelectedIndex = selIndex;

            child.RaiseEvent(new RoutedEventArgs(MdiChild.ClosedEvent));

        }

        /// <summary>
        /// The dialog closes before the selected child is focused; the grid still holds its
        /// selection after Close.
        /// </summary>
        void mButtonConfrim_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
            SetMdiFocusedBySelectedItem();
        }



    }
}
