/*
 * Finds the LookFor text in an editor document from an offset, forward or backward, and returns
 * the hit as a TextRange. Comparison is ordinal and ignores case unless MatchCase is set.
 */
using System;
using CIRUI;
using ICSharpCode.TextEditor.Document;

namespace Monitor
{
    /// <summary>
    /// 在编辑器文档中查找文字
    /// </summary>
    public class TextEditorSearcher
    {
        public IDocument Document { get; set; }
        public string LookFor { get; set; }
        public bool MatchCase { get; set; }

        /// <summary>
        /// 从 beginAtOffset 起查找下一处；找不到时 isFinished 为 true 并返回 null
        /// </summary>
        public TextRange FindNext(int beginAtOffset, bool searchBackward, out bool isFinished)
        {
            isFinished = false;
            // Returns null with isFinished still false, which tells this case apart from "no more
            // matches".
            if (Document == null || string.IsNullOrEmpty(LookFor))
                return null;
            string text = Document.TextContent;
            StringComparison cmp = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            // Clamps the offset: -5 becomes 0, and any offset past the end becomes the text
            // length.
            int start = Math.Max(0, Math.Min(beginAtOffset, text.Length));
            // A backward match must end before start. In "abcabc" searching "abc", start 6 finds 3
            // and start 3 finds 0; forward from 3 finds 3.
            int index = searchBackward ? (start == 0 ? -1 : text.LastIndexOf(LookFor, start - 1, cmp)) : text.IndexOf(LookFor, start, cmp);
            if (index < 0)
            {
                isFinished = true;
                return null;
            }
            return new TextRange(Document, index, LookFor.Length);
        }
    }
}
