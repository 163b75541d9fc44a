/*
 * A text link: any string content is wrapped in an underlined TextBlock, and Text is a dependency
 * property that forwards its value to Content. Click is raised on every left-button release over
 * the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 超链接样式的按钮：蓝色下划线文字（Text 或 Content），单击发出 Click
    /// </summary>
    public class UserControlLinkButton : ContentControl
    {
        /// <summary>
        /// The change callback sets Content, which passes through OnContentChanged and becomes
        /// underlined text.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(UserControlLinkButton),
            new PropertyMetadata(null, (d, e) => ((UserControlLinkButton)d).Content = e.NewValue));

        public event EventHandler Click;

        public UserControlLinkButton()
        {
            Foreground = Brushes.Blue;
            Cursor = Cursors.Hand;
            VerticalAlignment = VerticalAlignment.Center;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // Replacing Content calls this method again with a TextBlock, which is not a string,
            // so the wrapping happens only once.
            string text = newContent as string;
            if (text != null)
                Content = new TextBlock() { Text = text, TextDecorations = TextDecorations.Underline };
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }
}
