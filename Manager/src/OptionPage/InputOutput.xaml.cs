/*
 * Hosts an output control and an input control in the page's two tabs. The constructor creates
 * each control once and sets it as its tab's content, so both last as long as the page.
 */
using CIRUI;
using Manager.OptionPage;
using System.Windows;
using System.Windows.Controls;

namespace Manager.OptionPage
{
    /// <summary>
    /// InputOutput.xaml 的交互逻辑
    /// </summary>
    public partial class InputOutput : Page
    {
        private OutputUserControl mOutputUserControl;
        private InputUserControl mInputUserControl;

        public InputOutput()
        {
            // Must come first, because the tab fields are only assigned once the XAML has loaded.
            this.InitializeComponent();

            mOutputUserControl = new OutputUserControl();
            this.tabOutput.Content = mOutputUserControl;

            mInputUserControl = new InputUserControl();
            this.tabInput.Content = mInputUserControl;
        }

        private void CIRTabControlTop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
