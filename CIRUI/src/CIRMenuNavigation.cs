/*
 * A breadcrumb menu over a module tree. Refresh builds one drop-down per level, from the top-level
 * module down to MModul, each listing the modules at that level; a final ▸ level lists MModul's
 * children when it has any. Setting MTree or MModul triggers a refresh. Clicking an entry stores
 * its module in ClickData and then raises Click.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using FensaNia;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 模块导航条：从顶层模块到当前模块 MModul 的路径，每一级的下拉列出该级的全部模块，最后一级列出 MModul 的下级模块。
    /// 选中某个模块时 ClickData 为该模块并发出 Click
    /// </summary>
    public class CIRMenuNavigation : Menu
    {
        private CTreeList<CData_Modul> mTree;
        private CData_Modul mModul;

        public event EventHandler Click;

        public CData_Modul ClickData { get; private set; }

        /// <summary>
        /// 模块树（根节点不带模块，其子节点为顶层模块）
        /// </summary>
        public CTreeList<CData_Modul> MTree
        {
            set { mTree = value; Refresh(); }
        }

        public CData_Modul MModul
        {
            set { mModul = value; Refresh(); }
        }

        public void Refresh()
        {
            Items.Clear();
            // Items are cleared first, so a missing tree, root or module, or a module not found in
            // the tree, leaves an empty menu.
            if (mTree == null || mTree.Root == null || mModul == null)
                return;
            CTreeListNode<CData_Modul> node = mTree.FindNode(mModul);
            if (node == null)
                return;
            List<CTreeListNode<CData_Modul>> path = new List<CTreeListNode<CData_Modul>>();
            // Walks up to but not including the root (the node with no parent), inserting at the
            // front so the path runs top-down. For root → A → B, the path is A, B.
            for (CTreeListNode<CData_Modul> n = node; n != null && n.Parent != null; n = n.Parent)
                path.Insert(0, n);
            foreach (CTreeListNode<CData_Modul> n in path)
                Items.Add(Level(n.Data.ModulName + " ▸", n.Parent.Children));
            if (node.ChildCount > 0)
                Items.Add(Level("▸", node.Children));
        }

        private MenuItem Level(string header, List<CTreeListNode<CData_Modul>> modules)
        {
            MenuItem level = new MenuItem() { Header = header };
            foreach (CTreeListNode<CData_Modul> m in modules)
            {
                // An entry is checked only if its module equals mModul by ==, so ancestor levels
                // show no check mark.
                MenuItem item = new MenuItem() { Header = m.Data.ModulName, IsChecked = m.Data == mModul, Tag = m.Data };
                item.Click += (s, e) =>
                {
                    // The module is read from the clicked item's Tag and stored before Click is
                    // raised, so handlers can read ClickData.
                    ClickData = (CData_Modul)((MenuItem)s).Tag;
                    if (Click != null)
                        Click(this, EventArgs.Empty);
                };
                level.Items.Add(item);
            }
            return level;
        }
    }
}
