/*
 * First wizard page. Checking either radio button enables Next, which opens the key-request page
 * when getKey is checked and the license-upload page otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Manager.RegLicense
{
    /// <summary>
    /// SelectType.xaml 的交互逻辑
    /// </summary>
    public partial class SelectType : Page
    {
        public SelectType()
        {
            InitializeComponent();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Both choices are valid, so any check is enough to allow moving on.
            this.next.IsEnabled = true;
        }

        private void next_Click(object sender, RoutedEventArgs e)
        {
            if (this.getKey.IsChecked.Value)
            {
                this.NavigationService.Source = new Uri("/RegLicense/GetLicenseKey.xaml", UriKind.Relative);
            }
            else
            {
                this.NavigationService.Source = new Uri("/RegLicense/RegistLicense.xaml", UriKind.Relative);
            }
        }
    }
}
