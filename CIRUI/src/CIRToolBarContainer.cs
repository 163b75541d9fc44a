/*
 * Toolbar tray coloured from PubBase; AddChild appends toolbars, and the tray lays them out in the
 * order they were added.
 */
using System.Windows.Controls;
using System.Windows.Media;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// 主窗口的工具栏行：按加入顺序排列各工具栏
    /// </summary>
    public class CIRToolBarContainer : ToolBarTray
    {
        public CIRToolBarContainer()
        {
            Background = new SolidColorBrush(PubBase.base_SOLROLINToolBarContainerColor());
        }

        public void AddChild(ToolBar toolBar)
        {
            ToolBars.Add(toolBar);
        }
    }
}
