using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 分组框
    /// </summary>
    public class CIRGroupBox : GroupBox
    {
    }
}
