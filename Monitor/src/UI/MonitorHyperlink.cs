/*
 * Shows a WPF Hyperlink inside a TextBlock as the control's content and keeps the link text in a
 * field. Setting Text rebuilds the link's inlines from that text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Monitor.UI
{
    public class MonitorHyperlink : UserControl
    {
        #region 构造

        private string text;

        /// <summary>
        /// 当前文本
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                // Clearing first leaves the link with exactly one Run. This writes to mHyperlink,
                // so after MHyperlink is replaced, changes go to the new object rather than the
                // one in the TextBlock.
                mHyperlink.Inlines.Clear();
                mHyperlink.Inlines.Add(new Run(text));
            }
        }

        private Hyperlink mHyperlink;

        
        public Hyperlink MHyperlink
        {
            get { return mHyperlink; }
            set { mHyperlink = value; }
        }        
        private void InitContext()
        {
            // Built from the text field, which is why both constructors assign text before calling
            // this.
            mHyperlink = new Hyperlink(new Run(text));
            Content = new TextBlock(mHyperlink);
        }
        /// <summary>
        /// 构造空文本框
        /// </summary>
        public MonitorHyperlink()
        {
            text = string.Empty;
            InitContext();
        }

        /// <summary>
        /// 构造指定文本框
        /// </summary>
        /// <param name="text"></param>
        public MonitorHyperlink(string text)
        {
            this.text = text;
            InitContext();
        }
        #endregion
    }
}
