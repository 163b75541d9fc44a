/*
 * Code-behind for a node resource chart panel. The constructor gives the embedded chart a model
 * built with three zero arguments, a link button click passes the button's Tag to a global
 * command, and combo boxes select their first item once loaded.
 */
using CIRUI;
using Monitor.UI.CustomUserControls;
using System;
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.GlobalMoni
{
    /// <summary>
    /// GlobalMoniNodeResChart.xaml 的交互逻辑
    /// </summary>
    public partial class GlobalMoniNodeResChart : UserControl
    {
        public GlobalMoniNodeResChart()
        {
            InitializeComponent();

			// This gives the chart's bindings a data source as soon as the control is built.
			CtlNodeResourceChart.DataContext = new CtlNodeResourceChartModel(0, 0, 0);
        }

		private void UserControlLinkButton_Click(object sender, EventArgs e)
		{
            UserControlLinkButton linkButton = sender as UserControlLinkButton;

            if (sender == null) return;

            Commands.CMDShowCtlNodeMoni.Execute(linkButton.Tag);
        }

        private void CIRComboBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            CIRComboBox comboBox = sender as CIRComboBox;

            if (comboBox == null) return;

            // An empty list is left with no selection.
            if (comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }
	}
}
