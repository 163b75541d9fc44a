/*
 * Drives property-grid drop-downs that store one value and show another. A subclass fills _hash in
 * GetConvertHash, mapping each stored value to its display text. Every conversion rebuilds the
 * table first, so the list always follows the current data. GetStandardValues offers the sorted
 * keys, ConvertTo turns a key into its text, and ConvertFrom maps a chosen text back to its key.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace Designer
{
    /// <summary>
    /// 属性表的下拉选择：子类在 GetConvertHash 中填 _hash（存储值 → 显示文字），属性中存储值，表中显示文字
    /// </summary>
    public abstract class ComboBoxItemTypeConvert : TypeConverter
    {
        /// <summary>
        /// This field is public so that callers can read the table after calling GetConvertHash
        /// themselves.
        /// </summary>
        public Hashtable _hash = new Hashtable();

        public abstract void GetConvertHash();

        private void Reload()
        {
            // The table is cleared first because subclasses fill it with Add, and Add throws on a
            // key that is already present.
            _hash.Clear();
            GetConvertHash();
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive means the grid allows only listed values and no free text.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            Reload();
            ArrayList keys = new ArrayList(_hash.Keys);
            // ArrayList.Sort needs keys of one comparable type. Integer keys 0, 1, 2 keep that
            // order.
            keys.Sort();
            return new StandardValuesCollection(keys);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object v)
        {
            if (v is string)
            {
                Reload();
                // If two keys share the same text, whichever key the Hashtable enumerates first
                // wins, and that order is not specified.
                foreach (DictionaryEntry e in _hash)
                    if (e.Value.Equals(v))
                        return e.Key;
            }
            // A string that matches no entry falls through to the base converter, which rejects
            // it.
            return base.ConvertFrom(context, culture, v);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object v, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                Reload();
                // A null value or an unknown key, such as -1, is shown as empty text.
                return v != null && _hash.ContainsKey(v) ? _hash[v].ToString() : string.Empty;
            }
            return base.ConvertTo(context, culture, v, destinationType);
        }
    }

    /// <summary>
    /// 作业节点类型：按序号列出所有作业类型名
    /// </summary>
    public class PropertyGridComboBoxItemJobType : ComboBoxItemTypeConvert
    {
        public int ItemCount
        {
            get { return Global.ZalteVex.DataContainer_JobType.List.Count; }
        }

        public override void GetConvertHash()
        {
            // Each key is the item's position in the job type list, so the stored integer is an
            // index into that list.
            for (int i = 0; i < ItemCount; i++)
                _hash.Add(i, Global.ZalteVex.DataContainer_JobType.List[i].TypeName);
        }
    }
}
