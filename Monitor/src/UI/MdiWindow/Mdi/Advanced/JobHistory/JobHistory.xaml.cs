namespace Monitor.UI.MdiWindow.Mdi.Advanced.JobHistory
{
    using System.Windows.Controls;

    /// <summary>
    /// JobHistory.xaml 的交互逻辑
    /// </summary>
    public partial class JobHistory : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the history view adds no code-behind logic.
        /// </summary>
        public JobHistory()
        {
            this.InitializeComponent();
        }
    }
}
