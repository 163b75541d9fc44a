/*
 * Lists the documents open in the main form's dock host and lets the user activate or close the
 * selected one. The window builds its whole layout in code: a two-column, two-row grid with the
 * data grid top-left and three buttons on the right. InitData fills an observable collection that
 * is the grid's ItemsSource, preselects the active document and subscribes to each document's
 * Closed event. Because of that subscription, closing a document, from here or elsewhere, removes
 * its row through document_Closed. The collection is bound before InitData runs, so the
 * preselected item is already a row of the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;

using CIRUI;
using FensaNia;

namespace Designer
{
    public class DockFormsListDialogWindow : CIRWindowBase
    {
        DataGrid mDataGrid;
        Grid mMainGrid;
        ColumnDefinition mLeftColumnDefinition;
        ColumnDefinition mRightColumnDefinition;
        RowDefinition mTopRowDefinition;
        RowDefinition mBottomRowDefinition;
        CIRButton mButtonConfrim;
        CIRButton mButtonClose;
        CIRButton mButtonActive;

        /// <summary>
        /// Builds a read-only grid with one text column bound to WindowListData.Title. Because it
        /// is the only star-sized column, it fills the grid's width whatever the 436 factor is.
        /// Styles come from application resources, and FindResource throws if a key is missing.
        /// </summary>
        DataGrid InitDataGrid()
        {
            DataGrid dataGrid = new DataGrid() { IsReadOnly = true, AutoGenerateColumns = false, CanUserResizeColumns = false };

            DataGridTextColumn dataGridTextColumn = new DataGridTextColumn()
            {
                Binding = new Binding("Title"),
                Header = "名称",
                Width = new DataGridLength(436, DataGridLengthUnitType.Star)
            };

            dataGrid.Style = this.FindResource("DataGrid2") as Style;
            dataGrid.CellStyle = this.FindResource("DataGridCell2") as Style;
            dataGrid.ColumnHeaderStyle = this.FindResource("DataGridColumnHeader2") as Style;

            dataGrid.Columns.Add(dataGridTextColumn);

            return dataGrid;
        }

        /// <summary>
        /// Rows shown in the grid; because the collection is observable, removals in
        /// document_Closed update the grid without rebinding.
        /// </summary>
        ObservableCollection<WindowListData> mShowList = new ObservableCollection<WindowListData>();

        void InitData()
        {
            WindowListData item;
            WindowListData itemResult = null;

            // Only items that are AvalonDock DocumentContent become rows; any other host item is
            // skipped.
            foreach (object o in Global.MainForm.DocumentHost.Items)
            {
                AvalonDock.DocumentContent document = o as AvalonDock.DocumentContent;
                if (document != null)
                {
                    item = new WindowListData();
                    item.Document = document;
                    item.Title = document.Title;
                    mShowList.Add(item);

                    // A reference comparison with the dock manager's active content picks the row
                    // to preselect; if none matches, nothing is selected.
                    if (document == Global.MainForm.dockManager.ActiveContent)
                    {
                        itemResult = item;
                    }

                    // Each listed document gets a Closed subscription so that its row disappears
                    // when it closes.
                    document.Closed += new EventHandler(document_Closed);
                }
            }

            if (itemResult != null)
            {
                mDataGrid.SelectedItem = itemResult;
            }
        }

        /// <summary>
        /// Finds the first row whose Document is the closing sender, by reference, and removes it.
        /// Returning right away stops the loop from running over a collection that has just
        /// changed. A sender with no row is ignored.
        /// </summary>
        void document_Closed(object sender, EventArgs e)
        {
            for (int i = 0; i < mShowList.Count; i++)
            {
                WindowListData item = mShowList[i];
                if (sender == item.Document)
                {
                    mShowList.Remove(item);
                    return;
                }
            }
        }

        public DockFormsListDialogWindow()
            : base("窗口")
        {
            //创建控件
            mDataGrid = InitDataGrid();
            mMainGrid = new Grid();
            mLeftColumnDefinition = new ColumnDefinition();
            mRightColumnDefinition = new ColumnDefinition();
            mTopRowDefinition = new RowDefinition();
            mBottomRowDefinition = new RowDefinition();
            // These 80 by 22 sizes are replaced by 130 by 28 further down.
            mButtonActive = new CIRButton() { Width = 80, Height = 22 };
            mButtonClose = new CIRButton() { Width = 80, Height = 22 };
            mButtonConfrim = new CIRButton() { Width = 80, Height = 22 };


            this.Width = 620;
            this.Height = 440;

            // The left column is fixed at 440 and the right one takes the rest of the 620-wide
            // window; the bottom row is fixed at 60 to hold the confirm button.
            mLeftColumnDefinition.Width = new GridLength(440);
            mMainGrid.ColumnDefinitions.Add(mLeftColumnDefinition);
            mMainGrid.ColumnDefinitions.Add(mRightColumnDefinition);

            mBottomRowDefinition.Height = new GridLength(60);
            mMainGrid.RowDefinitions.Add(mTopRowDefinition);
            mMainGrid.RowDefinitions.Add(mBottomRowDefinition);

            mDataGrid.SetValue(Grid.ColumnProperty, 0);
            mDataGrid.SetValue(Grid.RowProperty, 0);
            mDataGrid.Margin = new Thickness(14, 16, 0, 0);
            mMainGrid.Children.Add(mDataGrid);

            mButtonActive.SetValue(Grid.ColumnProperty, 1);
            mButtonActive.SetValue(Grid.RowProperty, 0);
            mButtonActive.Margin = new Thickness(0, 20, 0, 40);
            mButtonActive.VerticalAlignment = VerticalAlignment.Top;
            mMainGrid.Children.Add(mButtonActive);

            mButtonClose.SetValue(Grid.ColumnProperty, 1);
            mButtonClose.SetValue(Grid.RowProperty, 0);
            mButtonClose.Margin = new Thickness(0, 60, 0, 0);
            mButtonClose.VerticalAlignment = VerticalAlignment.Top;
            mMainGrid.Children.Add(mButtonClose);

            mButtonConfrim.SetValue(Grid.ColumnProperty, 1);
            mButtonConfrim.SetValue(Grid.RowProperty, 1);
            mButtonConfrim.Margin = new Thickness(10, 10, 10, 10);
            mMainGrid.Children.Add(mButtonConfrim);


            //设置属性
            this.Content = mMainGrid;

            mButtonActive.Content = "激活(A)";
            mButtonActive.Width = 130;
            mButtonActive.Height = 28;

            mButtonClose.Content = "关闭窗口(C)";
            mButtonClose.Width = 130;
            mButtonClose.Height = 28;

            mButtonConfrim.Content = "确定";
            mButtonConfrim.Width = 130;
            mButtonConfrim.Height = 28;

            //绑定事件
            mButtonConfrim.Click += new RoutedEventHandler(mButtonConfrim_Click);
            mButtonClose.Click += new RoutedEventHandler(mButtonClose_Click);
            mButtonActive.Click += new RoutedEventHandler(mButtonActive_Click);

            //执行事件
            mDataGrid.ItemsSource = mShowList;
            InitData();
            
        }

        /// <summary>
        /// Does nothing when no row is selected; otherwise it makes the selected document the
        /// active one.
        /// </summary>
        void mButtonActive_Click(object sender, RoutedEventArgs e)
        {
            WindowListData item = mDataGrid.SelectedItem as WindowListData;
            if (item != null)
            {
                item.Document.Activate();
            }
        }

        /// <summary>
        /// Closes the selected document; its row is removed by document_Closed when the document
        /// raises Closed, not here.
        /// </summary>
        void mButtonClose_Click(object sender, RoutedEventArgs e)
        {
            WindowListData item = mDataGrid.SelectedItem as WindowListData;
            if (item != null)
            {
                item.Document.Close();
            }
        }

        /// <summary>
        /// Closes only this dialog and leaves the documents as they are.
        /// </summary>
        void mButtonConfrim_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
