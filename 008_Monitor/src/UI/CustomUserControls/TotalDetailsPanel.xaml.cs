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

        /// <summary>
        /// Selected job-state filter for this panel. It starts at ALL and is stored without further
        /// checks.
        /// </summary>
        public EMoniJobStateType CurrPanelSelectedState
        {

            get { return currPanelSelectedState; }
            set { currPanelSelectedState = value; }
        }
        private EMoniJobStateType currPanelSelectedState = EMoniJobStateType.AllState;
    }
}
