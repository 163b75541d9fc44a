/*
 * A button whose content is either plain text or a 16×16 common icon followed by the text. Setting
 * Text or MECommonICON rebuilds Content through ShowContent.
 */
using System.Windows;
using System.Windows.Controls;
using CIRResources;

namespace CIRUI
{
    /// <summary>
    /// 按钮：文字可带一个 16×16 图标（MECommonICON）
    /// </summary>
    public class CIRButton : Button
    {
        private string mText;
        private ECommonICON? mIcon;

        /// <summary>
        /// 按钮文字（未设时取 XAML 中的 Content 文字）
        /// </summary>
        public string Text
        {
            // Until mText is set, this reads Content as a string. Once ShowContent puts a panel in
            // Content, mText is the only source of the text.
            get { return mText ?? Content as string; }
            set { mText = value; ShowContent(); }
        }

        /// <summary>
        /// 文字前的图标
        /// </summary>
        public ECommonICON MECommonICON
        {
            // Copies the current text into mText first, so text given only as XAML Content
            // survives when the icon panel replaces Content.
            set { mText = Text; mIcon = value; ShowContent(); }
        }

        private void ShowContent()
        {
            // No icon, or NULLICON, shows bare text.
            if (mIcon == null || mIcon == ECommonICON.NULLICON)
            {
                Content = mText;
                return;
            }
            StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };
            // ImageManager returns a new Image on each call, so resizing it here does not affect
            // other buttons.
            Image img = CIRResources.SImageManager.ImageManager.CommonICON(mIcon.Value);
            img.Width = 16;
            img.Height = 16;
            panel.Children.Add(img);
            panel.Children.Add(new TextBlock() { Text = mText, Margin = new Thickness(4, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center });
            Content = panel;
        }
    }
}
