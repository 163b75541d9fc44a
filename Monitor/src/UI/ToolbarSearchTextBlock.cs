/*
 * The same hint-and-Enter search box as ResourceTreeSearchTextBlock, with a different hint. Its
 * prompt state also sets a smaller font, a fixed height and vertically centered content. Entered
 * is raised on Enter only when the box holds user text, and the hint comes back when focus leaves
 * an empty box.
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
    public class ToolBarSearchTextBlock : CIRToolBarTextBox
    {
        private bool isPrompt;
        private bool IsPrompt
        {
            get { return isPrompt; }
            set
            {
                isPrompt = value;
                if (isPrompt)
                {
                    // The prompt branch also sets the font size, height and vertical alignment.
                    // The non-prompt branch never resets them, so they stay in place after the
                    // user starts typing.
                    this.Text = "请输入容器名称,作业名称,程序名称...";
                    this.FontStyle = FontStyles.Italic;
                    this.FontSize = 11;
                    this.Height = 21;
                    this.VerticalContentAlignment = VerticalAlignment.Center;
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

        public ToolBarSearchTextBlock()
        {
            this.IsPrompt = true;

            this.PreviewKeyUp += new KeyEventHandler(ResourceTreeSearchTextBlock_PreviewKeyUp);
            this.GotFocus += new RoutedEventHandler(ResourceTreeSearchTextBlock_GotFocus);
            this.LostFocus += new RoutedEventHandler(ResourceTreeSearchTextBlock_LostFocus);
        }
        void ResourceTreeSearchTextBlock_LostFocus(object sender, RoutedEventArgs e)
        {
            // Any text the user typed, including spaces, stays in the box; only an empty box shows
            // the hint again.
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
            // The Enter check runs on key release, and the IsPrompt test stops the hint text from
            // being sent as a search term.
            if ((e.Key == Key.Return) && !this.IsPrompt)
            {
                if (Entered != null) { Entered(this, EventArgs.Empty); }
                this.Focus();
            }
        }
    }
}
