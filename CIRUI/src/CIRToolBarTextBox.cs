namespace CIRUI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Input;

    /// <summary>
    /// Custom ToolBar Text box
    /// </summary>
    [TemplatePart(Name = "Icon", Type = typeof(Image)), TemplatePart(Name = "Border", Type = typeof(Border))]
    public class CIRToolBarTextBox : TextBox
    {
        /// <summary>
        /// ICONSource Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ICONSourceProperty = DependencyProperty.Register("ICONSource", typeof(ImageSource), typeof(CIRToolBarTextBox), null);

        /// <summary>
        /// Initializes a new instance of the CIRToolBarTextBox class
        /// </summary>
        public CIRToolBarTextBox()
        {
            // FindResource throws if the style key cannot be resolved. The template is expected to
            // define an Image named Icon.
            this.Style = this.FindResource("stylesCIRToolBarTextBox") as Style;
        }

        /// <summary>
        /// IconClick Event
        /// </summary>
        public event EventHandler IconClick;

        /// <summary>
        /// Gets or sets ICONSource Property
        /// </summary>
        public ImageSource ICONSource
        {
            get
            {
                return this.GetValue(ICONSourceProperty) as ImageSource;
            }

            set
            {
                this.SetValue(ICONSourceProperty, value);
            }
        }

        /// <summary>
        /// On Apply Template Override 
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Precondition: the template contains an Image named Icon. Each template application
            // subscribes to the new Image.
            var img = this.GetTemplateChild("Icon") as Image;

            img.MouseLeftButtonUp += new MouseButtonEventHandler(Image_MouseLeftButtonUp);
        }

        /// <summary>
        /// Image MouseLeftButtonUp Event
        /// </summary>
        /// <param name="sender"> Event Sender </param>
        /// <param name="e"> Event Argument </param>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Raised on left-button release over the icon, with this box as sender, and only when
            // there is a subscriber.
            if (this.IconClick != null)
            {
                this.IconClick(this, EventArgs.Empty);
            }
        }
    }
}
