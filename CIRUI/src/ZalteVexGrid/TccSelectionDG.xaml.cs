/*
 * A user control that lists the flows of a chosen app as rows with check boxes and keeps a
 * three-state header check box in step with those rows. BindData fills the app combo box, and
 * choosing an app rebuilds the rows with every flow selected. The header handlers push one state
 * to every row model and every shown cell. The cell handlers recount the rows to set the header to
 * checked, unchecked or indeterminate, and Selections reads the checked flows back out.
 */
using ZalteVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CIRUI.ZalteVexGrid
{
    public partial class TccSelectionDG : UserControl
    {
        /// <summary>
        /// The grid is bound to this one collection in the constructor, so it is cleared and
        /// refilled rather than replaced, which keeps that binding live.
        /// </summary>
        ObservableCollection<TccSelectionModel> TccList = new ObservableCollection<TccSelectionModel>();
        public TccSelectionDG()
        {
            InitializeComponent();

            dataGrid.ItemsSource = TccList;

            cboApp.SelectionChanged += new SelectionChangedEventHandler(CboApp_SelectionChanged);
        }

        private void CboApp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection that is not a CData_App, including no selection, leaves the current
            // rows as they are.
            if (!(cboApp.SelectedCIRItem is CData_App app))
                return;

            TccList.Clear();
            foreach (CData_Flow tcc in app.DataContainer_Flow.List)
                TccList.Add(new TccSelectionModel() { IsSelected = true, Tcc = tcc });
        }

        public List<CData_Flow> Selections
        {
            get
            {
                // This stays null when there are no rows, but becomes an empty list when rows
                // exist and none is checked, so callers must handle both.
                List<CData_Flow> listTcc = null;
                if (TccList != null)
                    if (TccList.Count > 0)
                    {
                        listTcc = new List<CData_Flow>();
                        foreach (TccSelectionModel x in TccList)
                            if (x.IsSelected)
                                listTcc.Add(x.Tcc);
                    }
                return listTcc;
            }
        }

        public void BindData(CDataContainer_App container_App, CData_App selectedApp)
        {
            cboApp.DataBind<CData_App>(container_App.List, "AppName");
            // A null app leaves the combo box with whatever selection binding gave it.
            if (selectedApp != null)
                cboApp.SelectedCIRItem = selectedApp;
        }

        private void CheckHeaderCheckBox(bool isChecked)
        {
            // Every model is set first, so rows scrolled out of view follow too and the count
            // that each shown check box raises already sees them.
            foreach (TccSelectionModel x in TccList)
                x.IsSelected = isChecked;
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                //  get CheckBox of cell on the first column for current row
                FrameworkElement rect = dataGrid.Columns[0].GetCellContent(dataGrid.Items[i]);
                // Rows with no generated cell content are skipped; their check box reads the model
                // when the row is shown.
                if (rect != null)
                {
                    CheckBox checkBox = (dataGrid.Columns[0] as DataGridTemplateColumn).CellTemplate.FindName("chkCell", rect) as CheckBox;
                    if (checkBox != null)
                        checkBox.IsChecked = isChecked;
                }
            }
        }

        private void CheckCellCheckBox()
        {
            int checkedCount = 0;

            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                //  get CheckBox of cell on the first column for current row
                FrameworkElement rect = dataGrid.Columns[0].GetCellContent(dataGrid.Items[i]);
                // Rows whose cells are not generated, such as rows scrolled out of view, are
                // counted from the model's IsSelected flag instead.
                if (rect != null)
                {
                    CheckBox checkBox = (dataGrid.Columns[0] as DataGridTemplateColumn).CellTemplate.FindName("chkCell", rect) as CheckBox;
                    if (checkBox != null && checkBox.IsChecked == true)
                        checkedCount++;
                }
                else if (((TccSelectionModel)dataGrid.Items[i]).IsSelected)
                    checkedCount++;
            }
            // With 5 rows and 3 checked, the count is neither 0 nor 5, so the header falls through
            // to null, its indeterminate state.
            if (checkedCount == 0)
            {
                chkAll.IsChecked = false;
                return;
            }
            if (checkedCount == dataGrid.Items.Count)
            {
                chkAll.IsChecked = true;
                return;
            }
            chkAll.IsChecked = null;
        }

        private void chkAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking the header clears every row, including rows that are not shown.
            CheckHeaderCheckBox(false);
        }

        private void chkAll_Checked(object sender, RoutedEventArgs e)
        {
            CheckHeaderCheckBox(true);
        }

        private void chkCell_Unchecked(object sender, RoutedEventArgs e)
        {
            // Checked and unchecked cells share one recount, because either change can move the
            // header to any of its three states.
            CheckCellCheckBox();
        }

        private void chkCell_Checked(object sender, RoutedEventArgs e)
        {
            CheckCellCheckBox();
        }

    }
}
