using CIRUI;

namespace Monitor.UI
{
    /// <summary>
    /// Text block variant whose only addition is the text constructor.
    /// </summary>
    public class MonitorTextBlock : CIRTextBlock
    {
        #region 构造
        /// <summary>
        /// 构造空文本块
        /// </summary>
        public MonitorTextBlock()
        {
            InitContext(string.Empty);
        }

        /// <summary>
        /// 构造指定文本块
        /// </summary>
        /// <param name="text"></param>
        public MonitorTextBlock(string text)
        {
            InitContext(text);
        }
        /// <summary>
        /// 初始化内容
        /// </summary>
        /// <param name="text">文本</param>
        private void InitContext(string text)
        {
            Text = text;
        }
        #endregion
    }
}
