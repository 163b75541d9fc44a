/*
 * Searches a job tree from a text box: pressing Enter selects the next tree item whose job name or
 * description contains the typed text, ignoring case, and wraps to the first match with a notice
 * once the last match has been passed. A prompt mode shows gray italic hint text while the box is
 * empty and unfocused. Gaining focus clears the hint, and losing focus with empty text brings it
 * back. The tree must be assigned through TreeView before any search, because SearchItem reads it
 * directly.
 */
using ZalteVex;
using FensaNia;
using CIRUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Designer.UI.DialogWindow.SmartJob
{
    public class UserControlSearchJobTree : CIRToolBarTextBox
    {
        /// <summary>
        /// Set only through the write-only TreeView property; a search walks its TreeItemList and
        /// moves its selection.
        /// </summary>
        private CIRTreeView mTreeView = null;
        public CIRTreeView TreeView
        {
            set
            {
                mTreeView = value;
            }
        }
        public void SetFocus()
        {
            this.Focus();
        }
        /// <summary>
        /// 提示状态
        /// </summary>
        private bool isPrompt = false;
        /// <summary>
        /// Setting true replaces the text with the hint and styles it gray italic; setting false
        /// clears the text and restores black normal style, so any text in the box is replaced
        /// either way.
        /// </summary>
        private bool IsPrompt
        {
            set
            {
                isPrompt = value;
                if (isPrompt)
                {
                    Text = "请输入查询文本";
                    FontStyle = FontStyles.Italic;
                    Foreground = Brushes.Gray;
                }
                else
                {
                    Text = "";
                    FontStyle = FontStyles.Normal;
                    Foreground = Brushes.Black;
                }
            }
            get
            {
                return isPrompt;
            }
        }
        /// <summary>
        /// 构造
        /// </summary>
        public UserControlSearchJobTree()
        {
            // Starts in prompt mode so the hint shows before the box is first focused.
            IsPrompt = true;
            PreviewKeyUp += new KeyEventHandler(UserControlSearchJobTree_PreviewKeyUp);
            GotFocus += new RoutedEventHandler(UserControlSearchJobTree_GotFocus);
            LostFocus += new RoutedEventHandler(UserControlSearchJobTree_LostFocus);
        }

        void UserControlSearchJobTree_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(Text))
            {
                IsPrompt = true;
            }
        }

        void UserControlSearchJobTree_GotFocus(object sender, RoutedEventArgs e)
        {
            if (IsPrompt)
            {
                IsPrompt = false;
            }
        }

        void UserControlSearchJobTree_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // In prompt mode the text is the hint itself, so Enter must not search for it.
                if (!IsPrompt)
                {
                    if (string.IsNullOrEmpty(Text))
                    {
                        return;
                    }
                    SearchItem(Text);
                    Focus();
                }
            }
        }

        /// <summary>
        /// Collects every matching item in tree order, then moves the selection one step past the
        /// currently selected match.
        /// </summary>
        private void SearchItem(string searchText)
        {
            List<CIRTreeViewItem> itemLsit = new List<CIRTreeViewItem>();
            foreach (CIRTreeViewItem item in mTreeView.TreeItemList)
            {
                // Items whose Tag is not a job are skipped.
                CData_Job job = item.Tag as CData_Job;
                if (job != null)
                {
                    // The description is tested only when the name misses, so each item is added
                    // at most once.
                    if (job.Name.ToUpper().Contains(searchText.ToUpper()))
                    {
                        itemLsit.Add(item);
                    }
                    else if (job.Desc != null && job.Desc.ToUpper().Contains(searchText.ToUpper()))
                    {
                        itemLsit.Add(item);
                    }
                }
            }
            //没有任何匹配项时直接返回
            if (itemLsit == null || itemLsit.Count == 0)
            {
                return;
            }
            //查询下一节点
            int index = itemLsit.FindIndex(c => { return c == mTreeView.SelectedItem; });
            //是否达到末尾
            if (itemLsit.Count == index + 1)
            {
                //给出提示查询达到起始点
                CIRMessageBox.ShowInfo("查询达到搜索起始点！");
                itemLsit[0].IsSelected = true;
            }
            else
            {
                itemLsit[index + 1].IsSelected = true;
            }
            mTreeView.ToSelectedItem();
        }
    }
}
