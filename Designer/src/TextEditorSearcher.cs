/*
 * Finds LookFor in the document's full text, with optional case-sensitive and whole-word matching,
 * searching forward or backward from an offset. FindNext clamps the offset into the text and calls
 * Find once. If that fails, it sets loopedAround and calls Find again from the opposite end. A hit
 * comes back as a TextRange of LookFor's length.
 */
using System;
using CIRUI;
using ICSharpCode.TextEditor.Document;

namespace Designer
{
    /// <summary>
    /// 在编辑器文档中查找文本（可区分大小写、可全字匹配）：从给定位置向后（或向前）找，到头后从另一端接着找
    /// </summary>
    public class TextEditorSearcher
    {
        public string LookFor { get; set; }
        public bool MatchCase { get; set; }
        public bool MatchWholeWordOnly { get; set; }
        public IDocument Document { get; set; }

        /// <param name="loopedAround">从起点到文档一端没有找到、从另一端重新找时为 true</param>
        /// <returns>找到的位置；文档中没有时为 null</returns>
        public TextRange FindNext(int beginAtOffset, bool searchBackward, out bool loopedAround)
        {
            loopedAround = false;
            if (string.IsNullOrEmpty(LookFor) || Document == null)
                return null;
            string text = Document.TextContent;
            int i = Find(text, Math.Max(0, Math.Min(beginAtOffset, text.Length)), searchBackward);
            if (i < 0)
            {
                loopedAround = true;
                i = Find(text, searchBackward ? text.Length : 0, searchBackward);
            }
            return i < 0 ? null : new TextRange(Document, i, LookFor.Length);
        }

        private int Find(string text, int from, bool backward)
        {
            StringComparison cmp = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            while (true)
            {
                // With from <= 0 nothing lies before the start, so a backward search returns -1
                // without calling LastIndexOf with a negative start index.
                int i = backward ? (from <= 0 ? -1 : text.LastIndexOf(LookFor, from - 1, cmp)) : text.IndexOf(LookFor, from, cmp);
                if (i < 0 || !MatchWholeWordOnly || (!IsWordChar(text, i - 1) && !IsWordChar(text, i + LookFor.Length)))
                    return i;
                // Whole-word example: text "ab abc", LookFor "ab", forward from 1. The search
                // finds 3 and rejects it because 'c' follows. from becomes 4, and the next IndexOf
                // gives -1.
                from = backward ? i : i + 1;
            }
        }

        private static bool IsWordChar(string text, int i)
        {
            return i >= 0 && i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_');
        }
    }
}
