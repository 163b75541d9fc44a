using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 单选框
    /// </summary>
    public class CIRRadioButton : RadioButton
    {
    }
}
