/*
 * A bordered base for custom buttons that raises Click. Mouse enter, mouse leave and changes to
 * the colours, border width or IsSelect all call Refresh. Refresh fills with MainColor and
 * outlines with BorderColor while the button is selected or hovered, and leaves it transparent
 * otherwise. A click counts only when the left button goes down and up over the control without
 * leaving it in between; when HasSelect is set, the click first flips IsSelect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 自绘按钮的基类：鼠标移入或选中时以 MainColor 填充、BorderColor 描边；HasSelect 为 true 时单击切换 IsSelect
    /// </summary>
    public class UserControlButtonBase : Border
    {
        private Color mMainColor = Color.FromRgb(0xC5, 0xDD, 0xF5);
        private Color mBorderColor = Color.FromRgb(0x7D, 0xA2, 0xCE);
        private double mBorderWidth = 1;
        private bool mIsSelect;
        private bool mIsPressed;

        /// <summary>
        /// 单击（HasSelect 时 IsSelect 已切换）
        /// </summary>
        public event EventHandler Click;

        public UserControlButtonBase()
        {
            CornerRadius = new CornerRadius(2);
            Background = Brushes.Transparent;
            MouseEnter += (s, e) => Refresh();
            // Leaving clears the pressed flag, so pressing, moving out and releasing does not
            // click.
            MouseLeave += (s, e) => { mIsPressed = false; Refresh(); };
            // A disabled button is drawn at half opacity.
            IsEnabledChanged += (s, e) => Opacity = IsEnabled ? 1 : 0.5;
            Refresh();
        }

        public Color MainColor { get { return mMainColor; } set { mMainColor = value; Refresh(); } }

        public Color BorderColor { get { return mBorderColor; } set { mBorderColor = value; Refresh(); } }

        /// <summary>
        /// 高亮时的边框宽度
        /// </summary>
        public double BorderWidth { get { return mBorderWidth; } set { mBorderWidth = value; Refresh(); } }

        /// <summary>
        /// 单击是否切换选中状态
        /// </summary>
        public bool HasSelect { get; set; }

        public bool IsSelect { get { return mIsSelect; } set { mIsSelect = value; Refresh(); } }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            mIsPressed = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!mIsPressed)
                return;
            mIsPressed = false;
            // The toggle happens before Click, so handlers see the new state.
            if (HasSelect)
                IsSelect = !IsSelect;
            if (Click != null)
                Click(this, EventArgs.Empty);
        }

        private void Refresh()
        {
            bool light = mIsSelect || IsMouseOver;
            Background = light ? new SolidColorBrush(mMainColor) : Brushes.Transparent;
            BorderBrush = light ? new SolidColorBrush(mBorderColor) : Brushes.Transparent;
            // The thickness is set even when the button is not highlighted; the transparent brush
            // hides it, so the size does not change on hover.
            BorderThickness = new Thickness(mBorderWidth);
        }
    }
}
