/*
 * Represents one entry in the text editor's completion list and decides what gets typed when the
 * user picks it. An entry is built either from a ZalteVex.EJobAttribute, which makes it a Property
 * entry whose Data holds a converted help code, or from explicit text, description, image index,
 * type and optional data. InsertAction reads DataType to choose between an inline element and a
 * multi-line block, then moves the caret inside what it wrote. Compare orders entries by Text,
 * ignoring case.
 */
using System;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor;
using FensaNia;
using ZalteVex;

namespace Designer.CodeCompletion
{
    public class CIRCodeCompletionData : ICompletionData
    {
        private string text;
        private string description;
        private int imageIndex;
        private double priority;
        private object data;
        /// <summary>
        /// Chooses the insertion layout in InsertAction: Property gives an inline element, and any
        /// other value gives a block with a nested name element.
        /// </summary>
        private CodeCompletionDataType mDateType;
        private string helpno;

        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        public virtual string Description
        {
            get
            {
                return this.description;
            }
        }

        public virtual object Data
        {
            get { return data; }
        }

        public double Priority
        {
            get {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        public CodeCompletionDataType DataType
        {
            get {
                return mDateType;
            }
            set {
                mDateType = value;
            }
        }

        /// <summary>
        /// Writes the rest of the element after the '&lt;' and prefix already typed, then
        /// repositions the caret. It returns true in every case.
        /// </summary>
        public virtual bool InsertAction(ICSharpCode.TextEditor.TextArea textArea, char ch)
        {
            switch (mDateType)
            {
                case CodeCompletionDataType.Property:
                    //“</" + text + ">”内光标前移
                    string tag = "</" + text + ">";
                    textArea.InsertString(text+">"+tag);
                    // For text "host" the tag is "</host>" (7 characters), so after "host></host>"
                    // is inserted the caret moves 7 columns left and lands between the two tags.
                    textArea.Caret.Position = new TextLocation(textArea.Caret.Column - tag.Length, textArea.Caret.Line);
                    break;
                default:
                    // The offset of the last '<' word on the caret's line becomes the indentation,
                    // so the closing tag lines up under the opening one. This requires the line to
                    // contain a '<' word.
                    int pos2 = textArea.Document.GetLineSegment(textArea.Caret.Line).Words.FindLast(t => t.Word == "<").Offset;
                    string space = string.Empty;
                    for (int i = 0; i < pos2; i++)
                    {
                        space += " ";
                    }
                    string exp = "\n" + space + "</"+text+">";
                    textArea.InsertString(this.text + ">\n"+space+"  <name></name>"+exp);
                    // After insertion the caret is on the closing-tag line, so Line - 1 targets
                    // the name line. Column space.Length + 8 is the indent, plus two spaces, plus
                    // the six characters of "<name>", which puts the caret between the name tags.
                    textArea.Caret.Position = new TextLocation(space.Length + 8, textArea.Caret.Line - 1);
                    break;
            }

            return true;
        }

        #region 属性帮助提示
        public CIRCodeCompletionData(ZalteVex.EJobAttribute nodeAttr) 
        {
            this.text = nodeAttr.ToString("F");
            this.description = nodeAttr.GetDescription();
            this.imageIndex = 0;
            this.mDateType = CodeCompletionDataType.Property;
            // Data carries the help code as an int converted from the attribute. Only this
            // constructor sets it from an attribute.
            this.data = (int)EJobHelpCodeConvert.ConvertTo(nodeAttr);
        }
        #endregion
        #region 标签提示

        public CIRCodeCompletionData(string text, string description, int imageIndex, CodeCompletionDataType dataType)
        {
            this.text = text;
            this.description = description;
            this.imageIndex = imageIndex;
            this.mDateType = dataType;
        }

        public CIRCodeCompletionData(string text, string description, int imageIndex, CodeCompletionDataType dataType, object data)
            : this(text, description, imageIndex, dataType)
        {
            this.data = data;
        }

        #endregion
        #region 排序

        /// <summary>
        /// Throws for either null argument. The invariant-culture, case-insensitive comparison
        /// makes "Name" and "name" equal, so their relative order is left to the sorting routine.
        /// </summary>
        public static int Compare(ICompletionData a, ICompletionData b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }
            if (b == null)
            {
                throw new ArgumentNullException("b");
            }
            return string.Compare(a.Text, b.Text, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

    }
}
