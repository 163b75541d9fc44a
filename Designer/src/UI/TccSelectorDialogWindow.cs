/*
 * Hosts a controller selection grid in an 860 by 560 dialog, bound to the global app container and
 * the given app.
 */
using ZalteVex;
using CIRUI;
using CIRUI.ZalteVexGrid;
using System.Windows;
using System.Windows.Controls;

namespace Designer.UI
{
    public class TccSelectorDialogWindow : CIRWindowBase
    {
        private TccSelectionDG userControl = null;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="app"></param>
        public TccSelectorDialogWindow(CData_App app)
            : base("选取控制器列表窗口")
        {
            this.Width = 860;
            this.Height = 560;
            userControl = new TccSelectionDG();
            userControl.BindData(Global.ZalteVex.DataContainer_App, app);
            this.Content = userControl;
        }
    }
}
