/*
 * A toolbar text box that shows a gray italic hint while it is empty and unfocused, and clears the
 * hint when it gets focus. Pressing Enter raises Entered, but only while the box holds real user
 * text. The hint text and the user's text share the Text property, so IsPrompt decides which of
 * the two it currently holds.
 */
using CIRUI;
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

namespace Monitor.UI
{
    /// <summary>
    /// 带提示的搜索Tex资源树
    /// </summary>
    public class ResourceTreeSearchTextBlock : CIRToolBarTextBox
    {
        /// <summary>
        /// True while Text holds the hint and not user input; the key handler checks it so the hint
        /// is never sent as a search.
        /// </summary>
        private bool isPrompt;
        private bool IsPrompt
        {
            get { return isPrompt; }
            // Setting this also rewrites Text. Turning it off clears the hint to an empty string,
            // so the user starts typing into a blank box.
            set
            {
                isPrompt = value;
                if (isPrompt)
                {
                    this.Text = "请输入文本按回车";
                    this.FontStyle = FontStyles.Italic;
                    this.Foreground = Brushes.Gray;
                }
                else
                {
                    this.Text = "";
                    this.FontStyle = FontStyles.Normal;
                    this.Foreground = Brushes.Black;
                }
            }
        }

        public event EventHandler Entered;

        public ResourceTreeSearchTextBlock()
        {
            this.IsPrompt = true;

            this.PreviewKeyUp += new KeyEventHandler(ResourceTreeSearchTextBlock_PreviewKeyUp);
            this.GotFocus += new RoutedEventHandler(ResourceTreeSearchTextBlock_GotFocus);
            this.LostFocus += new RoutedEventHandler(ResourceTreeSearchTextBlock_LostFocus);
        }
        void ResourceTreeSearchTextBlock_LostFocus(object sender, RoutedEventArgs e)
        {
            // The hint comes back only if the user left the box empty; typed text is kept as it
            // is.
            if (string.IsNullOrEmpty(this.Text))
            {
                this.IsPrompt = true;
            }
        }
        void ResourceTreeSearchTextBlock_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.IsPrompt)
            {
                this.IsPrompt = false;
            }
        }
        private void ResourceTreeSearchTextBlock_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Uses PreviewKeyUp, so the check runs when Enter is released; while the hint is
            // showing, Enter does nothing.
            if ((e.Key == Key.Return) && !this.IsPrompt)
            {
                if (Entered != null) { Entered(this, EventArgs.Empty); }
                // Focus is taken back after the Entered handlers run, so the user can edit the
                // text and search again.
                this.Focus();
            }
        }
    }
}
