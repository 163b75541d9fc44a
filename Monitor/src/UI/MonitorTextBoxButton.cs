/*
 * A text box with a "..." button over its right edge, shown only while the text box has focus. The
 * button's own click is not handled. The mouse handlers record whether the pointer is over the
 * button. When the text box loses focus with the pointer there, ButtonClick is raised.
 * OpenNewWindow lets a handler show a modal window owned by this control's window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FensaNia;
using CIRUI;

namespace Monitor.UI
{
    public class MonitorTextBoxButton : UserControl
    {
        /// <summary>
        /// 浏览按钮
        /// </summary>
        private CIRButton mButton;
        /// <summary>
        /// 文本框
        /// </summary>
        private MonitorTextBox mTextBox;
        /// <summary>
        /// 主面板
        /// </summary>
        private Grid mMainGird;

        #region 构造

        private void InitContext()
        {
            mMainGird = new Grid();
            mButton = new CIRButton() { Width = 32, Height = 22 };
            mTextBox = new MonitorTextBox();
            // Both children share one Grid cell; alignment puts the box left and the button right,
            // so the button covers the box's right end when both have the same width.
            mTextBox.HorizontalAlignment = HorizontalAlignment.Left;
            mButton.HorizontalAlignment = HorizontalAlignment.Right;
            mMainGird.Children.Add(mTextBox);
            mMainGird.Children.Add(mButton);
            Content = mMainGird;
            Height = 22;

            mButton.Content = "...";
            //当获得焦点时，按钮显示，否则隐藏，鼠标焦点也会触发浏览窗口的动作
            mButton.Visibility = Visibility.Hidden;

            mButton.MouseEnter += new MouseEventHandler(mButton_MouseEnter);
            mButton.MouseLeave += new MouseEventHandler(mButton_MouseLeave);
            mTextBox.GotFocus += new RoutedEventHandler(mTextBox_GotFocus);
            mTextBox.LostFocus += new RoutedEventHandler(mTextBox_LostFocus);
        }

        /// <summary>
        /// 浏览事件
        /// </summary>
        public event EventHandler ButtonClick;

        private void OnButtonClick(object sender, EventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, e);
            }
        }
        #endregion
        #region 属性

        /// <summary>
        /// True while the pointer is over the button; the lost-focus handler reads it to decide
        /// whether to raise ButtonClick.
        /// </summary>
        private bool flag;

        /// <summary>
        /// 用户控件的宽度
        /// </summary>
        public double BoxWidth
        {
            get { return Width; }
            set
            {
                // Sets the inner box and the control to the same width; until this is set, the
                // getter returns the control's unset Width.
                mTextBox.Width = value;
                Width = value;
            }
        }

        /// <summary>
        /// 设置控件是否只读
        /// </summary>
        public bool IsReadOnly
        {
            // Write-only; the state can be read only from the inner text box.
            set { mTextBox.IsReadOnly = value; }
        }

        /// <summary>
        /// 控件文本
        /// </summary>
        public string Text
        {
            get { return mTextBox.Text; }
            set { mTextBox.Text = value; }
        }

        /// <summary>
        /// 弹出窗口
        /// </summary>
        /// <param name="openWindow">要弹出的窗口</param>
        public bool? OpenNewWindow(Window openWindow)
        {
            // A null window returns false without showing anything.
            if (openWindow == null)
            {
                return false;
            }
            // The owner is the window that contains this control, so the dialog stays over it.
            openWindow.Owner = Window.GetWindow(this);
            return openWindow.ShowDialog();
        }
        #endregion
        #region 事件

        private void mButton_MouseLeave(object sender, MouseEventArgs e)
        {
            flag = false;
        }

        private void mButton_MouseEnter(object sender, MouseEventArgs e)
        {
            flag = true;
        }

        private void mTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Raised only when focus leaves while the pointer is over the button, and before the
            // button is hidden.
            if (flag)
            {
                OnButtonClick(this, EventArgs.Empty);
            }
            mButton.Visibility = Visibility.Hidden;
        }

        private void mTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The button appears only while the text box has focus.
            mButton.Visibility = Visibility.Visible;
        }
        #endregion
        public MonitorTextBoxButton()
        {
            InitContext();
        }
    }
}
