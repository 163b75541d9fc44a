/*
 * Autocomplete combo box. After each key release whose text differs from the last handled pattern,
 * it raises PatternChanged with that text. It then takes the handler's DataSource as the new
 * ItemsSource, opens the list when it has entries, and puts the caret back at the end of the typed
 * text. A handler sets CancelBinding to keep the current list.
 */
using System;
using System.Collections;
using System.Windows.Controls;
using System.Windows.Input;

namespace CIRUI
{
    /// <summary>
    /// 可输入的下拉框：输入的文字变化时发出 PatternChanged，处理方给出的 DataSource 成为下拉列表并展开
    /// </summary>
    public class CIRToolBarComboBox : ComboBox
    {
        public delegate void AutoCompleteHandler(object sender, AutoCompleteArgs args);

        public class AutoCompleteArgs : EventArgs
        {
            public AutoCompleteArgs(string pattern)
            {
                Pattern = pattern;
            }

            public string Pattern { get; private set; }

            /// <summary>
            /// 为 true 时保留原列表
            /// </summary>
            public bool CancelBinding { get; set; }

            public object DataSource { get; set; }
        }

        public event AutoCompleteHandler PatternChanged;

        /// <summary>
        /// This holds the last pattern sent to handlers. Key releases that leave the text
        /// unchanged, such as arrow keys, do not query again.
        /// </summary>
        private string mPattern = string.Empty;

        public CIRToolBarComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
        }

        /// <summary>
        /// 选中项的文字
        /// </summary>
        public string SelectedText
        {
            // Returns an empty string when nothing is selected; otherwise it returns the item's
            // ToString.
            get { return SelectedItem == null ? string.Empty : SelectedItem.ToString(); }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            string pattern = Text ?? string.Empty;
            // When the box is read-only or has no handler, it returns before mPattern is updated,
            // so the current text is still treated as new on a later key release.
            if (IsReadOnly || PatternChanged == null || pattern == mPattern)
                return;
            mPattern = pattern;
            AutoCompleteArgs args = new AutoCompleteArgs(pattern);
            PatternChanged(this, args);
            if (args.CancelBinding)
                return;
            // A DataSource that is not IEnumerable becomes null, which empties the list.
            ItemsSource = args.DataSource as IEnumerable;
            // The typed pattern is written back after the list is replaced, so the box keeps
            // showing what the user typed.
            Text = pattern;
            // An empty result closes the list instead of opening an empty drop-down.
            IsDropDownOpen = HasItems;
            // 展开下拉时输入框会全选，把光标放回输入文字之后
            TextBox box = GetTemplateChild("PART_EditableTextBox") as TextBox;
            if (box != null)
                box.Select(pattern.Length, 0);
        }
    }
}
