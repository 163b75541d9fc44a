/*
 * Wraps TccCommandMenu as a context menu; with no flow it uses the generic controller layout,
 * otherwise the flow's type chooses the layout.
 */
using ZalteVex;
using FensaNia;
using CIRUI;

namespace Monitor.UI
{
    #region 容器菜单

    public class TccCommandContextMenu : CommandContextMenu
    {
        public TccCommandContextMenu()
        {
            Extensions.Merge(this, new TccCommandMenu(ETCCType.Undefined));
        }

        public TccCommandContextMenu(CData_Flow flow)
        {
            Extensions.Merge(this, new TccCommandMenu(flow));
        }
    }

    #endregion
}
