/*
 * Settings page bound to a SettingsViewModel. Save calls vm.Saving and Cancel calls vm.Reload, so
 * the view model holds the edited values. The help button takes its text, code and title from
 * MESSAGE_SETTINGS.
 */
using ZalteVex;
using FensaNia;
using CIRResources;
using System.Windows;
using System.Windows.Controls;

namespace Manager
{
    /// <summary>
    /// Settings.xaml 的交互逻辑
    /// </summary>
    public partial class Settings : Page
    {
        SettingsViewModel vm = new SettingsViewModel();
        public Settings()
        {
            InitializeComponent();
            btnHelp1.Text = CIRHelpCode.System.MESSAGE_SETTINGS.GetDescription();
            btnHelp1.HelpCode = (int)CIRHelpCode.System.MESSAGE_SETTINGS;
            btnHelp1.HelpTitle = CIRHelpCode.System.MESSAGE_SETTINGS.GetDescription();

            btnSave.MECommonICON = CIRResources.ECommonICON.BMSaveItem;
            btnCancel.MECommonICON = CIRResources.ECommonICON.BMCancelItem;
            // Setting DataContext here lets the XAML bindings read and write the view model's
            // properties.
            this.DataContext = vm;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            vm.Saving();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            vm.Reload();
        }
    }
}
