/*
 * A user control that fills a combo box with every app and keeps a tri-state "select all" checkbox
 * (chkAll) in step with the checkboxes in the last column of dataGrid. Checking or unchecking
 * chkAll pushes that state to each row checkbox that has generated cell content. Each row checkbox
 * change recounts the checked rows and sets chkAll to false, true or null. The close button closes
 * the window that hosts the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalteVex;
using FensaNia;
using CIRUI;
using System.Linq;
using CIRComm;

namespace Monitor.UI.DialogWindow.TccStop
{
    /// <summary>
    /// TccStop.xaml 的交互逻辑
    /// </summary>
    public partial class TccStop : UserControl
    {
        public TccStop()
        {
            InitializeComponent();

            // Filled once at construction from every app in Global.ZalteVex.
            var appList = Global.ZalteVex.GetAllCData_App();
            cboApp.DataBindWithAll(appList, "AppName");
        }

        /// <summary>
        /// Sets every row checkbox to isChecked. The checkbox is found by looking up "chkCell" in
        /// the last column's cell template. Rows whose cell content is not generated
        /// (GetCellContent returns null) are skipped. Each change here also raises that row's
        /// Checked or Unchecked handler, which runs CheckCellCheckBox.
        /// </summary>
        private void CheckHeaderCheckBox(bool isChecked)
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                FrameworkElement element = dataGrid.Columns[dataGrid.Columns.Count - 1].GetCellContent(dataGrid.Items[i]);

                if (element != null)
                {
                    // The cast and the name lookup need the last column to be a
                    // DataGridTemplateColumn whose template has an element named chkCell.
                    CheckBox chkCell = ((DataGridTemplateColumn)dataGrid.Columns[dataGrid.Columns.Count - 1]).CellTemplate.FindName("chkCell", element) as CheckBox;
                    if (chkCell != null)
                    {
                        chkCell.IsChecked = isChecked;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the checked row checkboxes and maps the count onto chkAll. For example, with 5
        /// rows: 0 checked gives false, 5 gives true, and 2 gives null, which is the indeterminate
        /// state.
        /// </summary>
        private void CheckCellCheckBox()
        {
            int checkedCount = 0;

            FrameworkElement element;
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                element = dataGrid.Columns[dataGrid.Columns.Count - 1].GetCellContent(dataGrid.Items[i]);

                if (element != null)
                {
                    CheckBox chkCell = ((DataGridTemplateColumn)dataGrid.Columns[dataGrid.Columns.Count - 1]).CellTemplate.FindName("chkCell", element) as CheckBox;
                    if (chkCell != null)
                    {
                        if (chkCell.IsChecked == true)
                        {
                            checkedCount++;
                        }
                    }
                }
            }

            // This test comes first, so an empty grid (0 checked of 0 items) gives false rather
            // than true.
            if (checkedCount == 0)
            {
                chkAll.IsChecked = false;
            }
            else if (checkedCount == dataGrid.Items.Count)
            {
                chkAll.IsChecked = true;
            }
            else
            {
                chkAll.IsChecked = null;
            }
        }

        private void chkAll_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckHeaderCheckBox(false);
        }

        private void chkAll_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckHeaderCheckBox(true);
        }

        private void chkCell_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }

        private void chkCell_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }

        /// <summary>
        /// Closes the whole hosting window, not just this control.
        /// </summary>
        private void CIRButton_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Window.GetWindow(this).Close();
        }
    }
}
