/*
 * Builds the floating window's right-click menu with three items, all reaching the windows through
 * Global. Exit closes the main window, one toggle moves the main window between minimized and
 * maximized, and the other toggles the floating window between hidden and visible. The click
 * handlers change only window state. The Opened handler rewrites both toggle headers from the
 * current state each time the menu opens, so the labels stay right even when the windows were
 * changed some other way.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using CIRResources;
using CIRUI;
using System.Windows.Forms;
using System.Drawing;
using FensaNia;

namespace Monitor
{
    public class ContextMenuFloatingWindow:CommandContextMenu
    {
        private ContextMenuItemFloatingWindow exitSys;
        private ContextMenuItemFloatingWindow showMainWindow;
        private ContextMenuItemFloatingWindow showFloatingWindow;

        public ContextMenuFloatingWindow()
            : base()
        {
            exitSys = new ContextMenuItemFloatingWindow("退出系统");
            exitSys.FontFamily = new System.Windows.Media.FontFamily("微软雅黑");
            exitSys.Click += (object sender, RoutedEventArgs e) =>
            {
                Global.MainForm.Close();
            };
            this.Items.Add(exitSys);

            showMainWindow = new ContextMenuItemFloatingWindow("隐藏主界面");
            showMainWindow.FontFamily = new System.Windows.Media.FontFamily("微软雅黑");
            showMainWindow.Click += (object sender, RoutedEventArgs e) =>
            {
                // A minimized main window comes back maximized, not at its normal size. Any other
                // state, Normal included, is minimized.
                if (Global.MainForm.WindowState == System.Windows.WindowState.Minimized)
                {
                    Global.MainForm.WindowState = System.Windows.WindowState.Maximized;
                }
                else
                {
                    Global.MainForm.WindowState = System.Windows.WindowState.Minimized;
                }
            }; 
            this.Items.Add(showMainWindow);

            showFloatingWindow = new ContextMenuItemFloatingWindow("隐藏悬浮窗");
            showFloatingWindow.FontFamily = new System.Windows.Media.FontFamily("微软雅黑");
            showFloatingWindow.Click += (object sender, RoutedEventArgs e) =>
            {
                if (Global.MFloatingWindow.Visibility == Visibility.Visible)
                {
                    Global.MFloatingWindow.Visibility = Visibility.Hidden;
                }
                else
                {
                    Global.MFloatingWindow.Visibility = Visibility.Visible;
                }
            };
            this.Items.Add(showFloatingWindow);

            // Headers are set here rather than in the click handlers, so they show the state at
            // the moment the menu opens.
            this.Opened += new RoutedEventHandler(ContextMenuFloatingWindow_Opened);
        }

        void ContextMenuFloatingWindow_Opened(object sender, RoutedEventArgs e)
        {
            if (Global.MFloatingWindow.Visibility == Visibility.Visible)
            {
                showFloatingWindow.Header = "隐藏悬浮窗";
            }
            else
            {
                showFloatingWindow.Header = "显示悬浮窗";
            }


            if (Global.MainForm.WindowState == System.Windows.WindowState.Minimized)
            {
                showMainWindow.Header = "显示主界面";
            }
            else
            {
                showMainWindow.Header = "隐藏主界面";
            }
        }



    }
}
