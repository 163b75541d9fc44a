/*
 * Context menu that takes its look from the resource keyed CIRContextMenuStyle; FindResource
 * throws if no such resource can be found.
 */
using System.Windows.Controls;
using System.Windows;

namespace CIRUI
{
    /// <summary>
    /// 上下文菜单
    /// </summary>
    public class CIRContextMenu : ContextMenu
    {
        public CIRContextMenu()
        {
            this.Style = this.FindResource("CIRContextMenuStyle") as Style;
        }
    }
}
