// Stand-in for ICSharpCode.TextEditor, written for this project: the editor control, its text area
// (a RichTextBox that holds and shows the text), the caret and text positions.
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Actions;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor.Gui.CompletionWindow;

namespace ICSharpCode.TextEditor
{
    /// <summary>Called with each typed character before it is inserted; true swallows it.</summary>
    public delegate bool KeyEventHandler(char ch);

    public enum CaretMode { InsertMode, OverwriteMode }

    /// <summary>Zero-based position: X is the column, Y the line.</summary>
    public struct TextLocation
    {
        public TextLocation(int column, int line) { X = column; Y = line; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Column => X;
        public int Line => Y;
    }

    public abstract class TextEditorControlBase : UserControl
    {
        protected TextEditorControlBase()
        {
            ActiveTextAreaControl = new TextAreaControl { Dock = DockStyle.Fill };
            Controls.Add(ActiveTextAreaControl);
            ActiveTextAreaControl.TextArea.TextChanged += (s, e) => OnTextChanged(e);
        }

        public TextAreaControl ActiveTextAreaControl { get; }
        public IDocument Document => ActiveTextAreaControl.Document;
        public override string Text { get => Document.TextContent; set => Document.TextContent = value; }
        public bool IsReadOnly { get => ActiveTextAreaControl.TextArea.ReadOnly; set => ActiveTextAreaControl.TextArea.ReadOnly = value; }

        /// <summary>FullRow marks the caret line with a line above and below it.</summary>
        public LineViewerStyle LineViewerStyle
        {
            get => ActiveTextAreaControl.TextArea.LineViewerStyle;
            set { ActiveTextAreaControl.TextArea.LineViewerStyle = value; ActiveTextAreaControl.TextArea.Invalidate(); }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ActiveTextAreaControl.TextArea.Font = Font;
        }

        // The menu sits on the text area, which has the focus, so its shortcuts fire while typing.
        public override ContextMenu ContextMenu { get => ActiveTextAreaControl.TextArea.ContextMenu; set => ActiveTextAreaControl.TextArea.ContextMenu = value; }

        private RichTextBox splitView;

        public bool IsSplited => splitView != null;

        /// <summary>Shows or hides a second view of the same text above the editor, scrolled on its own.</summary>
        public void Split()
        {
            if (splitView == null)
            {
                splitView = new RichTextBox { Dock = DockStyle.Top, Height = Height / 2, ReadOnly = true, WordWrap = false, Font = Font, Text = Text };
                ActiveTextAreaControl.TextArea.TextChanged += SyncSplitView;
                Controls.Add(splitView);
            }
            else
            {
                ActiveTextAreaControl.TextArea.TextChanged -= SyncSplitView;
                Controls.Remove(splitView);
                splitView.Dispose();
                splitView = null;
            }
        }

        private void SyncSplitView(object sender, EventArgs e) { splitView.Text = Text; }
    }

    public class TextEditorControl : TextEditorControlBase { }

    public class TextAreaControl : Panel
    {
        internal TextAreaControl()
        {
            TextArea = new TextArea { Dock = DockStyle.Fill };
            Controls.Add(TextArea);
        }

        public TextArea TextArea { get; }
        public Caret Caret => TextArea.Caret;
        public SelectionManager SelectionManager => TextArea.SelectionManager;
        public IDocument Document => TextArea.Document;
    }

    public class TextArea : RichTextBox
    {
        internal readonly DefaultDocument doc;
        internal CodeCompletionWindow completion;
        internal LineViewerStyle LineViewerStyle;

        internal TextArea()
        {
            WordWrap = false;
            AcceptsTab = true;
            DetectUrls = false;
            HideSelection = false;
            BorderStyle = BorderStyle.None;
            BackColor = SystemColors.Window;
            doc = new DefaultDocument(this);
            Caret = new Caret(this);
            SelectionManager = new SelectionManager(this);
        }

        public IDocument Document => doc;
        public Caret Caret { get; }
        public SelectionManager SelectionManager { get; }
        public event KeyEventHandler KeyEventHandler;

        /// <summary>Inserts at the caret, replacing the selection; the caret ends after the text.</summary>
        public void InsertString(string text) => doc.Replace(doc.SelectionStart, doc.SelectionEnd - doc.SelectionStart, text);

        /// <summary>Runs the edit command of a key (Ctrl+A/C/X/V/Z/Y, Delete); false for other keys.</summary>
        public bool ExecuteDialogKey(Keys keyData) => EditActions.Run(this, keyData);

        protected override bool IsInputKey(Keys keyData) => (completion != null && keyData == Keys.Escape) || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (completion != null && completion.ProcessKey(e.KeyData))
            {
                e.Handled = e.SuppressKeyPress = true;
                return;
            }
            if (e.KeyData == Keys.Insert)
                Caret.ToggleMode();
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!char.IsControl(e.KeyChar) && KeyEventHandler != null && KeyEventHandler(e.KeyChar))
                e.Handled = true;
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (LineViewerStyle == LineViewerStyle.FullRow)
                Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg != 0x000F || LineViewerStyle != LineViewerStyle.FullRow) // WM_PAINT
                return;
            int y = GetPositionFromCharIndex(GetFirstCharIndexOfCurrentLine()).Y;
            using (Graphics g = CreateGraphics())
            {
                g.DrawLine(Pens.LightSteelBlue, 0, y - 1, ClientSize.Width, y - 1);
                g.DrawLine(Pens.LightSteelBlue, 0, y + Font.Height, ClientSize.Width, y + Font.Height);
            }
        }
    }

    /// <summary>The caret is the end of the text area's selection.</summary>
    public class Caret
    {
        private readonly TextArea area;

        internal Caret(TextArea area)
        {
            this.area = area;
            area.SelectionChanged += (s, e) => PositionChanged?.Invoke(this, e);
        }

        public event EventHandler PositionChanged;
        public event EventHandler CaretModeChanged;
        public CaretMode CaretMode { get; private set; }
        public int Offset => area.doc.SelectionEnd;
        public int Line => Position.Line;
        public int Column => Position.Column;

        /// <summary>Setting it keeps a selection that starts or ends there, else clears it; scrolls to it.</summary>
        public TextLocation Position
        {
            get => area.Document.OffsetToPosition(Offset);
            set
            {
                int offset = area.doc.PositionToOffset(value);
                if (offset != area.doc.SelectionStart && offset != Offset)
                    area.doc.Select(offset, offset);
                area.ScrollToCaret();
            }
        }

        // The RichTextBox itself switches to overwriting on the Insert key; this follows it.
        internal void ToggleMode()
        {
            CaretMode = CaretMode == CaretMode.InsertMode ? CaretMode.OverwriteMode : CaretMode.InsertMode;
            CaretModeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
