using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 下拉框项：Content 为显示文字，Tag 为绑定对象
    /// </summary>
    public class CIRComboBoxItem : ComboBoxItem
    {
    }
}
