/*
 * A 140 by 22 text box that starts with the given text, treating null as empty. Each time the
 * mouse enters, its tooltip is set to the current text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FensaNia;
using CIRUI;

namespace Monitor.UI
{
    public class MonitorTextBox : CIRTextBox
    {
        #region 构造
        /// <summary>
        /// 构造空文本框
        /// </summary>
        public MonitorTextBox()
        {
            InitContext(string.Empty);
        }

        /// <summary>
        /// 构造指定文本框
        /// </summary>
        /// <param name="text"></param>
        public MonitorTextBox(string text)
        {
            InitContext(text);
        }
        /// <summary>
        /// 初始化内容
        /// </summary>
        /// <param name="text"></param>
        private void InitContext(string text)
        {
            // Null becomes empty, so this never sets Text to null.
            if (text == null)
            {
                text = string.Empty;
            }
            Height = 22;
            Width = 140;
            Text = text;
            //超文本显示
            this.MouseEnter += new System.Windows.Input.MouseEventHandler(MonitorTextBox_MouseEnter);
        }
        /// <summary>
        /// 鼠标进入文本，超文本提示
        /// </summary>
        void MonitorTextBox_MouseEnter(object sender, MouseEventArgs e)
        {
            // An empty box keeps whatever tooltip an earlier mouse entry set.
            if (!string.IsNullOrEmpty(Text))
            {
                ToolTip = Text;
            }
        }
        #endregion        
    }
}
