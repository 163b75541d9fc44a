/*
 * Shows a text report, passed in as a StringBuilder, in a dialog owned by the main window, with a
 * button that closes it.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
namespace Designer
{
    public partial class CheckoutMessage : Window
    {
        public CheckoutMessage(StringBuilder sb)
        {
            InitializeComponent();
            Owner = Global.MainForm;
            txtInfo.Text = sb.ToString();
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
