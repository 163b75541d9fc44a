/*
 * A window whose chrome comes from the WindowStyle resource, with minimize, maximize and close
 * buttons and a header panel supplied by its template. OnApplyTemplate wires the buttons and, only
 * when Header is non-empty, shows the header panel and attaches a popup holding a CIRWindowTip
 * that opens on mouse enter and closes on mouse leave. The popup is a single per-window instance
 * shared by both mouse handlers.
 */
namespace CIRUI
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Custom Window
    /// </summary>
    public class CIRWindow : Window
    {
        /// <summary>
        /// IpAndPort Dependency Property.
        /// </summary>
        public static DependencyProperty IpAndPortProperty = DependencyProperty.Register("IpAndPort", typeof(string), typeof(CIRWindow));
        /// <summary>
        /// BannerColor Property.
        /// </summary>
        public static readonly DependencyProperty BannerColorProperty = DependencyProperty.Register("BannerColor", typeof(Brush), typeof(CIRWindow), new PropertyMetadata(Brushes.DarkGreen));
        /// <summary>
        /// Header Dependency Property.
        /// </summary>
        public static DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(CIRWindow));

        /// <summary>
        /// Created together with the window but configured only in OnApplyTemplate; when Header is
        /// empty it stays unattached and never opens.
        /// </summary>
        Popup pupop = new Popup();

        /// <summary>
        /// 初始化 CIRWindow 类的新实例
        /// </summary>
        public CIRWindow()
        {
            this.Style = this.FindResource("WindowStyle") as Style;
            this.IsShowHelp = false;
        }


        /// <summary>
        /// On Apply Template Override
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each template part is cast with as and used directly, so the template must contain
            // all three buttons under these names.
            var minimizeBtn = this.Template.FindName("minimizeBtn", this) as Button;
            minimizeBtn.Click += new RoutedEventHandler((sender, e) =>
            {
                this.WindowState = WindowState.Minimized;
            });

            var maximizeBtn = this.Template.FindName("maximizeBtn", this) as Button;
            maximizeBtn.Click += new RoutedEventHandler((sender, e) =>
            {
                // Any state other than Normal, including Minimized, switches to Maximized; from
                // Maximized it goes back to Normal.
                this.WindowState = this.WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
            });

            var closeBtn = this.Template.FindName("closeBtn", this) as Button;
            closeBtn.Click += new RoutedEventHandler((sender, e) =>
            {
                this.Close();
            });

            var headerBorder = this.Template.FindName("headerBorder", this) as StackPanel;
            
            // Header is read once when the template is applied; changing it later does not show or
            // hide the panel.
            if (string.IsNullOrEmpty(Header))
            {
                headerBorder.Visibility = Visibility.Collapsed;
                return;
            }

            headerBorder.Visibility = Visibility.Visible;

            // The popup is anchored to the header panel and opens directly below it.
            pupop.PlacementTarget = headerBorder;
            pupop.Placement = PlacementMode.Bottom;
            pupop.IsOpen = false;
            pupop.Child = new CIRWindowTip();

            headerBorder.MouseEnter += new MouseEventHandler(HeaderBorder_MouseEnter);
            headerBorder.MouseLeave += new MouseEventHandler(HeaderBorder_MouseLeave);
        }
        private void HeaderBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            pupop.IsOpen = false;
        }

        private void HeaderBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            pupop.IsOpen = true;
        }

        public string IpAndPort
        {
            get
            {
                return (string)GetValue(IpAndPortProperty);
            }

            set
            {
                SetValue(IpAndPortProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets BannerColor
        /// </summary>
        public Brush BannerColor
        {
            get
            {
                return (Brush)this.GetValue(BannerColorProperty);
            }

            set
            {
                this.SetValue(BannerColorProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets Header
        /// </summary>
        public string Header
        {
            get
            {
                return (string)GetValue(HeaderProperty);
            }

            set
            {
                SetValue(HeaderProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to show help
        /// </summary>
        public bool IsShowHelp { get; set; }
    }
}
