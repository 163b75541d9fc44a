/*
 * A toolbar text box for typing a new value. While empty and unfocused it shows a gray italic
 * hint, and releasing Return over real input raises Entered. The private IsPrompt flag drives the
 * hint. The focus handlers switch the flag, and the key handler checks it, so the hint text is
 * never reported as a value.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CIRUI;
using System;

namespace Monitor.UI
{
    public class MonitorPromptBox : CIRToolBarTextBox
    {
        private bool isPrompt;
        #region event


        public event EventHandler Entered;

        #endregion

        #region 提示

        /// <summary>
        /// 提示
        /// </summary>
        private bool IsPrompt
        {
            get
            {
                return isPrompt;
            }
            set
            {
                // Either branch replaces Text, so leaving hint mode always starts with an empty
                // box.
                isPrompt = value;
                if (isPrompt)
                {
                    Text = "请输入新值...";
                    FontStyle = FontStyles.Italic;
                    Foreground = Brushes.Gray;
                }
                else
                {
                    Text = "";
                    FontStyle = FontStyles.Normal;
                    Foreground = Brushes.Black;
                }
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// lostfocus
        /// </summary>
        private void MonitorPromptBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only an empty box goes back to the hint; entered text survives the loss of focus.
            if (string.IsNullOrEmpty(this.Text))
            {
                IsPrompt = true;
            }
        }

        /// <summary>
        /// gotfocus
        /// </summary>
        private void MonitorPromptBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (IsPrompt)
            {
                IsPrompt = false;
            }
        }

        /// <summary>
        /// 单击回车键
        /// </summary>
        private void MonitorPromptBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Return is ignored while the hint is shown.
            if (e.Key == Key.Return && !IsPrompt)
            {
                if (Entered != null)
                {
                    // Handlers get no key data; they read the new value from the sender's Text.
                    Entered(this, EventArgs.Empty);
                }
                this.Focus();
            }
        }
        #endregion

        public MonitorPromptBox()
        {
            // Starts in hint mode, so a new box shows the hint until it first gets focus.
            IsPrompt = true;
            this.PreviewKeyUp += new KeyEventHandler(MonitorPromptBox_PreviewKeyUp);
            this.GotFocus += new RoutedEventHandler(MonitorPromptBox_GotFocus);
            this.LostFocus += new RoutedEventHandler(MonitorPromptBox_LostFocus);
        }
    }
}
