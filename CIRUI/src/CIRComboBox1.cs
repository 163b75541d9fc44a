/*
 * ComboBox whose entries are CIRComboBoxItem objects carrying display text in Content and the
 * bound object in Tag. Each bind method clears the items and refills them, optionally with a
 * leading untagged title item selected by default; the selection properties read and write through
 * Tag or Content and never match an untagged item.
 */
using FensaNia;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 下拉框：每项是 CIRComboBoxItem，Content 为显示文字，Tag 为绑定对象
    /// </summary>
    public class CIRComboBox : ComboBox
    {
        public CIRComboBox()
            : base()
        {

        }

        /// <summary>
        /// 选中项绑定的对象（标题项、“全部”项为 null）；设置时选中 Tag 为该对象的项
        /// </summary>
        public object SelectedCIRItem
        {
            get { var item = SelectedItem as CIRComboBoxItem; return item == null ? null : item.Tag; }
            // Selects the first tagged item whose Tag Equals the value; with no match SelectedItem
            // becomes null, clearing the selection.
            set { SelectedItem = CIRItems.FirstOrDefault(c => c.Tag != null && c.Tag.Equals(value)); }
        }

        /// <summary>
        /// 选中项的显示文字（未绑定对象的项为空串）；设置时选中文字相同的项
        /// </summary>
        public string SelectedCIRText
        {
            get { var item = SelectedItem as CIRComboBoxItem; return item == null || item.Tag == null ? string.Empty : item.Content as string; }
            // Content is compared with object.Equals, so only an item whose text equals the string
            // exactly is chosen.
            set { SelectedItem = CIRItems.FirstOrDefault(c => c.Tag != null && object.Equals(c.Content, value)); }
        }

        private IEnumerable<CIRComboBoxItem> CIRItems
        {
            get { return Items.OfType<CIRComboBoxItem>(); }
        }

        /// <summary>
        /// 绑定列表，displayText 为显示的属性名
        /// </summary>
        public void DataBind<T>(List<T> tList, string displayText)
        {
            Bind(null, tList, displayText);
        }

        /// <summary>
        /// 绑定列表，首项为标题（不对应对象），默认选中标题
        /// </summary>
        public void DataBindWithTitle<T>(List<T> tList, string displayText, string title)
        {
            Bind(title, tList, displayText);
        }

        /// <summary>
        /// 绑定列表，首项为“全部”，默认选中“全部”
        /// </summary>
        public void DataBindWithAll<T>(List<T> tList, string displayText)
        {
            Bind("全部", tList, displayText);
        }

        /// <summary>
        /// 绑定字典：键为显示文字，值为对象
        /// </summary>
        public void DataBind(Dictionary<string, object> items)
        {
            // No title is added and nothing is selected; an entry with a null value becomes
            // untagged and behaves like a title.
            Clear();
            foreach (var pair in items)
                Items.Add(new CIRComboBoxItem() { Content = pair.Key, Tag = pair.Value });
        }

        private void Bind<T>(string title, List<T> tList, string displayText)
        {
            Clear();
            if (title != null)
            {
                Items.Add(new CIRComboBoxItem() { Content = title });
                // Selected before the list is added, so the title stays selected while the items
                // are appended.
                SelectedIndex = 0;
            }
            if (tList == null)
                return;
            foreach (T t in tList)
            {
                // Reads the named property through reflection on each element's runtime type; a
                // name that is not a public property makes GetProperty return null and this line
                // throw.
                object text = t.GetType().GetProperty(displayText).GetValue(t, null);
                Items.Add(new CIRComboBoxItem() { Content = text == null ? string.Empty : text.ToString(), Tag = t });
            }
        }

        private void Clear()
        {
            // Items cannot be edited directly while ItemsSource is set, so the source is detached
            // first.
            ItemsSource = null;
            Items.Clear();
        }
    }
}
