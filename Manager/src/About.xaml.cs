/*
 * About window that shows the shared UserControlAbout centred over its owner.
 */
using System.Windows;
using CIRUI;

namespace Manager
{
    /// <summary>
    /// 关于窗口，内容为共用的 UserControlAbout
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = new UserControlAbout();
        }
    }
}
