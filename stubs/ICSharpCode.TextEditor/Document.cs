// Stand-in for ICSharpCode.TextEditor, written for this project: the document (the text of a text
// area with offsets and lines), segments, selection, undo grouping and folding.
using System;
using System.Collections.Generic;
using ICSharpCode.TextEditor.Util;

namespace ICSharpCode.TextEditor.Document
{
    public enum LineViewerStyle { None, FullRow }

    public enum FoldType { Unspecified }

    public interface IDocument
    {
        /// <summary>Line breaks come back as in the text last set whole ("\r\n" or "\n"); text put in later takes that style.</summary>
        string TextContent { get; set; }
        int TextLength { get; }
        int TotalNumberOfLines { get; }
        string GetText(int offset, int length);
        void Insert(int offset, string text);
        void Remove(int offset, int length);
        void Replace(int offset, int length, string text);
        LineSegment GetLineSegment(int lineNumber);
        int GetLineNumberForOffset(int offset);
        TextLocation OffsetToPosition(int offset);
        int PositionToOffset(TextLocation position);
        FoldingManager FoldingManager { get; }
        UndoStack UndoStack { get; }
    }

    public abstract class AbstractSegment
    {
        protected int offset;
        protected int length;
        public int Offset => offset;
        public int Length => length;
    }

    /// <summary>One line without its line break.</summary>
    public class LineSegment : AbstractSegment
    {
        private readonly IDocument document;

        internal LineSegment(IDocument document, int lineNumber, int offset, int length)
        {
            this.document = document;
            LineNumber = lineNumber;
            this.offset = offset;
            this.length = length;
        }

        public int LineNumber { get; }

        /// <summary>The line cut into words: each run of letters, digits and '_' is one word, every other character is a word of its own.</summary>
        public List<TextWord> Words => TextUtil.SplitWords(document.GetText(offset, length));
    }

    public class TextWord
    {
        internal TextWord(string word, int offset) { Word = word; Offset = offset; }
        public string Word { get; }
        /// <summary>Column of the word in its line.</summary>
        public int Offset { get; }
    }

    /// <summary>
    /// The text of a text area. The RichTextBox keeps each line break as one character; the document
    /// gives the text back with the line break of the text it was given ("\r\n" or "\n"), and maps
    /// its offsets to the box's.
    /// </summary>
    public class DefaultDocument : IDocument
    {
        private readonly TextArea area;
        private string newLine = "\n";
        private string text;
        private int[] lineStarts;

        internal DefaultDocument(TextArea area)
        {
            this.area = area;
            area.TextChanged += (s, e) => text = null;
            FoldingManager = new FoldingManager(this);
        }

        public FoldingManager FoldingManager { get; }
        public UndoStack UndoStack { get; } = new UndoStack();

        /// <summary>Setting it also renews the foldings when a folding strategy is set.</summary>
        public string TextContent
        {
            get { Refresh(); return text; }
            set
            {
                newLine = TextUtil.NewLineOf(value);
                area.Text = TextUtil.NormalizeNewLines(value);
                text = null;
                FoldingManager.UpdateFoldings(null, null);
            }
        }

        public int TextLength => TextContent.Length;
        public int TotalNumberOfLines => LineStarts.Length;
        public string GetText(int offset, int length) => TextContent.Substring(offset, length);
        public void Insert(int offset, string text) => Replace(offset, 0, text);
        public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

        /// <summary>An undoable edit, also on a read-only editor; the caret ends after the new text.</summary>
        public void Replace(int offset, int length, string text)
        {
            bool whole = length == TextLength, readOnly = area.ReadOnly;
            area.ReadOnly = false;
            Select(offset, offset + length);
            area.SelectedText = TextUtil.NormalizeNewLines(text);
            area.ReadOnly = readOnly;
            if (whole)
                newLine = TextUtil.NewLineOf(text);
            this.text = null;
        }

        public LineSegment GetLineSegment(int lineNumber)
        {
            int start = LineStarts[lineNumber];
            int end = lineNumber + 1 < LineStarts.Length ? LineStarts[lineNumber + 1] - newLine.Length : TextLength;
            return new LineSegment(this, lineNumber, start, end - start);
        }

        public int GetLineNumberForOffset(int offset)
        {
            int i = Array.BinarySearch(LineStarts, offset);
            return i >= 0 ? i : ~i - 1;
        }

