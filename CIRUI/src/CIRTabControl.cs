/*
 * Tab control classes. CIRTabItem builds its header as a horizontal panel with a 16-pixel icon and
 * a title text block; the other three classes add nothing to their WPF bases.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 选项卡（页签可放在任一边，见 TabStripPlacement）
    /// </summary>
    public class CIRTabControl : TabControl
    {
    }

    /// <summary>
    /// 选项卡页：页签为图标（ICON）加标题（Title）
    /// </summary>
    public class CIRTabItem : TabItem
    {
        private readonly Image mIcon = new Image() { Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0), Visibility = Visibility.Collapsed };
        private readonly TextBlock mTitle = new TextBlock() { VerticalAlignment = VerticalAlignment.Center };

        public CIRTabItem()
        {
            StackPanel header = new StackPanel() { Orientation = Orientation.Horizontal };
            header.Children.Add(mIcon);
            header.Children.Add(mTitle);
            // Title and ICON edit this panel's children. Assigning Header directly would replace
            // the panel and cut both properties off from the display.
            Header = header;
        }

        public string Title
        {
            get { return mTitle.Text; }
            set { mTitle.Text = value; }
        }

        /// <summary>
        /// This property is write-only. A null value collapses the image so that the title is not
        /// shifted by the icon's width and margin.
        /// </summary>
        public ImageSource ICON
        {
            set
            {
                mIcon.Source = value;
                mIcon.Visibility = value == null ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// 页签在上方的选项卡
    /// </summary>
    public class CIRTabControlTop : TabControl
    {
    }

    /// <summary>
    /// CIRTabControlTop 的选项卡页（页签为 Header）
    /// </summary>
    public class CIRTabItemTop : TabItem
    {
    }
}
