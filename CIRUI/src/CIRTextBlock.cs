using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// 文本标签
    /// </summary>
    public class CIRTextBlock : TextBlock
    {
    }
}
