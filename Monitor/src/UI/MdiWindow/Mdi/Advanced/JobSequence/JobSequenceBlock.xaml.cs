/*
 * Code-behind that only loads the XAML layout of one run block in the sequence chart.
 */
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.JobSequence
{
    /// <summary>
    /// 时序图中的一段运行：按 DataContext 的左空白/块宽/右空白比例画出色块
    /// </summary>
    public partial class JobSequenceBlock : UserControl
    {
        public JobSequenceBlock()
        {
            InitializeComponent();
        }
    }
}
