/*
 * Code-behind for a XAML user control; the constructor only loads the markup.
 */
using System.Windows.Controls;

namespace Designer
{
    /// <summary>
    /// 从选定文本新建模块：输入模块名称与描述
    /// </summary>
    public partial class UserControlNewModulFromSelectedText : UserControl
    {
        public UserControlNewModulFromSelectedText()
        {
            InitializeComponent();
        }
    }
}
