/*
 * Code-behind that only loads the XAML layout of the message details panel, which shows its
 * DataContext.
 */
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.Message.info
{
    /// <summary>
    /// 消息详情：内容、相关对象、帮助与快捷操作（DataContext 为 MessageDetailsViewModel）
    /// </summary>
    public partial class MessageDetails : UserControl
    {
        public MessageDetails()
        {
            InitializeComponent();
        }
    }
}
