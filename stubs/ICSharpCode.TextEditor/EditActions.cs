// Stand-in for ICSharpCode.TextEditor, written for this project: the edit commands of the keys
// that TextArea.ExecuteDialogKey runs.
using System.Windows.Forms;

namespace ICSharpCode.TextEditor.Actions
{
    internal static class EditActions
    {
        /// <summary>Editing keys do nothing on a read-only text area but still count as handled.</summary>
        internal static bool Run(TextArea area, Keys keyData)
        {
            bool edit = !area.ReadOnly;
            switch (keyData)
            {
                case Keys.Control | Keys.A:
                    area.SelectAll();
                    return true;
                case Keys.Control | Keys.C:
                    area.Copy();
                    return true;
                case Keys.Control | Keys.X:
                    area.Copy();
                    if (edit && area.SelectionLength > 0)
                        area.InsertString(string.Empty);
                    return true;
                case Keys.Control | Keys.V:
                    if (edit && Clipboard.ContainsText())
                        area.InsertString(Clipboard.GetText());
                    return true;
                case Keys.Delete:
                    if (!edit)
                        return true;
                    int caret = area.Caret.Offset;
                    if (area.SelectionLength == 0 && caret < area.Document.TextLength)
                        area.doc.Select(caret, caret + 1);
                    area.InsertString(string.Empty);
                    return true;
                case Keys.Control | Keys.Z:
                    if (edit && area.CanUndo)
                        area.Undo();
                    return true;
                case Keys.Control | Keys.Y:
                    if (edit && area.CanRedo)
                        area.Redo();
                    return true;
            }
            // Any other key gives false here, while the library's own ExecuteDialogKey also runs
            // edit actions for caret movement, Backspace, Tab and Enter.
            return false;
        }
    }
}
