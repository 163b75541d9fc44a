/*
 * Shows a list box with one MDIChildListItem for each open MDI child window, with the newest at
 * the top. The list follows the MdiManager: each added child gets a row, and that child's focus
 * and close events keep the selected row and the row list up to date. Picking a row focuses its
 * window, restyles the row icons and makes the picked row's menu the module's context menu.
 */
using CIRUI;
using System;
using System.Windows.Controls;
using System.Windows;
using WPF.MDI;

namespace Monitor.UI
{
    /// <summary>
    /// 窗口列表
    /// </summary>
    public class WindowsListModule : CIRHeaderedForm
    {
        MdiManager mMdiManager;
        #region 字段

        Grid myGrid = new Grid();
        CIRListBox mListBox = new CIRListBox();
        #endregion


        #region 尽量复用 设置选中项、选中项样式、菜单

        /// <summary>
        /// 设置选中项
        /// </summary>
        private void SetSelectItem()
        {
            // The selection always follows the container's top child; if there is none, nothing
            // changes.
            MdiChild mMdiChild = mMdiManager.MMdiContainer.GetTopChild();
            if (mMdiChild == null) { return; }
            // Setting IsSelected makes the list box raise SelectionChanged, and that handler
            // restyles the rows and swaps the menu. The explicit restyle below runs only when no
            // row matches.
            for (int i = 0; i < mListBox.Items.Count; i++)
            {
                MDIChildListItem item = mListBox.Items[i] as MDIChildListItem;
                if (item.MMdiChild == mMdiChild)
                {
                    item.IsSelected = true;
                    return;
                }
            }
            SetItemStyle();
        }
        /// <summary>
        /// 设置样式
        /// </summary>
        private void SetItemStyle()
        {
            for (int i = 0; i < mListBox.Items.Count; i++)
            {
                MDIChildListItem item = mListBox.Items[i] as MDIChildListItem;
                if (item == null) { continue; }
                if (item.IsSelected)
                {
                    item.SetSelectedStyle();
                }
                else
                {
                    item.SetNotSelectedStyle();
                }
            }
        }
        void SetContextMenu()
        {
            MDIChildListItem item = mListBox.SelectedItem as MDIChildListItem;
            if (item == null)
            {
                // With no row selected, an empty collapsed menu is set, so right-clicking the
                // module shows nothing.
                this.ContextMenu = new ContextMenu() { Visibility = Visibility.Collapsed };
            }
            else
            {
                // The module reuses the selected row's own menu, so its commands act on that row's
                // window.
                this.ContextMenu = item.CurrMDIMenu;
            }
        }
        #endregion

        #region 窗口事件
        /// <summary>
        /// 增加了一个子窗口
        /// </summary>
        private void mMdiManager_MdiChildAdded(object sender, EventArgs e)
        {
            // The manager passes the new child as the sender; any other sender is ignored.
            MdiChild child = sender as MdiChild;
            if (child == null) { return; }
            MDIChildListItem item = new MDIChildListItem(child);
            // Inserting at index 0 keeps the newest window at the top of the list.
            mListBox.Items.Insert(0, item);
            this.SetSelectItem();
            // Subscribed on each added child so the list can drop the row on close and follow
            // focus.
            child.Closed += new RoutedEventHandler(addMidChild_Closed);
            child.GotFocus += new RoutedEventHandler(addMidChild_GotFocus);
        }

        void addMidChild_GotFocus(object sender, RoutedEventArgs e)
        {
            this.SetSelectItem();
            this.SetContextMenu();
        }
        void addMidChild_Closed(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < mListBox.Items.Count; i++)
            {
                // Compared by reference to find the row built for the closing window; only the
                // first match is removed.
                if ((mListBox.Items[i] as MDIChildListItem).MMdiChild == sender)
                {
                    mListBox.Items.RemoveAt(i);
                    break;
                }
            }
            // After the removal, the selection moves to whichever child is now on top.
            this.SetSelectItem();
            this.SetContextMenu();
        }
        void mListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MDIChildListItem item = mListBox.SelectedItem as MDIChildListItem;
            // Focus is sent only when the window is still in a container, so a row for a detached
            // window does not try to focus it.
            if (item != null && item.MMdiChild.Container != null)
            {
                item.MMdiChild.Focus();
            }
            this.SetItemStyle();
            this.SetContextMenu();
        }
        #endregion
        public WindowsListModule(MdiManager mdiManager)
            : base("窗口列表")
        {
            myGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(300, GridUnitType.Star) });
            mListBox.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            mListBox.BorderThickness = new Thickness(0);
            this.Content = mListBox;

            this.mMdiManager = mdiManager;
            // Rows are added only from this event, so windows that already existed before this
            // module was built are not listed.
            this.mMdiManager.MdiChildAdded += new EventHandler(mMdiManager_MdiChildAdded);
            this.mListBox.SelectionChanged += new SelectionChangedEventHandler(mListBox_SelectionChanged);
        }
    }
}
