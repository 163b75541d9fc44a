/*
 * A toolbar text box that shows a gray italic hint while empty and unfocused, and raises Searched
 * when Return is released over real input. The private IsPrompt flag drives both the hint text and
 * its styling. The focus handlers switch the flag, and the key handler checks it, so the hint
 * itself is never searched.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CIRUI;

namespace Monitor.UI
{
    public class ControlFileSearchTextBlock : CIRToolBarTextBox
    {
        private bool isPrompt;

        public event EventHandler Searched;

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
                // Either branch overwrites Text: true puts the hint in and false empties the box,
                // so leaving hint mode always starts from an empty box.
                isPrompt = value;
                if (isPrompt)
                {
                    Text = "请输入查询文本后按回车键";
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

        private void ControlFileSearchTextBlock_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only an empty box returns to hint mode, so typed text stays when focus leaves.
            if (string.IsNullOrEmpty(Text))
            {
                IsPrompt = true;
            }
        }

        private void ControlFileSearchTextBlock_GotFocus(object sender, RoutedEventArgs e)
        {
            if (IsPrompt)
            {
                IsPrompt = false;
            }
        }

        /// <summary>
        /// 单击回车键
        /// </summary>
        private void ControlFileSearchTextBlock_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Return is ignored while the hint is showing.
            if (e.Key == Key.Return && !IsPrompt)
            {
                if (Searched != null)
                {
                    // Handlers receive the text box as sender and the raw KeyEventArgs, and read
                    // the query from the sender's Text.
                    Searched(sender, e);
                }
                Focus();
            }
        }

        #endregion
        public ControlFileSearchTextBlock()
        {
            // Starts in hint mode, so a new box shows the hint until it first gets focus.
            IsPrompt = true;
            PreviewKeyUp += new KeyEventHandler(ControlFileSearchTextBlock_PreviewKeyUp);
            GotFocus += new RoutedEventHandler(ControlFileSearchTextBlock_GotFocus);
            LostFocus += new RoutedEventHandler(ControlFileSearchTextBlock_LostFocus);
        }
    }
}
