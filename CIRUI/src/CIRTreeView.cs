/*
 * A TreeView whose nodes are expected to be CIRTreeViewItem instances, adding three-state checkbox
 * propagation, search by title, lookup by tag or flow ID, expand and collapse of the selected
 * subtree, and recursive disposal. Most queries go through GetCIRTreeViewItemList, which flattens
 * the descendants of the first top-level item (RootNode) in depth-first pre-order and does not
 * include that root itself. SetCheckItem pushes a node's state down to every descendant, then
 * recomputes each ancestor from its direct children, and only then raises CheckChanged. Clear and
 * Dispose tear the tree down bottom-up, disposing each node before its collection is cleared.
 */
namespace CIRUI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using ZalteVex;
    using FensaNia;

    /// <summary>
    /// 集成了检索，收缩展开，多项选中等功能的TreeView控件
    /// </summary>
    [TemplatePart(Name = "scroll", Type = typeof(ScrollViewer))]
    public class CIRTreeView : TreeView,IDisposable
    {
        /// <summary>
        /// Checked节点列表
        /// </summary>
        public static readonly DependencyProperty CheckedItemListProperty =
            DependencyProperty.Register("CheckedItemList", typeof(List<CIRTreeViewItem>), typeof(CIRTreeView), new PropertyMetadata(null));

        /// <summary>
        /// 初始化 TreeView 控件事件的新实例。
        /// </summary>
        public CIRTreeView()
        {
            // The style is looked up by resource key while the control is constructed, so the key
            // must be reachable from here; the as-cast only guards against a resource of another
            // type.
            this.Style = this.FindResource("TreeViewStyle") as Style;
            this.MouseDown+=new MouseButtonEventHandler(CIRTreeView_MouseDown);
            // Expands the first item only if items already exist when the constructor runs; items
            // added afterwards are not expanded by this line.
            if (this.Items.Count>0)
                (this.Items[0] as CIRTreeViewItem).IsExpanded = true;
        }
        /// <summary>
        /// TreeView 控件事件的ScrollViewer实例
        /// </summary>
        /// <returns>ScrollViewer实例</returns>
        public ScrollViewer TreeScrollViewer
        {
            get
            {
                // Resolves the template part by name on every read instead of caching it, so the
                // result follows the currently applied template and is null when no element named
                // "scroll" exists.
                return this.Template.FindName("scroll", this) as ScrollViewer;
            }
        }

        /// <summary>
        /// 获得根节点
        /// </summary>
        public CIRTreeViewItem RootNode
        {
            get
            {
                // Only the first top-level item is treated as the root; any further top-level
                // items are outside every query that starts from RootNode.
                if (this.Items.Count == 0)
                    return null;
                return this.Items[0] as CIRTreeViewItem;
            }
        }

        /// <summary>
        /// 获得所有的子节点
        /// </summary>
        public List<CIRTreeViewItem> TreeItemList
        {
            get
            {
                // Contains the root's descendants only, not the root itself, so searches based on
                // this list can never return the root.
                return GetCIRTreeViewItemList(this.RootNode);
            }
        }

        /// <summary>
        /// 获得当前选中的节点
        /// </summary>
        public CIRTreeViewItem SelectedCIRItem
        {
            get
            {
                return this.SelectedItem as CIRTreeViewItem;
            }
        }

        /// <summary>
        /// 获得当前选中的节点列表
        /// </summary>
        public List<CIRTreeViewItem> CheckedItemList
        {
            get
            {
                // A node is included only when IsChecked is exactly true; indeterminate (null)
                // nodes are left out.
                return this.GetCIRTreeViewItemList(this.RootNode).FindAll(c =>
                {
                    return c.IsChecked == true;
                });
            }
        }

        /// <summary>
        /// CheckBox状态改变事件
        /// </summary>
        public event EventHandler CheckChanged;

        /// <summary>
        /// 将当前选择的节点展开
        /// </summary>
        public void ExpandSelectedItemSubtree()
        {
            var item = this.SelectedItem as CIRTreeViewItem;

            if (item == null)
            {
                return;
            }

            // ExpandSubtree opens the selected item and all of its descendants, not just one
            // level.
            item.ExpandSubtree();
        }

        /// <summary>
        /// 将当前选择的节点收缩
        /// </summary>
        public void CollapseSelectedItemSubtree()
        {
            var item = this.SelectedItem as CIRTreeViewItem;

            if (item == null)
            {
                return;
            }

            // Collapses recursively rather than only the item itself, so reopening the item later
            // shows its children collapsed as well.
            this.CollapseCurrItem(item);
        }

        /// <summary>
        /// 根据内容查找节点
        /// </summary>
        /// <param name="item">查询节点</param>
        /// <param name="tag">查询内容</param>
        /// <returns>节点</returns>
        public CIRTreeViewItem FindItemFromOneNodeByTag(CIRTreeViewItem item, object tag)
        {
            if (item == null)
            {
                return null;
            }

            // Object == is reference equality, so the tag must be the same instance that is stored
            // on the node.
            if (item.Tag == tag)
            {
                return item;
            }

            // Depth-first pre-order, so the first match in tree order wins; the foreach casts each
            // child, so every child must be a CIRTreeViewItem.
            foreach (CIRTreeViewItem sub in item.Items)
            {
                var ti = this.FindItemFromOneNodeByTag(sub, tag);

                if (ti != null)
                {
                    return ti;
                }
            }

            return null;
        }

        public CIRTreeViewItem FindItemFromOneNodeByFlowID(CIRTreeViewItem item, CData_Flow tag)
        {
            // Searches the flattened descendant list of the root, skips nodes whose Tag is not a
            // CData_Flow, and returns the first node whose FlowID equals the argument's FlowID, or
            // null.
            return this.TreeItemList.Where(t => t.Tag is CData_Flow).FirstOrDefault(t => (t.Tag as CData_Flow).FlowID == tag.FlowID);
        }
        /// <summary>
        /// 根据内容查找节点
        /// </summary>
        /// <param name="tag">内容</param>
        /// <returns>节点</returns>
        public CIRTreeViewItem FindItemFromRootByTag(object tag)
        {
            // Starts at the root itself, so unlike the descendant-list searches the root's own tag
            // is also compared.
            return this.FindItemFromOneNodeByTag(this.RootNode, tag);
        }

        public CIRTreeViewItem FindFlowItemFromRootByID(CData_Flow tag)
        {
            return this.FindItemFromOneNodeByFlowID(this.RootNode, tag);
        }

        /// <summary>
        /// 检索节点方法
        /// </summary>
        /// <param name="searchText">检索内容</param>
        public virtual void SearchItem(string searchText)
        {
            // Case-insensitive substring match on each descendant's Title; the search text is
            // trimmed but the titles are not.
            List<CIRTreeViewItem> list = this.TreeItemList.FindAll(c =>
               {
                   return c.Title.ToUpper().Contains(searchText.ToUpper().Trim());
               });

            if (list == null || list.Count == 0)
            {
                return;
            }

            // Position of the current selection among the matches, or -1 when nothing is selected
            // or the selection is not a match.
            int index = list.FindIndex(c =>
               {
                   return c == this.SelectedItem;
               });

            // Cycles through matches: with 3 matches and the selection at index 2, 2 + 1 == 3, so
            // the message is shown and the search wraps to index 0; with index -1 the else branch
            // selects list[0] without a message.
            if (list.Count == index + 1)
            {
                FensaNia.CIRMessageBox.ShowInfo("查询达到搜索起始点！");
                list[0].IsSelected = true;
            }
            else
            {
                list[index + 1].IsSelected = true;
            }

            // Expands the ancestors of the newly selected node so it becomes visible and receives
            // focus.
            this.ToSelectedItem();
        }

        /// <summary>
        /// 根据名称查询第一个符合的节点
        /// </summary>
        /// <param name="title">查询名称</param>
        /// <returns>查询节点</returns>
        public CIRTreeViewItem FindItemFromOneNodeByTitle(string title)
        {
            return this.TreeItemList.Find(c =>
            {
                // Both sides are trimmed and compared exactly, case-sensitive; the root is not a
                // candidate and null is returned when nothing matches.
                return c.Title.Trim() == title.Trim();
            });
        }

        /// <summary>
        /// 设置check节点状态
        /// </summary>
        /// <param name="item">当前item</param>
        public void SetCheckItem(CIRTreeViewItem item)
        {
            // An indeterminate state resolves to unchecked. Children follow the argument.
            // Parents are then recomputed from the
            // argument, and the event fires once the tree is consistent.
            if (item.IsChecked == null)
            {
                // Setting false before the subtree and parent updates means the ancestors below
                // are recomputed seeing this node as unchecked.
                item.IsChecked = false;
                this.CheckAllSubCIRItem(item, false);
            }
            else if (item.IsChecked == false)
            {
                this.CheckAllSubCIRItem(item, false);
            }
            else if (item.IsChecked == true)
            {
                this.CheckAllSubCIRItem(item, true);
            }

            // Each parent is recomputed only from its direct children's IsChecked, so this node's
            // own state must already be final at this point.
            CheckAllParentCIRItem(item);

            if (CheckChanged != null)
            {
                this.CheckChanged(item, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 跳转到选中节点
        /// </summary>
        public void ToSelectedItem()
        {
            CIRTreeViewItem parentItem = null;

            if (this.SelectedCIRItem != null)
            {
                parentItem = this.SelectedCIRItem.Parent as CIRTreeViewItem;
            }
            else
            {
                return;
            }

            // Walks up through Parent, expanding each collapsed ancestor; the loop stops at the
            // first parent that is not a CIRTreeViewItem, which is the TreeView itself.
            while (parentItem != null)
            {
                if (!parentItem.IsExpanded)
                {
                    parentItem.IsExpanded = true;
                }

                parentItem = parentItem.Parent as CIRTreeViewItem;
            }

            this.SelectedCIRItem.IsSelected = true;
            this.SelectedCIRItem.Focus();
        }

        /// <summary>
        /// 清空所有节点
        /// </summary>
        public void Clear()
        {
            CIRTreeViewItem root=this.RootNode ;
            if (root != null)
            {
                // Descendants are disposed bottom-up before the root is disposed and removed,
                // leaving Items empty.
                this.ClearTreeFromNode(root);
                root.Dispose();
                this.Items.Clear();
            }
        }

        /// <summary>
        /// 选中所有子节点
        /// </summary>
        private void CheckSelectedItemAllSubTree()
        {
            // Changes descendants only; the selected node's own state and its ancestors are not
            // recomputed here.
            this.CheckAllSubCIRItem(this.SelectedCIRItem, true);
        }

        /// <summary>
        /// 取消选中所有子节点
        /// </summary>
        private void UnCheckSelectedItemAllSubTree()
        {
            this.CheckAllSubCIRItem(this.SelectedCIRItem, false);
        }

        /// <summary>
        /// 选中所有父节点
        /// </summary>
        /// <param name="currItem">当前item</param>
        private void CheckAllParentCIRItem(CIRTreeViewItem currItem)
        {
            // Recursion ends when Parent is not a CIRTreeViewItem, which is the case for the root
            // node.
            var superStateItem = currItem.Parent as CIRTreeViewItem;

            if (superStateItem != null)
            {
                int checkBoxCount = 0;
                int indetermCount = 0;

                foreach (CIRTreeViewItem item in superStateItem.Items)
                {
                    if (item.IsChecked == true)
                    {
                        checkBoxCount++;
                    }
                    else if (item.IsChecked == null)
                    {
                        indetermCount++;
                    }
                }

                // With three children: none true and none null gives false; all three true gives
                // true; two true and one false, or any null child, gives null (indeterminate).
                if (checkBoxCount == 0 && indetermCount == 0)
                {
                    superStateItem.IsChecked = false;
                }
                else if (checkBoxCount == superStateItem.Items.Count)
                {
                    superStateItem.IsChecked = true;
                }
                else
                {
                    superStateItem.IsChecked = null;
                }

                // Continues upward so every ancestor is recomputed from the level just updated
                // below it.
                CheckAllParentCIRItem(superStateItem);
            }
        }

        /// <summary>
        /// 收缩选中节点
        /// </summary>
        /// <param name="currItem">选中节点</param>
        private void CollapseCurrItem(CIRTreeViewItem currItem)
        {
            currItem.IsExpanded = false;

            // Children that are not CIRTreeViewItem are skipped rather than cast.
            foreach (var s in currItem.Items)
            {
                var citItem = s as CIRTreeViewItem;

                if (citItem != null)
                {
                    citItem.IsExpanded = false;

                    this.CollapseCurrItem(citItem);
                }
            }
        }

        /// <summary>
        /// 选中所有子节点
        /// </summary>
        /// <param name="currItem">选中节点</param>
        /// <param name="ischecked">check状态</param>
        private void CheckAllSubCIRItem(CIRTreeViewItem currItem, bool ischecked)
        {
            foreach (var item in currItem.Items)
            {
                var s = item as CIRTreeViewItem;

                if (s != null)
                {
                    // Each descendant is set explicitly, which also replaces any indeterminate
                    // state inside the subtree.
                    s.IsChecked = ischecked;

                    this.CheckAllSubCIRItem(s, ischecked);
                }
            }
        }

        /// <summary>
        /// 取指定节点的所有子节点
        /// </summary>
        /// <param name="parentItem">指定节点</param>
        /// <returns>子节点列表</returns>
        private List<CIRTreeViewItem> GetCIRTreeViewItemList(CIRTreeViewItem parentItem)
        {
            List<CIRTreeViewItem> result = new List<CIRTreeViewItem>();

            if (parentItem == null)
                return result;

            // Pre-order: each child is added before its own descendants, so for root → A(A1, A2),
            // B the result is A, A1, A2, B.
            foreach (var item in parentItem.Items)
            {
                var i = item as CIRTreeViewItem;
                result.Add(i);

                if (i.HasItems)
                {
                    result.AddRange(this.GetCIRTreeViewItemList(i));
                }
            }

            return result;
        }

        /// <summary>
        /// MouseDown Event
        /// </summary>
        /// <param name="sender">事件发送对象</param>
        /// <param name="e">事件参数</param>
        private void CIRTreeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.SelectedCIRItem != null)
            {
                // Returns keyboard focus to the selected node on any mouse press inside the tree.
                this.SelectedCIRItem.Focus();
            }
        }
        /// <summary>
        /// 清除节点下的所有子节点
        /// </summary>
        /// <param name="fromnode">节点</param>
        private void ClearTreeFromNode(CIRTreeViewItem fromnode)
        {
            if (fromnode == null)
            {
                return;
            }
            // The children are disposed during the walk, and the collection itself is only cleared
            // after the loop, so the index stays valid.
            for (int i = 0; i < fromnode.Items.Count; i++)
            {
                var ti = fromnode.Items[i] as CIRTreeViewItem;
                if (ti != null)
                {
                    ClearTreeFromNode(ti);
                    ti.Dispose();
                    ti = null;
                }
            }
            fromnode.Items.Clear();
        }

        public void Dispose()
        {
            // Disposing clears and disposes all nodes; the control itself stays in place with no
            // items.
            this.Clear();
        }
    }
}
