/*
 * Hosts a WinForms text editor inside WPF to show a module's XML with element folding. Refresh
 * reloads the text from the module. GetCurrJobName finds the job around the caret by searching the
 * raw text for name tags. GotoForJobName finds an exact <name>jobName</name> string and selects
 * its line through SelectPointLine. Dispose detaches the editor from the host before disposing
 * both.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using ICSharpCode.TextEditor;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 模块代码（XML）编辑器：MEditor 装入模块的 XMLString，按元素折叠；可按作业名定位（每个作业元素的第一行为 &lt;name&gt;作业名&lt;/name&gt;）
    /// </summary>
    public class UserControlModulXMLEditor : UserControl, IDisposable
    {
        private const string NameTag = "<name>", NameEndTag = "</name>";
        private readonly WindowsFormsHost mHost = new WindowsFormsHost();
        private readonly CData_Modul mModul;

        /// <summary>
        /// 在编辑区单击
        /// </summary>
        public event EventHandler TextAreaClick;

        public UserControlModulXMLEditor(CData_Modul modul)
        {
            mModul = modul;
            MEditor = new TextEditorControl() { Font = new System.Drawing.Font("宋体", 10) };
            MEditor.Document.FoldingManager.FoldingStrategy = new XmlFoldingStrategy();
            MEditor.ActiveTextAreaControl.TextArea.MouseClick += (s, e) => { if (TextAreaClick != null) TextAreaClick(this, EventArgs.Empty); };
            mHost.Child = MEditor;
            Content = mHost;
            // The text is loaded once here; later changes to the module need another Refresh call.
            Refresh();
        }

        public TextEditorControl MEditor { get; private set; }

        /// <summary>
        /// 重新装入模块代码
        /// </summary>
        public void Refresh()
        {
            MEditor.Text = mModul.XMLString;
        }

        /// <summary>
        /// 光标所在作业的名称：光标在作业开始的标签行或名称行时为该作业，否则为光标之前最近的作业；没有作业时为空串
        /// </summary>
        public string GetCurrJobName()
        {
            string text = MEditor.Document.TextContent;
            // Clamped so a caret offset past the end cannot push the searches out of range.
            int caret = Math.Min(MEditor.ActiveTextAreaControl.Caret.Offset, text.Length);
            // Start of the caret's line: just after the previous newline, or 0.
            int lineStart = caret == 0 ? 0 : text.LastIndexOf('\n', caret - 1) + 1;
            int next = text.IndexOf(NameTag, lineStart, StringComparison.Ordinal);
            int prev = lineStart == 0 ? -1 : text.LastIndexOf(NameTag, lineStart - 1, StringComparison.Ordinal);
            // Uses the next name tag when there is no earlier one, or when at most one '<' lies
            // between the line start and that tag. For example, with the caret on "<job>" and
            // "<name>A</name>" on the next line, only one '<' lies in between, so A is chosen;
            // deeper inside a job, more tags come first and the nearest earlier name tag is used.
            int at = next >= 0 && (prev < 0 || text.Substring(lineStart, next - lineStart).Count(c => c == '<') <= 1) ? next : prev;
            if (at < 0)
                return string.Empty;
            at += NameTag.Length;
            // Without a closing tag the result is empty.
            int end = text.IndexOf(NameEndTag, at, StringComparison.Ordinal);
            return end < 0 ? string.Empty : text.Substring(at, end - at).Trim();
        }

        /// <summary>
        /// 选中作业名所在的行（找不到时不动）
        /// </summary>
        public void GotoForJobName(string jobName)
        {
            // Only an exact match is found, so extra whitespace inside the tags is missed; if
            // names repeat, the first match wins.
            int at = MEditor.Document.TextContent.IndexOf(NameTag + jobName + NameEndTag, StringComparison.Ordinal);
            if (at >= 0)
                SelectPointLine(MEditor.Document.GetLineNumberForOffset(at));
        }

        /// <summary>
        /// 选中第 line 行（从 0 起）并滚动到该行
        /// </summary>
        public void SelectPointLine(int line)
        {
            // Clamps line to the document's range; for example, 50 in a 10-line document becomes
            // 9.
            line = Math.Max(0, Math.Min(line, MEditor.Document.TotalNumberOfLines - 1));
            TextLocation start = new TextLocation(0, line);
            TextLocation end = new TextLocation(MEditor.Document.GetLineSegment(line).Length, line);
            MEditor.ActiveTextAreaControl.SelectionManager.SetSelection(start, end);
            // The caret goes to the end of the selected line.
            MEditor.ActiveTextAreaControl.Caret.Position = end;
        }

        public void Dispose()
        {
            // The editor is detached from the host before it is disposed.
            mHost.Child = null;
            MEditor.Dispose();
            mHost.Dispose();
        }
    }
}
