/*
 * Fills the cboApp combo box with every application from Global.ZalteVex through DataBindWithAll,
 * keyed on AppName, and closes the hosting window when the button is clicked.
 */
using ZalteVex;
using CIRUI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Monitor.UI.DialogWindow.FlowParallel
{
    /// <summary>
    /// FlowParallel.xaml 的交互逻辑
    /// </summary>
    public partial class FlowParallel : UserControl
    {
        public FlowParallel()
        {
            InitializeComponent();
            
                List<ZalteVex.CData_App> appList = Global.ZalteVex.GetAllCData_App();
                cboApp.DataBindWithAll(appList, "AppName");
            

        }

        private void CIRButton_Click_1(object sender, RoutedEventArgs e)
        {
            // GetWindow returns null when the control is not inside a Window.
            Window w = Window.GetWindow(this);
            w.Close();
        }
    }
}
