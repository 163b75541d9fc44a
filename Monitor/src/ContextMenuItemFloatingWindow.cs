/*
 * Subclass of CommandMenuItem for the floating window's menu that only passes its title to the
 * base.
 */
using CIRResources;
using CIRUI;
using System.Windows;
using System.Windows.Controls;

namespace Monitor
{
    public class ContextMenuItemFloatingWindow:CommandMenuItem
    {
        public ContextMenuItemFloatingWindow(string title)
            :base(title)
        {
        }
    }
}
