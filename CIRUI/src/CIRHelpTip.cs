/*
 * A pale yellow bordered tip showing a bold header with a close button, a help title wrapped
 * within 360 units, and a gray help-number line. Header, HelpTitle and HelpCode are string
 * dependency properties that share one change callback, so setting any of them redraws all three
 * texts through Show. The close button hides nothing itself; it raises Closing for the host to act
 * on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 帮助提示框：标题 Header（IsShowHeader 控制显示）与关闭按钮、帮助标题 HelpTitle 与帮助编号 HelpCode。
    /// 关闭按钮只发出 Closing，由宿主（如 Popup）关闭
    /// </summary>
    public class CIRHelpTip : Border
    {
        /// <summary>
        /// All three properties register through the same helper, with a null default.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = Register("Header");
        public static readonly DependencyProperty HelpTitleProperty = Register("HelpTitle");
        public static readonly DependencyProperty HelpCodeProperty = Register("HelpCode");

        private readonly DockPanel mHeaderPanel = new DockPanel() { Margin = new Thickness(0, 0, 0, 6) };
        private readonly TextBlock mHeader = new TextBlock() { FontWeight = FontWeights.Bold, VerticalAlignment = VerticalAlignment.Center };
        private readonly TextBlock mTitle = new TextBlock() { TextWrapping = TextWrapping.Wrap, MaxWidth = 360 };
        private readonly TextBlock mCode = new TextBlock() { Foreground = Brushes.Gray, Margin = new Thickness(0, 6, 0, 0) };

        public event EventHandler Closing;

        public CIRHelpTip()
        {
            Background = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xE1));
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);
            Padding = new Thickness(8);
            CIRHeaderedFormCloseButton close = new CIRHeaderedFormCloseButton();
            // Closing is raised with this tip as the sender.
            close.Click += (s, e) => { if (Closing != null) Closing(this, EventArgs.Empty); };
            DockPanel.SetDock(close, Dock.Right);
            mHeaderPanel.Children.Add(close);
            mHeaderPanel.Children.Add(mHeader);
            StackPanel panel = new StackPanel();
            panel.Children.Add(mHeaderPanel);
            panel.Children.Add(mTitle);
            panel.Children.Add(mCode);
            Child = panel;
            IsShowHeader = false;
        }

        private static DependencyProperty Register(string name)
        {
            // WPF calls the callback only when the value actually changes, so setting the same
            // value again does not redraw.
            return DependencyProperty.Register(name, typeof(string), typeof(CIRHelpTip), new PropertyMetadata(null, (d, e) => ((CIRHelpTip)d).Show()));
        }

        public bool IsShowHeader
        {
            // Write-only and not a dependency property. It hides only the header text; the close
            // button in the same row stays visible.
            set { mHeader.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public string HelpTitle
        {
            get { return (string)GetValue(HelpTitleProperty); }
            set { SetValue(HelpTitleProperty, value); }
        }

        public string HelpCode
        {
            get { return (string)GetValue(HelpCodeProperty); }
            set { SetValue(HelpCodeProperty, value); }
        }

        private void Show()
        {
            mHeader.Text = Header;
            mTitle.Text = HelpTitle;
            // A null or empty code leaves the number line blank; a code of "12" shows 帮助编号：12.
            mCode.Text = string.IsNullOrEmpty(HelpCode) ? string.Empty : "帮助编号：" + HelpCode;
        }
    }
}
