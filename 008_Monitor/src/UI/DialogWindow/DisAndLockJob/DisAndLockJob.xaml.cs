using FensaNia;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRUI;

namespace Monitor.UI.DialogWindow.DisAndLockJob
{
    /// <summary>
    /// DisAndLockJob.xaml 的交互逻辑
    /// </summary>
    public partial class DisAndLockJob : UserControl
    {
        public DisAndLockJob()
        {
            InitializeComponent();
        }
    }
}
