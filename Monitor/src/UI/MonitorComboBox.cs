/*
 * A combo box whose first item is always "全部", followed by one item per list element. Each item's
 * text is read by reflection from a named property or field. Binding clears ItemsSource and Items,
 * re-adds "全部" and selects it. CurrentItem then reads the selected text, or an empty string for
 * "全部", and selects items by matching their text.
 */
using System.Collections.Generic;
using System.Linq;
using FensaNia;
using CIRUI;

namespace Monitor.UI
{
    /// <summary>
    /// 包含“全部”项的CIRComboBox，默认选中第一项“全部”
    /// </summary>
    public class MonitorComboBox : CIRComboBox
    {
        #region binding

        /// <summary>
        /// 绑定表中全部项
        /// </summary>
        /// <typeparam name="T">表对应的对象</typeparam>
        /// <param name="tList"></param>
        /// <param name="displayText">根据表对应的对象</param>
        public void DataBindWithAll<T>(List<T> tList, string displayText)
        {
            // ItemsSource is cleared first because WPF does not allow Items to be modified while
            // ItemsSource is set.
            ItemsSource = null;
            Items.Clear();
            CIRComboBoxItem cmbAll = new CIRComboBoxItem();
            cmbAll.Content = "全部";
            Items.Add(cmbAll);
            SelectedIndex = 0;
            // A null or empty list still leaves the lone "全部" item selected.
            if (tList == null || tList.Count == 0)
            {
                return;
            }
            foreach (var t in tList)
            {
                CIRComboBoxItem item = new CIRComboBoxItem();
                // The text comes from the public property named displayText on each element's
                // runtime type, and the element goes in Tag so callers can read it back. If no
                // property has that name, GetProperty returns null and this line throws.
                item.Content = t.GetType().GetProperty(displayText).GetValue(t, null);
                item.Tag = t;
                Items.Add(item);
            }
        }

        /// <summary>
        /// 绑定表中全部项
        /// </summary>
        /// <typeparam name="T">表对应的结构体类型</typeparam>
        /// <param name="tList"></param>
        /// <param name="displayText"></param>
        public void DataBindWithAllStruct<T>(List<T> tList, string displayText)
        {
            ItemsSource = null;
            Items.Clear();
            CIRComboBoxItem cmbAll = new CIRComboBoxItem();
            cmbAll.Content = "全部";
            Items.Add(cmbAll);
            SelectedIndex = 0;
            if (tList == null || tList.Count == 0)
            {
                return;
            }
            foreach (var t in tList)
            {
                CIRComboBoxItem item = new CIRComboBoxItem();
                // Same as DataBindWithAll but reads a public field, which suits structs exposing
                // fields; GetValue returns a struct element's value boxed.
                item.Content = t.GetType().GetField(displayText).GetValue(t);
                item.Tag = t;
                Items.Add(item);
            }
        }
        #endregion

        #region property

        /// <summary>
        /// 获取第一个选中的项的值(选中项不能是"全部")
        /// </summary>
        public string CurrentItem
        {
            get
            {
                // Index 0 is "全部" and -1 means no selection; both give an empty string rather than
                // the "全部" text.
                return SelectedIndex <= 0 ? string.Empty : (SelectedItem as CIRComboBoxItem).Content.ToString();
            }
            set
            {
                string setvalue = value;
                if (string.IsNullOrEmpty(setvalue))
                {
                    // An empty value selects the "全部" item, mirroring the getter.
                    setvalue = "全部";
                }
                // Items are matched by object.Equals on Content, and every non-matching item is
                // deselected. Reflected contents that are not strings do not match their text,
                // e.g. an int 5 does not equal "5".
                Items.Cast<CIRComboBoxItem>().ToList().ForEach(c => c.IsSelected = object.Equals(c.Content, setvalue));
            }
        }

        #endregion

        #region 构造

        public MonitorComboBox()
        {
            InitContext(string.Empty);
        }

        public MonitorComboBox(string text)
        {
            InitContext(text);
        }

        private void InitContext(string text)
        {
            Height = 21;
            Width = 140;
            Text = text;
        }

        #endregion
    }
}
