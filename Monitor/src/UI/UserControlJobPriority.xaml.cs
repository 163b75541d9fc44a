/*
 * A WPF user control whose button closes whichever window is hosting it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI
{
    /// <summary>
    /// UserControlJobPriority.xaml 的交互逻辑
    /// </summary>
    public partial class UserControlJobPriority : UserControl
    {
        public UserControlJobPriority()
        {
            InitializeComponent();
        }

        private void CIRButton1_Click(object sender, RoutedEventArgs e)
        {
            // The host window is looked up at click time, so the control works in any window.
            Window window = Window.GetWindow(this);
            window.Close();
        }
    }
}
