/*
 * A pale yellow notice box with a close button and two rows: a red system message with a 注册 link,
 * and an unread-message count with a 查看 link. A row is visible only when it has something to show,
 * and the whole box starts hidden. Both links forward their Click through this box's Click with
 * the link as sender, so handlers distinguish them by Tag: "Regist" or "Message".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 主窗口左下角的提示气泡：系统信息 SysInfo（授权问题，带“注册”链接，Tag 为 "Regist"）与未读消息数 MsgCount
    /// （带“查看”链接，Tag 为 "Message"）。单击链接发出 Click，sender 为该链接；× 关闭气泡
    /// </summary>
    public class CIRMessagePopup : Border
    {
        private readonly TextBlock mSysInfo = new TextBlock() { Foreground = Brushes.Red, VerticalAlignment = VerticalAlignment.Center };
        private readonly TextBlock mMsgInfo = new TextBlock() { VerticalAlignment = VerticalAlignment.Center };
        private readonly StackPanel mSysRow = new StackPanel() { Orientation = Orientation.Horizontal };
        private readonly StackPanel mMsgRow = new StackPanel() { Orientation = Orientation.Horizontal };

        public event EventHandler Click;

        public CIRMessagePopup()
        {
            Background = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xE1));
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);
            CornerRadius = new CornerRadius(3);
            Padding = new Thickness(8, 4, 4, 6);
            Margin = new Thickness(4);
            CIRHeaderedFormCloseButton close = new CIRHeaderedFormCloseButton() { HorizontalAlignment = HorizontalAlignment.Right };
            // Closing only collapses the box; its text and count stay as they were.
            close.Click += (s, e) => IsShow = false;
            mSysRow.Children.Add(mSysInfo);
            mSysRow.Children.Add(Link("注册", "Regist"));
            mMsgRow.Children.Add(mMsgInfo);
            mMsgRow.Children.Add(Link("查看", "Message"));
            StackPanel panel = new StackPanel();
            panel.Children.Add(close);
            panel.Children.Add(mSysRow);
            panel.Children.Add(mMsgRow);
            Child = panel;
            // These are set in the constructor so both rows start collapsed.
            SysInfo = string.Empty;
            MsgCount = 0;
            IsShow = false;
        }

        private UserControlLinkButton Link(string text, string tag)
        {
            UserControlLinkButton link = new UserControlLinkButton() { Text = text, Tag = tag, Margin = new Thickness(8, 0, 0, 0) };
            // The sender and args are the link's own, not this box.
            link.Click += (s, e) => { if (Click != null) Click(s, e); };
            return link;
        }

        public bool IsShow
        {
            // Write-only. Setting SysInfo or MsgCount does not make the box visible again; only
            // setting this does.
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public string SysInfo
        {
            set
            {
                mSysInfo.Text = value;
                // A null or empty value hides the row.
                mSysRow.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public int MsgCount
        {
            set
            {
                mMsgInfo.Text = string.Format("您有{0}条未读消息", value);
                // The text is always written, but a count of 0 or below hides the row; a count of
                // 3 shows 您有3条未读消息.
                mMsgRow.Visibility = value > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
