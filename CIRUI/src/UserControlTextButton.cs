/*
 * Text button built on UserControlButtonBase whose child is a zero-padding Label centred in both
 * directions; Source writes the label text and font, and Enable mirrors its flag into IsEnabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 字符左对齐按钮
    /// </summary>
    public class UserControlTextButton : UserControlButtonBase
    {
        public UserControlTextButton() : base()
        {
            Init();
        }

        public UserControlTextButton(string source)
            : base()
        {
            Init();
            SetTextString(source);
        }

        private void SetTextString(string source)
        {
            mSource = source;
            // The font is set on every text change, not once in Init.
            text.FontFamily = new FontFamily("微软雅黑");
            text.Content = source;
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void Init()
        {
            // Field initializers run before the constructor body, so the label already exists when
            // it is made the child.
            base.Child = text;
            text.HorizontalAlignment = HorizontalAlignment.Center;
            text.VerticalAlignment = VerticalAlignment.Center;
            base.CornerRadius = new CornerRadius(0);
            base.BorderWidth = 1;
        }

        public string Source
        {
            get
            {
                // Returns the label's current Content as text, which is what the setter last
                // placed there.
                return text.Content.ToString();
            }
            set
            {
                SetTextString(value);
            }
        }

        private bool mEnable = true;
        public bool Enable
        {
            get
            {
                return mEnable;
            }
            set
            {
                mEnable = value;
                // Restores the label to the last Source text, replacing any Content put on the
                // label by other means.
                text.Content = mSource;
                if (mEnable)
                {
                    IsEnabled = true;
                }
                else
                {
                    IsEnabled = false;
                }
            }
        }

        Label text = new Label()
        {
            Padding = new Thickness(0, 0, 0, 0)
        };

        /// <summary>
        /// Last text given to Source, kept for Enable to restore.
        /// </summary>
        private string mSource = string.Empty;
    }
}