        public TextLocation OffsetToPosition(int offset)
        {
            int line = GetLineNumberForOffset(offset);
            return new TextLocation(offset - LineStarts[line], line);
        }

        /// <summary>A line past the end counts as the last line; the result stays within the text.</summary>
        public int PositionToOffset(TextLocation position)
        {
            int line = Math.Max(0, Math.Min(position.Line, LineStarts.Length - 1));
            return Math.Min(LineStarts[line] + position.Column, TextLength);
        }

        internal int SelectionStart => ToDocument(area.SelectionStart);
        internal int SelectionEnd => ToDocument(area.SelectionStart + area.SelectionLength);

        internal void Select(int start, int end)
        {
            int viewStart = ToView(start);
            area.Select(viewStart, ToView(end) - viewStart);
        }

        internal int ToView(int offset) => offset - GetLineNumberForOffset(offset) * (newLine.Length - 1);

        // The box may place a selection end after its last character (its closing paragraph mark).
        internal int ToDocument(int viewOffset)
        {
            int extra = newLine.Length - 1, lo = 0, hi = LineStarts.Length - 1;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (LineStarts[mid] - mid * extra <= viewOffset)
                    lo = mid;
                else
                    hi = mid - 1;
            }
            return Math.Min(viewOffset + lo * extra, TextLength);
        }

        private int[] LineStarts { get { Refresh(); return lineStarts; } }

        // The box may tell of a change by its Modified flag before TextChanged comes, so both count.
        private void Refresh()
        {
            if (text != null && !area.Modified)
                return;
            string view = TextUtil.NormalizeNewLines(area.Text);
            text = newLine == "\n" ? view : view.Replace("\n", newLine);
            lineStarts = TextUtil.LineStarts(text);
            area.Modified = false;
        }
    }

    public class DefaultSelection
    {
        internal DefaultSelection(TextLocation start) { StartPosition = start; }
        public TextLocation StartPosition { get; }
    }

    /// <summary>The selection of a text area (one range at most).</summary>
    public class SelectionManager
    {
        private readonly TextArea area;

        internal SelectionManager(TextArea area) { this.area = area; }

        public bool HasSomethingSelected => area.SelectionLength > 0;
        public string SelectedText => area.doc.GetText(area.doc.SelectionStart, area.doc.SelectionEnd - area.doc.SelectionStart);

        public List<DefaultSelection> SelectionCollection
        {
            get
            {
                var list = new List<DefaultSelection>();
                if (HasSomethingSelected)
                    list.Add(new DefaultSelection(area.doc.OffsetToPosition(area.doc.SelectionStart)));
                return list;
            }
        }

        public void SetSelection(TextLocation start, TextLocation end)
        {
            int a = area.doc.PositionToOffset(start), b = area.doc.PositionToOffset(end);
            area.doc.Select(Math.Min(a, b), Math.Max(a, b));
        }

        public void ReplaceSelectedText(string text) => area.InsertString(text);
    }

    /// <summary>
    /// Each edit made through this stand-in is one undo step of the RichTextBox, so an undo group
    /// around a single edit needs no bookkeeping of its own.
    /// </summary>
    public class UndoStack
    {
        public void StartUndoGroup() { }
        public void EndUndoGroup() { }
    }

    public interface IFoldingStrategy
    {
        List<FoldMarker> GenerateFoldMarkers(IDocument document, string fileName, object parseInformation);
    }

    /// <summary>A foldable range from (startLine, startColumn) to (endLine, endColumn); it is kept, not drawn.</summary>
    public class FoldMarker : AbstractSegment
    {
        public FoldMarker(IDocument document, int startLine, int startColumn, int endLine, int endColumn, FoldType foldType = FoldType.Unspecified, string foldText = "...")
        {
            offset = document.PositionToOffset(new TextLocation(startColumn, startLine));
            length = document.PositionToOffset(new TextLocation(endColumn, endLine)) - offset;
        }
    }

    public class FoldingManager
    {
        private readonly IDocument document;

        internal FoldingManager(IDocument document) { this.document = document; }

        public IFoldingStrategy FoldingStrategy { get; set; }
        public List<FoldMarker> FoldMarker { get; private set; } = new List<FoldMarker>();

        /// <summary>Stores the markers the strategy finds in the current text.</summary>
        public void UpdateFoldings(string fileName, object parseInformation)
        {
            if (FoldingStrategy != null)
                FoldMarker = FoldingStrategy.GenerateFoldMarkers(document, fileName, parseInformation);
        }
    }
}
