/*
 * Code-behind that only loads the XAML layout of one container in the sequence chart.
 */
using System.Windows.Controls;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.JobSequence
{
    /// <summary>
    /// 时序图中的一个容器：容器批次与其作业的批次
    /// </summary>
    public partial class JobSequenceItem : UserControl
    {
        public JobSequenceItem()
        {
            InitializeComponent();
        }
    }
}
