/*
 * Editable search box with a history list. AddKey moves a key to the front of the drop-down.
 * Search is raised on Enter, or when an entry is picked while the list is open, and handlers read
 * the query from Text.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace CIRUI
{
    /// <summary>
    /// 带历史记录的搜索框：回车或从历史中选一项时发出 Search
    /// </summary>
    public class CIRSearchComboBox : ComboBox
    {
        public event EventHandler Search;

        public CIRSearchComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            Width = 160;
            Height = 20;
        }

        /// <summary>
        /// 记入历史（已有的移到最前）
        /// </summary>
        public void AddKey(string key)
        {
            if (string.IsNullOrEmpty(key))
                return;
            // Removing before inserting moves an existing key to the top without duplicating it.
            // For example, adding "b" to [a, b, c] gives [b, a, c].
            Items.Remove(key);
            Items.Insert(0, key);
            Text = key;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
                OnSearch();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            string key = SelectedItem as string;
            // Only a pick made while the list is open starts a search; selection changes with the
            // list closed do not.
            if (IsDropDownOpen && key != null)
            {
                // Text is set before the event so that handlers read the picked key.
                Text = key;
                OnSearch();
            }
        }

        private void OnSearch()
        {
            if (Search != null)
                Search(this, EventArgs.Empty);
        }
    }
}
