/*
 * Builds the tray icon's WinForms context menu with the same three actions as the floating window
 * menu. Exit closes the main window, one item toggles the main window between minimized and
 * maximized, and one toggles the floating window's visibility. The floating-window item updates
 * its own text when clicked. The Popup handler resets both toggle texts from the current window
 * state before each display.
 */
using System;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows;
using FensaNia;

namespace Monitor
{
    public class ContextMenuNotifyIcon : System.Windows.Forms.ContextMenu
    {
        private ContextMenuItemNotifyIcon exitSys;
        private ContextMenuItemNotifyIcon showMainWindow;
        private ContextMenuItemNotifyIcon showFloatingWindow;
        public ContextMenuNotifyIcon()
        {
            exitSys = new ContextMenuItemNotifyIcon("退出系统");
            exitSys.Click += (object sender, EventArgs e) =>
            {
                Global.MainForm.Close();
            };
            this.MenuItems.Add(exitSys);

            showMainWindow = new ContextMenuItemNotifyIcon("隐藏主界面");
            showMainWindow.Click += (object sender, EventArgs e) =>
            {
                // Same rule as the floating window menu: minimized goes to maximized, and any
                // other state goes to minimized.
                if (Global.MainForm.WindowState == System.Windows.WindowState.Minimized)
                {
                    Global.MainForm.WindowState = System.Windows.WindowState.Maximized;
                }
                else
                {
                    Global.MainForm.WindowState = System.Windows.WindowState.Minimized;
                }
            }; 
            this.MenuItems.Add(showMainWindow);

            showFloatingWindow = new ContextMenuItemNotifyIcon("隐藏悬浮窗");
            showFloatingWindow.Click += (object sender, EventArgs e) =>
            {
                if (Global.MFloatingWindow.Visibility == Visibility.Visible)
                {
                    Global.MFloatingWindow.Visibility = Visibility.Hidden;

                    // The text is flipped here as well, though Popup also resets it before the
                    // menu is next shown.
                    showFloatingWindow.Text = "显示悬浮窗";
                }
                else
                {
                    Global.MFloatingWindow.Visibility = Visibility.Visible;

                    showFloatingWindow.Text = "隐藏悬浮窗";
                }
            };
            this.MenuItems.Add(showFloatingWindow);

            // Popup fires before the menu appears, so the texts also reflect changes made through
            // the floating window menu or elsewhere.
            this.Popup += new EventHandler(ContextMenuNotifyIcon_Popup);
        }

        void ContextMenuNotifyIcon_Popup(object sender, EventArgs e)
        {
            if (Global.MFloatingWindow.Visibility == Visibility.Visible)
            {
                showFloatingWindow.Text = "隐藏悬浮窗";
            }
            else
            {
                showFloatingWindow.Text = "显示悬浮窗";
            }


            if (Global.MainForm.WindowState == System.Windows.WindowState.Minimized)
            {
                showMainWindow.Text = "显示主界面";
            }
            else
            {
                showMainWindow.Text = "隐藏主界面";
            }           
        }

    }
}
