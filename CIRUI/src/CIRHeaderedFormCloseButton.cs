/*
 * An 18×18 button showing ✕ with the tooltip 关闭. Its Click, inherited from UserControlButtonBase,
 * is left for the owner to handle.
 */
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 面板或弹出框右上角的关闭按钮（×）
    /// </summary>
    public class CIRHeaderedFormCloseButton : UserControlButtonBase
    {
        public CIRHeaderedFormCloseButton()
        {
            Width = 18;
            Height = 18;
            ToolTip = "关闭";
            Child = new TextBlock() { Text = "✕", FontSize = 10, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        }
    }
}
