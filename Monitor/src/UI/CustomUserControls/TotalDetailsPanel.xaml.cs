/*
 * Code-behind for a user control that holds a job-state pie chart. It keeps a selected job-state
 * filter, which starts as AllState, and passes double-clicks on the pie to a command on the
 * chart's data model.
 */
using ZalteVex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using De.TorstenMandelkow.MetroChart;

namespace Monitor.UI.CustomUserControls
{
    /// <summary>
    /// TotalDetailsPanel.xaml 的交互逻辑
    /// </summary>
    public partial class TotalDetailsPanel : UserControl
    {
        public event EventHandler Click;

        public TotalDetailsPanel()
        {
            InitializeComponent();
        }

        public EMoniJobStateType CurrPanelSelectedState
        {

            get { return currPanelSelectedState; }
            set { currPanelSelectedState = value; }
        }
        private EMoniJobStateType currPanelSelectedState = EMoniJobStateType.AllState;

        /// <summary>
        /// 双击扇区：执行饼图数据的双击命令，参数为该扇区
        /// </summary>
        private void JobStatePie_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Monitor.Model.JobStatePieModel model = JobStatePie.DataContext as Monitor.Model.JobStatePieModel;
            // The command runs only when the pie's DataContext is a JobStatePieModel that has a
            // command and a slice is selected. A double-click with no selected slice does nothing.
            if (model != null && model.DoubleClickCommand != null && JobStatePie.SelectedItem != null)
                model.DoubleClickCommand.Execute(JobStatePie.SelectedItem);
        }
    }
}
