using System.Windows;
using System.Windows.Controls;
using CIRResources;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// “关于”窗口的内容：产品标志、产品名与版本、服务端版本、公司与版权；“确定”关闭所在窗口
    /// </summary>
    public class UserControlAbout : UserControl
    {
        public UserControlAbout()
        {
            StackPanel panel = new StackPanel() { Margin = new Thickness(20) };
            panel.Children.Add(new Image() { Source = CIRResources.SImageManager.ImageManager.CommonICON(ECommonICON.BMAboutLogo).Source, MaxHeight = 64, HorizontalAlignment = HorizontalAlignment.Left });
            panel.Children.Add(Line(string.Format("{0} {1}", CIRVersion.Product, CIRVersion.SysVersion), FontWeights.Bold));
            // The server version line is left out when the version is null or empty.
            if (!string.IsNullOrEmpty(CIRGlobal.SvrVersion))
                panel.Children.Add(Line("服务端版本：" + CIRGlobal.SvrVersion, FontWeights.Normal));
            panel.Children.Add(Line(CIRVersion.Company, FontWeights.Normal));
            panel.Children.Add(Line(CIRVersion.Copyright, FontWeights.Normal));
            CIRButton ok = new CIRButton() { Content = "确定", Width = 80, IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 16, 0, 0) };
            ok.Click += (s, e) =>
            {
                Window window = Window.GetWindow(this);
                if (window != null)
                    window.Close();
            };
            panel.Children.Add(ok);
            Content = panel;
        }

        /// <summary>
        /// Each text line gets the same top gap of 8; only the font weight differs.
        /// </summary>
        private static TextBlock Line(string text, FontWeight weight)
        {
            return new TextBlock() { Text = text, FontWeight = weight, Margin = new Thickness(0, 8, 0, 0) };
        }
    }
}
