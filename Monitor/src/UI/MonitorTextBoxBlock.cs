/*
 * A horizontal pair of a MonitorTextBlock label and a MonitorTextBox, with Title and Text passing
 * straight through to them.
 */
using System.Windows.Controls;

namespace Monitor.UI
{
    public class MonitorTextBoxBlock:StackPanel
    {
        /// <summary>
        /// 文本框标题
        /// </summary>
        public string Title
        {
            get { return mMonitorTextBlock.Text; }
            set { mMonitorTextBlock.Text = value; }
        }

        /// <summary>
        /// 文本框内容
        /// </summary>
        public string Text
        {
            get { return mMonitorTextBox.Text; }
            set { mMonitorTextBox.Text = value; }
        }

        /// <summary>
        /// These are created before any constructor body runs, so Title and Text can be assigned
        /// before InitContext adds the controls to the panel.
        /// </summary>
        private MonitorTextBlock mMonitorTextBlock = new MonitorTextBlock();
        private MonitorTextBox mMonitorTextBox = new MonitorTextBox();

        #region 构造

        private void InitContext()
        {
            Orientation = System.Windows.Controls.Orientation.Horizontal;
            // The label is added first so it sits left of the text box.
            Children.Add(mMonitorTextBlock);
            Children.Add(mMonitorTextBox);
        }
        /// <summary>
        /// 构造一个空的组合控件，文本框标签文本和文本框文本使用
        /// </summary>
        public MonitorTextBoxBlock()
        {
            InitContext();
        }
        /// <summary>
        /// 构造一个空的组合控件，文本框标签文本和文本框文本使用
        /// </summary>
        /// <param name="_title">文本框标题</param>
        public MonitorTextBoxBlock(string _title)
        {
            Title = _title;
            InitContext();
        }
        /// <summary>
        /// 构造一个空的组合控件
        /// </summary>
        /// <param name="_title">文本框标签</param>
        /// <param name="_text">文本框文本</param>
        public MonitorTextBoxBlock(string _title, string _text)
        {
            Title = _title;
            // Values set here are kept, because InitContext only adds the existing children and
            // does not reset them.
            Text = _text;
            InitContext();
        }
        #endregion
    }
}
