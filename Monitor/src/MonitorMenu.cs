/*
 * Builds the main window's top menu bar and lets other code open one of its submenus by type. The
 * constructor creates every submenu once and adds them to the bar in a fixed left-to-right order,
 * with the advanced menu included only under an advanced licence. The window menu is built later
 * because it needs the main form's MDI manager. Global.MainForm must therefore exist before this
 * menu is constructed, or accessing MMdiManager throws. OpenSubMenu maps a MenuType to the
 * matching submenu instance, drops it down and moves keyboard focus into it.
 * OpenMdiListDialogWindow shows a modal list of the MDI child windows.
 */
using System.Windows.Controls;
using ZalteVex;
using FensaNia;
using CIRUI;
using Monitor.UI;

namespace Monitor
{
    /// <summary>
    /// 菜单类
    /// </summary>
    public class MonitorMenu : CIRMenu
    {
        #region 菜单变量
        /// <summary>
        /// Each submenu is a single instance created with the menu, so OpenSubMenu always acts on
        /// the same objects that sit in Items.
        /// </summary>
        MoniMenu mMoniMenu = new MoniMenu();        //监控菜单
        FlowMenu mFlowMenu = new FlowMenu();          //流程菜单
        JobMenu mJobMenu = new JobMenu();          //作业菜单
        QueryMenu mQueryMenu = new QueryMenu();          //查询菜单
        ViewMenu mViewMenu = new ViewMenu();          //视图菜单
        AdvancedMenu mAdvancedMenu = new AdvancedMenu();          //高级操作菜单
        /// <summary>
        /// Left null by field initialisation and assigned in InitMenu, where it is bound to the
        /// main form's MDI manager.
        /// </summary>
        WindowMenu mWindowMenu;       //窗口菜单
        HelpMenu mHelpMenu = new HelpMenu();          //帮助菜单
        #endregion
        #region 构造函数
        public MonitorMenu()
        {
            InitMenu();
        }
        #endregion
        #region 菜单属性访问函数
        /// <summary>
        /// Only the view menu is exposed to outside code; the other submenus are reached through
        /// OpenSubMenu.
        /// </summary>
        public ViewMenu MViewMenu
        { get { return mViewMenu; } }
        #endregion
        #region 初始化菜单
        /// <summary>
        /// 初始化菜单
        /// </summary>
        private void InitMenu()
        {
            // Places the bar in row 0, column 0 of the parent Grid, above the toolbars, which use
            // row 1.
            SetValue(Grid.ColumnProperty, 0);         //菜单条位置
            SetValue(Grid.RowProperty, 0);

            // The order of the Items.Add calls is the order the menus appear across the bar.
            Items.Add(mMoniMenu);
            Items.Add(mFlowMenu);
            Items.Add(mJobMenu);
            Items.Add(mQueryMenu);
            // The advanced menu joins the bar only under an advanced licence (the sense its items
            // are enabled in), placing it between Query and View.
            if (CIRGlobal.License.IsAdvance == ECtlBool.True)
            {
                Items.Add(mAdvancedMenu);
            }
            Items.Add(mViewMenu);
            mWindowMenu = new WindowMenu(Global.MainForm.MMdiManager);
            Items.Add(mWindowMenu);
            Items.Add(mHelpMenu);

            Name = "menu";
            Height = 25;
        }
        #endregion
        /// <summary>
        /// 打开指定菜单
        /// </summary>
        public void OpenSubMenu(MenuType type)
        {
            // Stays null for any value not matched by a case, so an out-of-range MenuType makes
            // the method do nothing.
            CommandMenuItem menu = null;
            switch (type)
            {
                case MenuType.Moni:       //监控菜单
                    menu = mMoniMenu;
                    break;
                case MenuType.Flow:       //流程菜单
                    menu = mFlowMenu;
                    break;
                case MenuType.Job:       //作业菜单
                    menu = mJobMenu;
                    break;
                case MenuType.Query:       //查询菜单
                    menu = mQueryMenu;
                    break;
                case MenuType.Advanced:       //高级操作菜单
                    menu = mAdvancedMenu;
                    break;
                case MenuType.View:       //查看菜单
                    menu = mViewMenu;
                    break;
                case MenuType.Window:     //窗口菜单
                    menu = mWindowMenu;
                    break;
                case MenuType.Help:       //帮助菜单
                    menu = mHelpMenu;
                    break;
            }
            if (menu != null)
            {
                // Opening the submenu programmatically drops it down as if clicked, without the
                // user touching the mouse.
                menu.IsSubmenuOpen = true;
                // Focus goes to the first entry so arrow keys work at once; an empty submenu takes
                // focus itself instead.
                if (menu.Items.Count > 0)
                {
                    (menu.Items[0] as CommandMenuItem).Focus();
                }
                else
                {
                    menu.Focus();
                }
            }
        }

        /// <summary>
        /// 打开小窗体列表
        /// </summary>
        public void OpenMdiListDialogWindow()
        {
            // ShowDialog blocks until the list window is closed.
            MdiWindowsListDialogWindow tWindow = new MdiWindowsListDialogWindow(Global.MainForm.MMdiManager);
            tWindow.ShowDialog();
        }

        /// <summary>
        /// 菜单类型
        /// </summary>
        public enum MenuType
        {
            /// <summary>
            /// 监控
            /// </summary>
            Moni,
            /// <summary>
            /// 流程
            /// </summary>
            Flow,
            /// <summary>
            /// 作业
            /// </summary>
            Job,
            /// <summary>
            /// 查询
            /// </summary>
            Query,
            /// <summary>
            /// 视图
            /// </summary>
            View,
            /// <summary>
            /// 窗口
            /// </summary>
            Window,
            /// <summary>
            /// 帮助
            /// </summary>
            Help,
            /// <summary>
            /// Declared last, Advanced has the numeric value 7, after Help at 6, even though the
            /// bar shows it between Query and View.
            /// </summary>
            Advanced,
        }
    }
}
