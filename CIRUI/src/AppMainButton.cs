/*
 * A toolbar button with a 32×32 image above its caption. The caption is fixed at construction; the
 * image is supplied later through the write-only MImageSource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 主窗口工具栏上的大按钮：图标在上、文字在下，IsSelect 标出当前页
    /// </summary>
    public class AppMainButton : UserControlButtonBase
    {
        private readonly Image mImage = new Image() { Width = 32, Height = 32, HorizontalAlignment = HorizontalAlignment.Center };

        public AppMainButton(string caption)
        {
            StackPanel panel = new StackPanel() { Margin = new Thickness(6, 4, 6, 4) };
            panel.Children.Add(mImage);
            panel.Children.Add(new TextBlock() { Text = caption, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 2, 0, 0) });
            Child = panel;
        }

        public ImageSource MImageSource
        {
            // A null value clears the picture, but the 32×32 space stays reserved because the
            // Image size is fixed.
            set { mImage.Source = value; }
        }
    }
}
