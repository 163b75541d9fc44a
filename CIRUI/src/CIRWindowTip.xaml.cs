using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace CIRUI
{
    /// <summary>
    /// CIRWindowTip.xaml 的交互逻辑
    /// </summary>
    public partial class CIRWindowTip : UserControl
    {
        public CIRWindowTip()
        {
            // InitializeComponent must run first so the XAML-declared imgWeChat element exists
            // before its Source is set below.
            this.InitializeComponent();

            // Only the Source of the shared WeChat welcome picture is taken and shown in this
            // control's own image.
            this.imgWeChat.Source = CIRResources.SImageManager.ImageManager.WelcomePicture(CIRResources.EWelcomePicture.WeChat).Source;
        }

        private void UserControlLinkButton_Click(object sender, EventArgs e)
        {
            // Each click hands a fixed web address to Process.Start.
            Process.Start("http://www.vendor.example");
        }
    }
}
