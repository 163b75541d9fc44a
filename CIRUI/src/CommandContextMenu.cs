/*
 * Context menu styled from the resource keyed CommandContextMenuStyle; FindResource throws if the
 * key cannot be found.
 */
using System.Windows.Controls;
using System.Windows;

namespace CIRUI
{
    /// <summary>
    /// 上下文菜单
    /// </summary>
    public class CommandContextMenu : ContextMenu
    {
        public CommandContextMenu()
        {
            this.Style = this.FindResource("CommandContextMenuStyle") as Style;
        }
    }
}
