/*
 * Shows module attributes through its markup; its only logic closes the window that hosts the
 * control when the close button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using FensaNia;
using CIRUI;
using ZalteVex;

namespace Monitor.UI.DialogWindow.ModulAttribute
{
    /// <summary>
    /// ModulAttribute.xaml 的交互逻辑
    /// </summary>
    public partial class ModulAttribute : UserControl
    {
        public ModulAttribute()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            win.Close();
        }
        
    }
}
