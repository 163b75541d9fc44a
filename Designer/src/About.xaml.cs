/*
 * Shows an about window whose XAML content is replaced by a new UserControlAbout right after
 * initialization.
 */
#region

using System.Windows;
using System.Windows.Controls;
using CIRUI;

#endregion

namespace Designer
{
    /// <summary>
    ///     Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
            var mUserControlAbout = new UserControlAbout();
            Content = mUserControlAbout;
        }
    }
}
