/*
 * Fills the grid with one JobSequenceBlock per batch each time DataContext changes, and sets the
 * grid tooltip to the tooltips of all the batches, one per line. Two list types are accepted: raw
 * job batches and batches grouped by Tcc. With any other DataContext no blocks are added and the
 * tooltip is only a line break.
 */
using ZalteVex.Advanced;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace Monitor.UI.MdiWindow.Mdi.Advanced.JobSequence
{
    /// <summary>
    /// JobSequenceBatch.xaml 的交互逻辑
    /// </summary>
    public partial class JobSequenceBatch : UserControl
    {
        public JobSequenceBatch()
        {
            InitializeComponent();
            // Blocks are built only when DataContext is set or replaced, not in the constructor.
            this.DataContextChanged += JobSequenceBatch_DataContextChanged;
        }

        void JobSequenceBatch_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            // Because of this leading line break, the tooltip starts with a blank line.
            sb.AppendLine();

            //若是最原始的调度数据流
            if (this.DataContext is List<ZalteVexSequenceJobBatch>)
            {
                foreach (var item in this.DataContext as List<ZalteVexSequenceJobBatch>)
                {
                    JobSequenceBlock jiob = new JobSequenceBlock();
                    jiob.DataContext = item;
                    grid.Children.Add(jiob);
                    sb.AppendFormat("{0}", item.ToolTip);
                    sb.AppendLine();
                }
            }
            //若是根据Tcc 压缩后的上层调度作业流
            else if (this.DataContext is List<ZalteVexSequenceTccBatch>)
            {
                foreach (var item in this.DataContext as List<ZalteVexSequenceTccBatch>)
                {
                    JobSequenceBlock jiob = new JobSequenceBlock();
                    jiob.DataContext = item;
                    grid.Children.Add(jiob);
                    sb.AppendFormat("{0}", item.ToolTip);
                    sb.AppendLine();
                }
            }
            // This runs even when neither list type matched.
            this.grid.ToolTip = sb.ToString();
        }
    }
}
