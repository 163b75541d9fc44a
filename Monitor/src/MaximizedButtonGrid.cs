/*
 * Shows, at the right of the menu bar while an MDI child is maximized, a title text and minimize,
 * restore and close buttons. All three buttons raise the single Click event, whose
 * EventMaximizedButtonArgs carries which button was pressed, so one handler decides the action.
 * The strip starts collapsed and is shown through IsShow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CIRResources;
using CIRResources.SImageManager;

namespace Monitor
{
    /// <summary>
    /// 最大化按钮组的按钮
    /// </summary>
    public enum ButonStyles
    {
        /// <summary>
        /// Each value names which of the three strip buttons raised Click.
        /// </summary>
        MINIMIZE_BUTON,
        INITIALIZE_BUTON,
        CLOSE_BUTON
    }

    public class EventMaximizedButtonArgs : EventArgs
    {
        public ButonStyles MButonStyle { get; private set; }

        public EventMaximizedButtonArgs(ButonStyles style)
        {
            MButonStyle = style;
        }
    }

    /// <summary>
    /// MDI子窗口最大化时在菜单栏右侧显示的标题与 最小化/还原/关闭 按钮
    /// </summary>
    public class MaximizedButtonGrid : StackPanel
    {
        private readonly TextBlock mTitle = new TextBlock() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 8, 0) };

        public event EventHandler Click;

        public MaximizedButtonGrid()
        {
            Orientation = Orientation.Horizontal;
            HorizontalAlignment = HorizontalAlignment.Right;
            Children.Add(mTitle);
            AddButton(ButonStyles.MINIMIZE_BUTON, ECommonICON.MaximizedMinimize);
            AddButton(ButonStyles.INITIALIZE_BUTON, ECommonICON.MaximizedRestore);
            AddButton(ButonStyles.CLOSE_BUTON, ECommonICON.MaximizedClose);
            // Collapsed at construction, so the strip takes no space until it is shown.
            IsShow = false;
        }

        private void AddButton(ButonStyles style, ECommonICON icon)
        {
            Button btn = new Button() { Content = ImageManager.CommonICON(icon), Width = 20, Height = 18, Margin = new Thickness(1) };
            // Each lambda captures its own style value, so the argument names the pressed button.
            // Nothing is raised when no handler is attached.
            btn.Click += (s, e) =>
            {
                if (Click != null)
                    Click(this, new EventMaximizedButtonArgs(style));
            };
            Children.Add(btn);
        }

        public bool IsShow
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public void SetTitle(string title)
        {
            mTitle.Text = title;
        }
    }
}
