/*
 * Defines a separator control with two settings, IsShowLine and Header, registered as dependency
 * properties so they can be set from markup, styles or bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.CustomUserControls
{
    /// <summary>
    /// HorizontalSeparator.xaml 的交互逻辑
    /// </summary>
    public partial class HorizontalSeparator : UserControl
    {
        /// <summary>
        /// Registered under the name "IsShowLine" and defaults to false when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty IsShowLineProperty =
                DependencyProperty.Register("IsShowLine", typeof (bool), typeof (HorizontalSeparator), new PropertyMetadata(false));

        public bool IsShowLine
        {
            get { return (bool) GetValue(IsShowLineProperty); }
            set { SetValue(IsShowLineProperty, value); }
        }

        /// <summary>
        /// Defaults to the empty string, so Header is not null unless a caller assigns null.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(HorizontalSeparator), new PropertyMetadata(""));

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public HorizontalSeparator()
        {
            InitializeComponent();
        }
    }
}
