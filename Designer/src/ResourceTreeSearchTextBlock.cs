/*
 * A toolbar search box that shows a gray italic placeholder until it gets focus. When Return is
 * pressed, it asks the main window's resource tree to search for the typed text. The isPrompt
 * flag, set through IsPrompt, records whether Text currently holds the placeholder or real input.
 * Getting focus clears the placeholder, and losing focus with empty text restores it. Key-up
 * ignores Return while the placeholder is showing.
 */
namespace Designer
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using CIRUI;

    [CLSCompliant(false), ComVisible(false)]
    public class ResourceTreeSearchTextBlock : CIRToolBarTextBox
    {
        private bool isPrompt;

        public ResourceTreeSearchTextBlock()
        {
            this.IsPrompt = true;
            base.PreviewKeyUp += new KeyEventHandler(this.ResourceTreeSearchTextBlock_PreviewKeyUp);
            base.GotFocus += new RoutedEventHandler(this.ResourceTreeSearchTextBlock_GotFocus);
            base.LostFocus += new RoutedEventHandler(this.ResourceTreeSearchTextBlock_LostFocus);
        }

        /// <summary>
        /// Setting this property also rewrites Text, so setting it to false erases the text.
        /// Setting it to false only happens in GotFocus, and only while the placeholder is showing.
        /// </summary>
        private bool IsPrompt
        {
            get
            {
                return this.isPrompt;
            }
            set
            {
                this.isPrompt = value;
                if (this.isPrompt)
                {
                    base.Text = "请输入查询文本";
                    base.FontStyle = FontStyles.Italic;
                    base.Foreground = Brushes.Gray;
                }
                else
                {
                    base.Text = "";
                    base.FontStyle = FontStyles.Normal;
                    base.Foreground = Brushes.Black;
                }
            }
        }

        private void ResourceTreeSearchTextBlock_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(base.Text))
            {
                this.IsPrompt = true;
            }
        }

        private void ResourceTreeSearchTextBlock_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.IsPrompt)
            {
                this.IsPrompt = false;
            }
        }

        /// <summary>
        /// 查询资源树中包含指定文本的节点
        /// </summary>
        private void ResourceTreeSearchTextBlock_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Checking IsPrompt first keeps the placeholder text from being sent as a search term.
            // The empty check below covers Return pressed on a box the user has cleared.
            if ((e.Key != Key.Return) || this.IsPrompt)
            {
                return;
            }
            if (string.IsNullOrEmpty(base.Text))
            {
                return;
            }
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.SearchItem(base.Text);
            // Focus is requested again after the search. If focus had left the box, GotFocus runs
            // but keeps the typed text, because IsPrompt is already false.
            base.Focus();
        }

        public void SetFocus()
        {
            base.Focus();
        }

    }
}
