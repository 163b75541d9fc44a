/*
 * User control whose close button shuts the window that hosts it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.DialogWindow.AppAttribute
{
    /// <summary>
    /// Interaction logic for AppAttribute.xaml
    /// </summary>
    public partial class AppAttribute : UserControl
    {
        public AppAttribute()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looks up the hosting window at click time instead of storing it, so it closes whichever
        /// window contains the control.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            win.Close();
        }
    }
}
