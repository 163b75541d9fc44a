/*
 * A WPF panel whose state lives in a PreviewParallelPanelViewModel set as its DataContext; its
 * write-only properties turn caller input into view-model values.
 */
using System.Windows;
using System.Windows.Controls;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// PreviewParallelPanel.xaml 的交互逻辑
    /// </summary>
    public partial class PreviewParallelPanel : UserControl
    {
        private PreviewParallelPanelViewModel viewModel = new PreviewParallelPanelViewModel();

        public PreviewParallelPanel()
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }

        public EJobInsertWay Direction
        {
            set
            {
                // Left hides row 1 and shows the top icon, while Right hides row 0 and shows the
                // bottom icon; any other value keeps the previous settings.
                if (value == EJobInsertWay.Left)
                {
                    viewModel.HidePanelRow = 1;
                    viewModel.ShowTopIcon = true;
                    viewModel.ShowBottomIcon = false;
                }
                else if (value == EJobInsertWay.Right)
                {
                    viewModel.HidePanelRow = 0;
                    viewModel.ShowTopIcon = false;
                    viewModel.ShowBottomIcon = true;
                }
            }
        }

        public string IconPath
        {
            set
            {
                // The value is a job type name, not a file path; the icon is read from the job
                // type registered under that name.
                viewModel.IconSource = SDataContainerJobType.MCDataContainer_JobType
                    .GetByName(value).RelationICONSource;
            }
        }
    }
}
