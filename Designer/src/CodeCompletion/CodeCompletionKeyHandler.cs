/*
 * Offers a completion list whenever "<" is typed into a text editor that is not read-only. Attach
 * hooks the handler into the text area's key events. On "<" the handler inserts the character
 * itself and opens the completion window with this object as the data provider, and the window
 * then calls GenerateCompletionData. That method finds the innermost unclosed tag before the
 * caret. Inside a job type other than serial or parallel it offers job attributes, and anywhere
 * else it offers job type names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CIRUI;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using ZalteVex;

namespace Designer.CodeCompletion
{
    /// <summary>
    /// 模块代码编辑器的自动完成：输入“&lt;”时，在作业节点内列出作业属性，其他位置列出作业（组）节点类型
    /// </summary>
    public class CodeCompletionKeyHandler : ICompletionDataProvider
    {
        private readonly TextEditorControl editor;

        private CodeCompletionKeyHandler(TextEditorControl editor)
        {
            this.editor = editor;
        }

        /// <summary>
        /// 挂到编辑器上（只读时不弹出）；说明显示在完成列表中
        /// </summary>
        public static CodeCompletionKeyHandler Attach(System.Windows.Forms.Control control, UserControlModulDesigner designer, CIRHelpTip tip)
        {
            TextEditorControl editor = control as TextEditorControl;
            if (editor == null)
                return null;
            CodeCompletionKeyHandler handler = new CodeCompletionKeyHandler(editor);
            // Returning true from this handler marks the key as handled, so the text area does not
            // insert the character on its own.
            editor.ActiveTextAreaControl.TextArea.KeyEventHandler += handler.TextAreaKeyEventHandler;
            return handler;
        }

        private bool TextAreaKeyEventHandler(char ch)
        {
            if (ch != '<' || editor.IsReadOnly)
                return false;
            // The "<" is inserted before the window opens, so the document already holds it when
            // the completion data is built.
            editor.ActiveTextAreaControl.TextArea.InsertString("<");
            CodeCompletionWindow.ShowCompletionWindow(editor.FindForm(), editor, null, this, ch);
            return true;
        }

        public ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
        {
            // Only the text before the caret is scanned, so tags that follow it have no effect on
            // the list.
            string tag = OpenTag(textArea.Document.GetText(0, textArea.Caret.Offset));
            CData_JobType jobType = tag == null ? null : Global.ZalteVex.GetDataObject_JobType(tag);
            if (jobType != null && tag != "serial" && tag != "parallel")
            {
                // Enum members are compared by their underlying values, so only the attributes
                // declared up to monititle are offered.
                return Enum.GetValues(typeof(EJobAttribute)).Cast<EJobAttribute>()
                    .Where(a => a <= EJobAttribute.monititle).Select(a => (ICompletionData)new CIRCodeCompletionData(a)).ToArray();
            }
            return Global.ZalteVex.DataContainer_JobType.List.Where(t => t.TypeName != "begin" && t.TypeName != "end")
                .Select(t => (ICompletionData)new CIRCodeCompletionData(t.TypeName, t.Description, 0, CodeCompletionDataType.JobNode)).ToArray();
        }

        /// <summary>
        /// 光标前最内层未闭合的标签名；没有时为 null
        /// </summary>
        private static string OpenTag(string text)
        {
            Stack<string> open = new Stack<string>();
            int i = 0;
            // The loop also stops when "<" is the last character, which is the case for the "<"
            // just inserted, so a tag that is still being typed is never read.
            while ((i = text.IndexOf('<', i)) >= 0 && i + 1 < text.Length)
            {
                int end = text.IndexOf('>', i);
                // A "<" with no later ">" ends the scan, because everything after it is
                // unfinished.
                if (end < 0)
                    break;
                string body = text.Substring(i + 1, end - i - 1).Trim();
                if (body.StartsWith("/"))
                {
                    // A closing tag pops whatever is on top without checking its name, and a stray
                    // closing tag on an empty stack is ignored.
                    if (open.Count > 0)
                        open.Pop();
                }
                else if (body.Length > 0 && !body.EndsWith("/") && body[0] != '?' && body[0] != '!')
                {
                    // The tag name is the text up to the first space, so attributes are dropped.
                    open.Push(body.Split(' ')[0]);
                }
                i = end + 1;
            }
            return open.Count == 0 ? null : open.Peek();
        }
    }
}
