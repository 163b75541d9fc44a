/*
 * A panel with a 24-pixel title bar, holding the header text and a close button docked right,
 * above a body area. The new Content property redirects to the body, so callers can swap the panel
 * contents without losing the title bar. The close button only exposes its Click; this class
 * closes nothing itself. IsSelected recolors the title bar with one of two PubBase colors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// 带标题栏的面板：标题栏有标题与关闭按钮（CloseButton，由使用方处理其 Click），Content 为面板内容；
    /// IsSelected 时标题栏以深色显示（当前活动的面板）
    /// </summary>
    public class CIRHeaderedForm : UserControl
    {
        private readonly Border mHeader = new Border() { Height = 24, BorderBrush = Brushes.DarkGray, BorderThickness = new Thickness(0, 0, 0, 1) };
        private readonly ContentControl mBody = new ContentControl();
        private bool mIsSelected;

        public CIRHeaderedForm(string header)
        {
            CloseButton = new CIRHeaderedFormCloseButton() { Margin = new Thickness(0, 0, 4, 0) };
            DockPanel title = new DockPanel();
            // The close button is added before the title text so that the text, as the DockPanel's
            // last child, fills the remaining width.
            DockPanel.SetDock(CloseButton, Dock.Right);
            title.Children.Add(CloseButton);
            title.Children.Add(new TextBlock() { Text = header, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 0, 0) });
            mHeader.Child = title;
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(mHeader, Dock.Top);
            panel.Children.Add(mHeader);
            panel.Children.Add(mBody);
            // base.Content is required here, because this class's Content property hides the
            // inherited one.
            base.Content = panel;
            IsSelected = false;
        }

        public CIRHeaderedFormCloseButton CloseButton { get; private set; }

        /// <summary>
        /// 面板内容（标题栏之下）
        /// </summary>
        public new object Content
        {
            // Reads and writes go to the body. Code that sets Content through a UserControl or
            // ContentControl reference still replaces the whole panel, title bar included.
            get { return mBody.Content; }
            set { mBody.Content = value; }
        }

        public bool IsSelected
        {
            get { return mIsSelected; }
            set
            {
                mIsSelected = value;
                // A new brush is created on each set.
                mHeader.Background = new SolidColorBrush(value ? PubBase.base_SOLROLINToolBarContainerColor() : PubBase.base_SOLROLINToolBarColor());
            }
        }
    }
}
