/*
 * A grey vertical line, 1 unit wide with small margins, that separates toolbar items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 工具栏中的竖分隔线
    /// </summary>
    public class UserControlSeparator : Border
    {
        public UserControlSeparator()
        {
            Width = 1;
            Margin = new Thickness(4, 3, 4, 3);
            Background = Brushes.Gray;
        }
    }
}
