/*
 * Multi-select drop-down over a string-keyed dictionary: each key becomes a check box, with the
 * key as Content and the value as Tag. The SelectedItems getter rebuilds a dictionary from the
 * checked boxes, and its setter checks boxes by key. DataBind builds the dictionary from a list
 * through a named property, and the summary joins the checked keys with commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 多选下拉框：ItemsSource 的键为显示文字、值为对象；SelectedItems 为勾选的项（按键对应）
    /// </summary>
    public class CIRMultiSelectComboBox : CIRMultiComboBoxBase
    {
        private Dictionary<string, object> mItemsSource;

        /// <summary>
        /// This hides ComboBox.ItemsSource. The boxes go straight into Items, so the base
        /// ItemsSource must stay unset.
        /// </summary>
        public new Dictionary<string, object> ItemsSource
        {
            get { return mItemsSource; }
            set
            {
                mItemsSource = value;
                // Rebinding discards the old boxes and their checks. A null value leaves the list
                // and the summary empty.
                Items.Clear();
                if (value != null)
                {
                    foreach (KeyValuePair<string, object> pair in value)
                    {
                        CheckBox box = NewCheckBox(pair.Key);
                        box.Tag = pair.Value;
                        Items.Add(box);
                    }
                }
                ShowSummary();
            }
        }

        /// <summary>
        /// 绑定列表，displayText 为显示的属性名
        /// </summary>
        public void DataBind<T>(List<T> tList, string displayText)
        {
            Dictionary<string, object> items = new Dictionary<string, object>();
            foreach (T t in tList)
                items[Convert.ToString(t.GetType().GetProperty(displayText).GetValue(t, null))] = t;
            ItemsSource = items;
        }

        public Dictionary<string, object> SelectedItems
        {
            // Keys come from box Content, which is unique because the boxes were built from
            // dictionary keys.
            get { return Boxes.Where(c => c.IsChecked == true).ToDictionary(c => (string)c.Content, c => c.Tag); }
            set
            {
                foreach (CheckBox box in Boxes)
                    box.IsChecked = value != null && value.ContainsKey((string)box.Content);
            }
        }

        public void ClearSelected()
        {
            SelectedItems = null;
        }

        public void SetAllSelected()
        {
            // Each newly checked box raises ShowSummary through its Checked handler.
            foreach (CheckBox box in Boxes)
                box.IsChecked = true;
        }

        private IEnumerable<CheckBox> Boxes
        {
            get { return Items.OfType<CheckBox>(); }
        }

        protected override string Summary()
        {
            return string.Join(",", Boxes.Where(c => c.IsChecked == true).Select(c => (string)c.Content));
        }
    }
}
