/*
 * Shows an AppAttribute view in a 560 by 300 window, with the given CData_App as its data context
 * for bindings.
 */
using ZalteVex;
using CIRUI;
using Monitor.UI.DialogWindow.AppAttribute;

namespace Monitor.UI
{
    /// <summary>
    /// 工程属性弹出窗口
    /// </summary>
    public class AppAttributeDialogWindow : CIRWindowBase
    {
        AppAttribute mAppAttribute = new AppAttribute();
        public AppAttributeDialogWindow(CData_App app)
            : base("工程属性窗口")
        {
            Height = 300;
            Width = 560;
            Content = mAppAttribute;
            mAppAttribute.DataContext = app;
        }
    }
}
