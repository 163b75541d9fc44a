/*
 * A user control whose only code-behind behavior is to close the window that hosts it when its
 * button is clicked.
 */
using FensaNia;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRUI;

namespace Monitor.UI.DialogWindow.DisAndLockJob
{
    /// <summary>
    /// DisAndLockJob.xaml 的交互逻辑
    /// </summary>
    public partial class DisAndLockJob : UserControl
    {
        public DisAndLockJob()
        {
            InitializeComponent();
        }

        private void CIRButton_Click(object sender, RoutedEventArgs e)
        {
            // Requires the control to sit inside a Window, because GetWindow returns null
            // otherwise.
            Window w = Window.GetWindow(this);
            w.Close();
        }
    }
}
