/*
 * Assembles the main menu bar from six submenus built once at field initialization and exposes
 * each through a read-only property. It places the bar in the first row and column of a Grid.
 * OpenSubMenu opens a given item and moves keyboard focus into it.
 */
using System.Windows.Controls;

using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using CIRResources;
using AvalonDock;
using System.Windows;

namespace Designer
{
    /// <summary>
    /// 所有菜单
    /// </summary>
    public class AllMenu : CIRMenu
    {
        /// <summary>
        /// Each submenu is created once with the bar, and the properties below return these same
        /// instances, so changes made through them affect the items that are shown.
        /// </summary>
        private FileMenu mFileMenu = new FileMenu();
        private FlowMenu mFlowMenu = new FlowMenu();
        private EditMenu mEditMenu = new EditMenu();
        private ViewMenu mViewMenu = new ViewMenu();
        private HelpMenu mHelpMenu = new HelpMenu();
        private WindowsMenu mWindowsMenu = new WindowsMenu();

        public FileMenu MFileMenu
        {
            get { return mFileMenu; }
        }
        public FlowMenu MFlowMenu
        {
            get { return mFlowMenu; }
        }
        public EditMenu MEditMenu
        {
            get { return mEditMenu; }
        }
        public HelpMenu MHelpMenu
        {
            get { return mHelpMenu; }
        }
        public WindowsMenu MWindowsMenu
        {
            get { return mWindowsMenu; }
        }
        public ViewMenu MViewMenu
        {
            get { return mViewMenu; }
        }

        public AllMenu()
        {
            InitMenu();
        }
        /// <summary>
        /// The first child is cast to CIRMenuItem, so it is expected to be a menu item rather than
        /// a separator.
        /// </summary>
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

        private void InitMenu()
        {
            this.Name = "menu";
            this.Height = 25;

            // The order of these Add calls is the left-to-right order on the bar.
            this.Items.Add(mFileMenu);
            this.Items.Add(mFlowMenu);
            this.Items.Add(mEditMenu);
            this.Items.Add(mViewMenu);
            this.Items.Add(mWindowsMenu);
            this.Items.Add(mHelpMenu);

            this.SetValue(Grid.ColumnProperty, 0);
            this.SetValue(Grid.RowProperty, 0);
        }

    }
}
