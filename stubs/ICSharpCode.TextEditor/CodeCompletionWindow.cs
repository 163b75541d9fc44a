// Stand-in for ICSharpCode.TextEditor, written for this project: the completion list that pops up
// under the caret, lists a provider's entries and inserts the chosen one.
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Util;

namespace ICSharpCode.TextEditor.Gui.CompletionWindow
{
    public interface ICompletionData
    {
        string Text { get; }
        string Description { get; }
        /// <summary>Inserts the entry at the caret; the word typed since the list opened is selected and gets replaced.</summary>
        bool InsertAction(TextArea textArea, char ch);
    }

    public interface ICompletionDataProvider
    {
        ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped);
    }

    /// <summary>
    /// The typed word selects the first entry starting with it; Up/Down/PageUp/PageDown move, Enter,
    /// Tab or a double click insert, Escape, a character that is no word character, moving the
    /// caret before the start or leaving the editor close the list.
    /// </summary>
    public class CodeCompletionWindow : Form
    {
        private readonly TextArea area;
        private readonly int start;
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Text" };
        private readonly Label description = new Label { Dock = DockStyle.Bottom, Height = 40 };

        private CodeCompletionWindow(Form parent, TextArea area, ICompletionData[] data)
        {
            this.area = area;
            start = area.Caret.Offset;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            Owner = parent;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(280, 200);
            Point p = area.PointToScreen(area.GetPositionFromCharIndex(area.doc.ToView(start)));
            Location = new Point(p.X, p.Y + area.Font.Height);
            list.Items.AddRange(data);
            list.SelectedIndexChanged += (s, e) => description.Text = (list.SelectedItem as ICompletionData)?.Description;
            list.DoubleClick += (s, e) => Complete('\n');
            list.KeyDown += (s, e) => e.Handled = ProcessKey(e.KeyData);
            Controls.Add(list);
            Controls.Add(description);
            list.SelectedIndex = 0;
            area.completion = this;
            area.SelectionChanged += AreaSelectionChanged;
            area.KeyPress += AreaKeyPress;
            area.LostFocus += AreaLostFocus;
        }

        /// <summary>Shows the provider's entries under the caret of the control; null when it has none.</summary>
        public static CodeCompletionWindow ShowCompletionWindow(Form parent, TextEditorControl control, string fileName, ICompletionDataProvider provider, char firstChar)
        {
            TextArea area = control.ActiveTextAreaControl.TextArea;
            area.completion?.Close();
            ICompletionData[] data = provider.GenerateCompletionData(fileName, area, firstChar);
            if (data == null || data.Length == 0)
                return null;
            var window = new CodeCompletionWindow(parent, area, data);
            window.Show();
            return window;
        }

        protected override bool ShowWithoutActivation => true;

        internal bool ProcessKey(Keys key)
        {
            int step = key == Keys.Up ? -1 : key == Keys.Down ? 1 : key == Keys.PageUp ? -8 : key == Keys.PageDown ? 8 : 0;
            if (step != 0)
                list.SelectedIndex = Math.Max(0, Math.Min(list.Items.Count - 1, list.SelectedIndex + step));
            else if (key == Keys.Enter || key == Keys.Tab)
                Complete(key == Keys.Tab ? '\t' : '\n');
            else if (key == Keys.Escape)
                Close();
            else
                return false;
            return true;
        }

        private void Complete(char ch)
        {
            var data = (ICompletionData)list.SelectedItem;
            Close();
            int caret = area.Caret.Offset, from = WordStart(caret);
            area.doc.Select(from, caret);
            data.InsertAction(area, ch);
            area.Focus();
        }

        // Start of the word typed before the caret since the list opened.
        private int WordStart(int caret)
        {
            while (caret > start && TextUtil.IsWordChar(area.Document.TextContent[caret - 1]))
                caret--;
            return caret;
        }

        private void AreaSelectionChanged(object sender, EventArgs e)
        {
            int caret = area.Caret.Offset, from = WordStart(caret);
            if (caret < start)
            {
                Close();
                return;
            }
            string word = area.Document.GetText(from, caret - from);
            for (int i = 0; i < list.Items.Count; i++)
                if (((ICompletionData)list.Items[i]).Text.StartsWith(word, StringComparison.OrdinalIgnoreCase))
                {
                    list.SelectedIndex = i;
                    break;
                }
        }

        private void AreaKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !TextUtil.IsWordChar(e.KeyChar))
                Close();
        }

        // Runs after the focus has moved, so a click into the list keeps it open.
        private void AreaLostFocus(object sender, EventArgs e) =>
            area.BeginInvoke((Action)(() => { if (!IsDisposed && !ContainsFocus && !area.Focused) Close(); }));

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            area.completion = null;
            area.SelectionChanged -= AreaSelectionChanged;
            area.KeyPress -= AreaKeyPress;
            area.LostFocus -= AreaLostFocus;
            base.OnFormClosed(e);
        }
    }
}
