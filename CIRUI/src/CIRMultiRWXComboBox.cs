/*
 * Permission picker in which each item is a horizontal row: a title text block followed by read,
 * write and execute check boxes. The row's Tag keeps the title so that rows can be matched to
 * RWXNode values by title. The SelectedItems getter reads every row back as an RWXNode and keeps
 * those with any right. Its setter checks the boxes from a list matched by title, and Summary
 * formats the same list as titles with R/W/X letters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 一个对象（如工程）的读、写、执行权限
    /// </summary>
    public class RWXNode
    {
        public RWXNode(string title, bool canRead, bool canWrite, bool canExecute)
        {
            Title = title;
            CanRead = canRead;
            CanWrite = canWrite;
            CanExecute = canExecute;
        }

        public string Title { get; private set; }
        public bool CanRead { get; private set; }
        public bool CanWrite { get; private set; }
        public bool CanExecute { get; private set; }
    }

    /// <summary>
    /// 权限多选下拉框：每个对象一行，勾选读、写、执行；SelectedItems 为至少有一项权限的对象
    /// </summary>
    public class CIRMultiRWXComboBox : CIRMultiComboBoxBase
    {
        /// <summary>
        /// 绑定列表，displayText 为显示的属性名（即 RWXNode.Title）
        /// </summary>
        public void DataBind<T>(List<T> tList, string displayText)
        {
            Items.Clear();
            foreach (T t in tList)
            {
                // The Tag is the property named by displayText, read by reflection and converted
                // to a string. For example, with displayText "Title" and a node titled "P1", the
                // Tag is "P1".
                StackPanel row = new StackPanel() { Orientation = Orientation.Horizontal, Tag = Convert.ToString(t.GetType().GetProperty(displayText).GetValue(t, null)) };
                row.Children.Add(new TextBlock() { Text = (string)row.Tag, Width = 120, TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center });
                // The order read, write, execute puts the boxes at children 1, 2 and 3, which
                // Check(row, 0..2) relies on.
                foreach (string right in new[] { "读", "写", "执行" })
                {
                    CheckBox box = NewCheckBox(right);
                    box.Margin = new Thickness(8, 0, 0, 0);
                    row.Children.Add(box);
                }
                Items.Add(row);
            }
            // The new boxes all start unchecked, so after a rebind the summary is empty.
            ShowSummary();
        }

        public List<RWXNode> SelectedItems
        {
            // Rows with no box checked are left out. For example, row "P1" with read and execute
            // checked yields RWXNode("P1", true, false, true).
            get { return Rows.Select(Node).Where(c => c.CanRead || c.CanWrite || c.CanExecute).ToList(); }
            set
            {
                foreach (StackPanel row in Rows)
                {
                    // Rows whose title is absent from value, or every row when value is null, get
                    // all three boxes unchecked. With duplicate titles in value, Find takes the
                    // first match.
                    RWXNode node = value == null ? null : value.Find(c => c.Title == (string)row.Tag);
                    // Each box that actually changes state raises Checked or Unchecked, so the
                    // summary may be rebuilt several times during one assignment.
                    Check(row, 0).IsChecked = node != null && node.CanRead;
                    Check(row, 1).IsChecked = node != null && node.CanWrite;
                    Check(row, 2).IsChecked = node != null && node.CanExecute;
                }
            }
        }

        /// <summary>
        /// 清除全部勾选
        /// </summary>
        public void Clear()
        {
            SelectedItems = null;
        }

        private IEnumerable<StackPanel> Rows
        {
            get { return Items.OfType<StackPanel>(); }
        }

        private static CheckBox Check(StackPanel row, int index)
        {
            // The offset of one skips the title text block at child 0.
            return (CheckBox)row.Children[index + 1];
        }

        private static RWXNode Node(StackPanel row)
        {
            return new RWXNode((string)row.Tag, Check(row, 0).IsChecked == true, Check(row, 1).IsChecked == true, Check(row, 2).IsChecked == true);
        }

        protected override string Summary()
        {
            // Example output: "P1(RX),P2(W)".
            return string.Join(",", SelectedItems.Select(c => string.Format("{0}({1}{2}{3})", c.Title, c.CanRead ? "R" : "", c.CanWrite ? "W" : "", c.CanExecute ? "X" : "")));
        }
    }
}
