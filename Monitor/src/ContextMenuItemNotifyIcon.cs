/*
 * WinForms menu item for the tray icon menu that only passes its title to MenuItem.
 */
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows;

namespace Monitor
{
    class ContextMenuItemNotifyIcon: System.Windows.Forms.MenuItem
    {
        public ContextMenuItemNotifyIcon(string title)
            : base(title)
        {
        }
    }
}
