using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 复选框
    /// </summary>
    public class CIRCheckBox : CheckBox
    {
    }
}
