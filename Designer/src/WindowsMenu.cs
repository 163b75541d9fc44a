/*
 * Builds the Window menu afresh each time it opens: the opened handler clears all items and
 * regenerates them in a fixed order. That order is a split or merge entry for the active code
 * editor, three dock-layout entries, close entries, one entry per open document with the active
 * one checked, and a dialog listing all windows. Because every open rebuilds, the entries reflect
 * the documents and active content at that moment.
 */
using System.Windows.Controls;
using System.Windows;

using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using CIRResources;
using AvalonDock;


namespace Designer
{
    /// <summary>
    /// 窗口菜单
    /// </summary>
    public class WindowsMenu : CIRMenuItem
    {
        #region 构造函数
        public WindowsMenu()
            : base("窗口(W)")
        {
            // Without at least one child, WPF does not treat the item as a submenu header and
            // SubmenuOpened would not fire; the placeholder is cleared on the first open.
            AddCIRMenuItem("BUG", null, ECommonICON.NULLICON);//用于显示空白

            this.SubmenuOpened += new RoutedEventHandler(WindowsMenu_SubmenuOpened);
        }
        #endregion

        #region 子菜单项加载

        /// <summary>
        /// 插入设计器代码编辑菜单项
        /// </summary>
        private void LoadCodeSpiltItem()
        {
            DocumentContentModulDesigner doc = Global.MainForm.dockManager.ActiveContent as DocumentContentModulDesigner;
            // The split entry is enabled only when the active content is a module designer whose
            // designer is not in view mode. In every other case a disabled split entry with no
            // command is shown.
            if (doc != null && doc.ModulDesigner != null && !doc.ModulDesigner.IsShowView)
            {

                if (!doc.ModulDesigner.MSplitButton.MIsSplit)
                {
                    // Both labels run the same command; only the caption and icon follow the
                    // current MIsSplit state.
                    CIRMenuItem cMenu = AddCIRMenuItem("拆分代码窗口", Commands.CMDSplitCodoForm, ECommonICON.CodeSplite);
                    cMenu.IsEnabled = true;
                }
                else
                {
                    CIRMenuItem cMenu = AddCIRMenuItem("合并代码窗口", Commands.CMDSplitCodoForm, ECommonICON.CodeUnSpite);
                    cMenu.IsEnabled = true;
                }
            }
            else
            {
                CIRMenuItem menu = AddCIRMenuItem("拆分代码窗口", null, ECommonICON.CodeSplite);
                menu.IsEnabled = false;
            }
            this.AddSeparator();
        }

        /// <summary>
        ///  插入dock窗口菜单
        /// </summary>
        private void LoadDockManage()
        {
            // The three dock entries are added and then disabled, so they appear greyed out.
            CIRMenuItem floatMunuItem = AddCIRMenuItem("浮动", Commands.CMDDockFloat, ECommonICON.BMDockFloat);
            CIRMenuItem dockMunuItem = AddCIRMenuItem("停靠", Commands.CMDDockRely, ECommonICON.BMDockRely);
            CIRMenuItem tabbedDictMunuItem = AddCIRMenuItem("以选项卡式停靠", Commands.CMDDockTabbedRely, ECommonICON.BMDockTabbedRely);
            this.AddSeparator();
            object doc = Global.MainForm.dockManager.ActiveContent;
            floatMunuItem.IsEnabled = false;
            dockMunuItem.IsEnabled = false;
            tabbedDictMunuItem.IsEnabled = false;
        }

        /// <summary>
        /// 加载窗口菜单
        /// </summary>
        private void LoadDocumentItem()
        {
            CIRMenuItem newMenuItem;
            // Items that are not DocumentContent are skipped. Each document gets an entry whose
            // Tag holds the document, so the click handler can activate it.
            foreach (object c in Global.MainForm.DocumentHost.Items)
            {
                DocumentContent doc = c as DocumentContent;
                if (doc != null)
                {
                    newMenuItem = AddCIRMenuItem(doc.Title, null, ECommonICON.BMModulDesigner);
                    newMenuItem.Tag = doc;
                    newMenuItem.Click += new RoutedEventHandler(menuitem_Click);
                    // The entry is checked by reference equality with the dock manager's active
                    // document.
                    if (c == Global.MainForm.dockManager.ActiveDocument)
                    {
                        newMenuItem.IsChecked = true;
                    }
                    else
                    {
                        newMenuItem.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// 点击窗口菜单执行事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuitem_Click(object sender, RoutedEventArgs e)
        {
            CIRMenuItem menuItem = sender as CIRMenuItem;
            if (menuItem != null)
            {
                // An entry without a DocumentContent in its Tag does nothing when clicked.
                DocumentContent doc = menuItem.Tag as DocumentContent;
                if (doc != null)
                {
                    doc.Activate();
                }
            }
        }

        /// <summary>
        /// 加载系统菜单
        /// </summary>
        private void LoadSubMenuItem()
        {
            LoadCodeSpiltItem();

            LoadDockManage();

            AddCIRMenuItem("关闭", Commands.CMDCloseOneDocument, ECommonICON.BMClose, MainWindowCommandBinding.Common);

            AddCIRMenuItem("关闭所有", Commands.CMDCloseAllDocument, ECommonICON.BMCloseAll, MainWindowCommandBinding.Common);
            this.AddSeparator();

            LoadDocumentItem();
            AddCIRMenuItem("窗口(W)...", Commands.CMDShowDockFormListDialog, ECommonICON.BMShowDockFormListDialog);
        }



        private void WindowsMenu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // Clearing first removes the placeholder and the previous build's entries, which would
            // otherwise be duplicated on each open.
            this.Items.Clear();
            LoadSubMenuItem();
        }

        public void OpenSubMenu(CIRMenuItem menuItem)
        {
            if (menuItem != null)
            {
                menuItem.IsSubmenuOpen = true;
                if (menuItem.Items.Count > 0)
                {
                    (menuItem.Items[0] as CIRMenuItem).Focus();
                }
                else
                {
                    menuItem.Focus();
                }
            }
        }

        #endregion
    }
}
