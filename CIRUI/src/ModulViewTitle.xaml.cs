/*
 * WPF user control that shows one module's title, which InitView sets from the module's Desc text.
 */
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    /// <summary>
    /// ModulViewTitle.xaml 的交互逻辑
    /// </summary>
    public partial class ModulViewTitle : UserControl
    {
        public ModulViewTitle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call after construction, since txtTitle exists only once InitializeComponent has run.
        /// </summary>
        internal void InitView(ZalteVex.CData_Modul mModule)
        {
            txtTitle.Text = mModule.Desc;
        }
    }
}
