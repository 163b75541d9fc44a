namespace CIRUI
{
    using ICSharpCode.TextEditor.Document;

    /// <summary>
    /// 代表富文本中标记范围
    /// </summary>
    public class TextRange : AbstractSegment
    {
        /// <summary>
        /// 管理文本的数据对象 
        /// </summary>
        private IDocument _document;

        /// <summary>
        /// 初始化 TextRange 类的新实例。
        /// </summary>
        /// <param name="document">管理文本的数据对象</param>
        /// <param name="offset">偏移值</param>
        /// <param name="length">长度</param>
        public TextRange(IDocument document, int offset, int length)
        {
            // Offset and length are stored as given into the base segment fields and are not
            // checked against the document.
            this._document = document;
            this.offset = offset;
            this.length = length;
        }
    }
}
