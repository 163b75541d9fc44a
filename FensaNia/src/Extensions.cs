/*
 * Adds extension methods that measure a string in encoded bytes, read the Description attribute of
 * an enum value or enum type, and move every item from one WPF menu or context menu into another.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Net.NetworkInformation;
using System.Xml.Linq;
using System.ComponentModel;

namespace FensaNia
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// 获取字符串长度(半角计算 一个字符、数字、大小写字母为 1；
        /// 一个汉字为 2（UTF8编码一个一字占用3字节：不合适无法转换））
        /// </summary>
        /// <param name="str"></param>
        /// <returns>返回字符串长度</returns>
        public static int GetLength(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return 0;
            // The result depends on Encoding.Default: under a double-byte ANSI code page a Chinese
            // character counts 2, under UTF-8 it counts 3.
            return Encoding.Default.GetByteCount(str);
        }

        #region 枚举扩展

        /// <summary>
        /// 枚举扩展方法 - 获取枚举的描述信息
        /// </summary>
        /// <param name="obj">枚举的新增方法参数</param>
        /// <returns>描述信息 - 没有则返回枚举的名称</returns>
        public static string GetDescription(this Enum obj)
        {
            return GetDescription(obj, false);
        }

        /// <summary>
        /// 枚举扩展方法 - 获取枚举的描述
        /// </summary>
        /// <param name="obj">枚举的新增特性</param>
        /// <param name="isTop">是否最上层 （是：类型型，否：项目）</param>
        /// <returns>描述信息</returns>
        public static string GetDescription(this Enum obj, bool isTop)
        {
            if (obj == null)
                return string.Empty;

            try
            {
                Type type = obj.GetType();
                DescriptionAttribute dna = null;
                if (isTop)
                {
                    dna = (DescriptionAttribute)Attribute.GetCustomAttribute(
                        (type), typeof(DescriptionAttribute));
                }
                else
                {
                    // For a value with no named member, such as a combined flags value,
                    // Enum.GetName returns null and GetField throws; the catch then falls back to
                    // ToString.
                    dna = (DescriptionAttribute)Attribute.GetCustomAttribute(
                        type.GetField(Enum.GetName(type, obj)), typeof(DescriptionAttribute));
                }

                // An attribute with an empty description also falls back to ToString.
                if (dna != null && string.IsNullOrEmpty(dna.Description) == false)
                    return dna.Description;
            }
            catch
            {
            }
            return obj.ToString();
        }

        #endregion

        #region 菜单混合

        public static void Merge(this Menu menu, Menu addmenu)
        {
            // Each item is removed from the source before it is added, since a WPF element can
            // have only one logical parent. Items keep their order, are appended after existing
            // ones, and the source ends empty; the other overloads work the same way.
            while (addmenu.Items.Count > 0)
            {
                var v = addmenu.Items[0];
                addmenu.Items.RemoveAt(0);
                menu.Items.Add(v);
            }
        }
        public static void Merge(this Menu menu, ContextMenu addmenu)
        {
            while (addmenu.Items.Count > 0)
            {
                var v = addmenu.Items[0];
                addmenu.Items.RemoveAt(0);
                menu.Items.Add(v);
            }
        }
        public static void Merge(this ContextMenu menu, ContextMenu addmenu)
        {
            while (addmenu.Items.Count > 0)
            {
                var v = addmenu.Items[0];
                addmenu.Items.RemoveAt(0);
                menu.Items.Add(v);
            }
        }
        public static void Merge(this ContextMenu menu, Menu addmenu)
        {
            while (addmenu.Items.Count > 0)
            {
                var v = addmenu.Items[0];
                addmenu.Items.RemoveAt(0);
                menu.Items.Add(v);
            }
        }

        #endregion
    }
}
