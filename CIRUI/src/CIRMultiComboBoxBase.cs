/*
 * Base for multi-select drop-downs whose items are check boxes. The editable but read-only text
 * area shows the text from the subclass's Summary, and ShowSummary refreshes it whenever a box
 * made by NewCheckBox is checked or unchecked. Any selection of an item is undone at once, so the
 * list never holds a selected item, and a click on the text area opens the drop-down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CIRUI
{
    /// <summary>
    /// 多选下拉框的公共部分：下拉列表的每项是复选框，勾选时下拉不关闭、也不选中项；框内显示勾选情况的汇总（只读）
    /// </summary>
    public abstract class CIRMultiComboBoxBase : ComboBox
    {
        protected CIRMultiComboBoxBase()
        {
            // IsEditable lets Text hold a summary that matches no item, and IsReadOnly keeps the
            // user from typing into it.
            IsEditable = true;
            IsReadOnly = true;
            // Text search stays off so that typing or a Text change does not make the box match
            // and select an item by its text.
            IsTextSearchEnabled = false;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// 勾选情况的汇总文字
        /// </summary>
        protected abstract string Summary();

        protected void ShowSummary()
        {
            Text = Summary();
            ToolTip = Text;
        }

        protected CheckBox NewCheckBox(object content)
        {
            CheckBox box = new CheckBox() { Content = content, Background = System.Windows.Media.Brushes.Transparent, VerticalAlignment = VerticalAlignment.Center };
            // Every toggle, including those made by a subclass's SelectedItems setter, rebuilds
            // the summary and tooltip.
            box.Checked += (s, e) => ShowSummary();
            box.Unchecked += (s, e) => ShowSummary();
            return box;
        }

        /// <summary>
        /// 单击框内文字也打开下拉
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (!IsDropDownOpen)
            {
                IsDropDownOpen = true;
                // The click is marked handled only when it opens the list; while the list is open,
                // clicks pass through to the check boxes.
                e.Handled = true;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Setting SelectedIndex to -1 below re-enters this method with index -1, and this
            // return stops that second pass.
            if (SelectedIndex < 0)
                return;
            SelectedIndex = -1;
            ShowSummary();
        }
    }
}
