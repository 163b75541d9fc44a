/*
 * A toolbar button split in two parts. The icon part runs the given command through CIRToolBar.
 * The arrow part opens the menu assigned through Menu, placed below the whole button. With a null
 * command the icon has no click handler, but CIRToolBar.Bind is still called.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CIRResources;

namespace CIRUI
{
    /// <summary>
    /// 带下拉菜单的工具栏按钮：图标部分执行命令，右侧箭头在按钮下方打开 Menu
    /// </summary>
    public class MenuButton : StackPanel
    {
        private CIRContextMenu mMenu;

        public MenuButton(string text, ICIRCommand cmd, ECommonICON icon, CommandBinding binding)
        {
            Orientation = Orientation.Horizontal;
            UserContrlToolButton btn = new UserContrlToolButton(icon) { ToolTip = text };
            if (cmd != null)
                btn.Click += (s, e) => CIRToolBar.Run(cmd, btn);
            CIRToolBar.Bind(cmd, binding, btn);
            UserControlButtonBase arrow = new UserControlButtonBase()
            {
                Child = new TextBlock() { Text = "▾", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 2, 0) },
                ToolTip = text
            };
            arrow.Click += (s, e) =>
            {
                // Until Menu has been set, arrow clicks are ignored.
                if (mMenu == null)
                    return;
                // The placement target is this panel rather than the arrow, so the menu lines up
                // under the icon and arrow together.
                mMenu.PlacementTarget = this;
                mMenu.Placement = PlacementMode.Bottom;
                mMenu.IsOpen = true;
            };
            Children.Add(btn);
            Children.Add(arrow);
        }

        public CIRContextMenu Menu
        {
            set { mMenu = value; }
        }
    }
}
