/*
 * Code-behind for a bar control; the constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Monitor.UI.CustomUserControls
{
    /// <summary>
    /// 进度条
    /// </summary>
    public partial class RunTimeBar : UserControl
    {
        public RunTimeBar()
        {
            InitializeComponent();
        }
    }
}
