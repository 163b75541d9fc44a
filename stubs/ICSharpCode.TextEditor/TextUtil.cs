// Stand-in for ICSharpCode.TextEditor, written for this project: text helpers of the document.
using System.Collections.Generic;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor.Util
{
    internal static class TextUtil
    {
        internal static string NormalizeNewLines(string s) =>
            string.IsNullOrEmpty(s) || s.IndexOf('\r') < 0 ? s ?? string.Empty : s.Replace("\r\n", "\n").Replace('\r', '\n');

        internal static string NewLineOf(string s) => s != null && s.Contains("\r\n") ? "\r\n" : "\n";

        internal static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';

        internal static int[] LineStarts(string s)
        {
            var starts = new List<int> { 0 };
            for (int i = 0; i < s.Length; i++)
                if (s[i] == '\n')
                    starts.Add(i + 1);
            return starts.ToArray();
        }

        internal static List<TextWord> SplitWords(string line)
        {
            var words = new List<TextWord>();
            for (int i = 0, j; i < line.Length; i = j)
            {
                j = i + 1;
                if (IsWordChar(line[i]))
                    while (j < line.Length && IsWordChar(line[j]))
                        j++;
                words.Add(new TextWord(line.Substring(i, j - i), i));
            }
            return words;
        }
    }
}
