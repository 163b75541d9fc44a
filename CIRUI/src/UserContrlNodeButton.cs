/*
 * A toolbox button showing an icon and a job type name. A plain click on the inner button raises
 * Click. Pressing the left button and moving past the system drag distance starts a copy drag
 * whose data carries this button and the type name as text. Drop targets such as TreeDragPanel
 * read the button back by its type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CIRUI
{
    /// <summary>
    /// 节点工具箱中的一个作业类型按钮：单击选中，拖到作业树或流程图上新建该类型的作业
    /// （拖拽数据同时带本按钮与类型名文字）
    /// </summary>
    public class UserContrlNodeButton : UserControl
    {
        private readonly UserControlButtonBase mNodeBoxButton = new UserControlButtonBase();
        private readonly string mText;
        /// <summary>
        /// The press position in this control's coordinates, compared with later mouse positions to
        /// tell a drag from a click.
        /// </summary>
        private Point mDownPoint;

        public event EventHandler Click;

        /// <param name="source">图标</param>
        /// <param name="text">作业类型名</param>
        public UserContrlNodeButton(ImageSource source, string text)
        {
            mText = text;
            Width = CNodeBoxButtonSize.Width;
            Height = CNodeBoxButtonSize.Heigth;
            StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal, Margin = new Thickness(4, 0, 4, 0) };
            panel.Children.Add(new Image() { Source = source, Width = 32, Height = 32, VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(new TextBlock() { Text = text, Margin = new Thickness(4, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis });
            mNodeBoxButton.Child = panel;
            mNodeBoxButton.Click += (s, e) => { if (Click != null) Click(this, EventArgs.Empty); };
            Content = mNodeBoxButton;
        }

        /// <summary>
        /// 作业类型名
        /// </summary>
        public string Text
        {
            get { return mText; }
        }

        public string MToolTip
        {
            set { ToolTip = value; }
        }

        public UserControlButtonBase MNodeBoxButton
        {
            get { return mNodeBoxButton; }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Uses the tunnelling event, so this control sees the press before the inner button
            // does.
            base.OnPreviewMouseLeftButtonDown(e);
            mDownPoint = e.GetPosition(this);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only moves made with the left button held count as a possible drag.
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            Vector v = e.GetPosition(this) - mDownPoint;
            // Both offsets under the system minimums means no drag yet. For example, with minimums
            // of 4, a move of (3, 2) does nothing and a move of (5, 0) starts a drag.
            if (Math.Abs(v.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(v.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            DataObject data = new DataObject(typeof(UserContrlNodeButton), this);
            data.SetData(DataFormats.Text, mText);
            // Offers only the Copy effect; the call returns once the drag is dropped or cancelled.
            DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);
        }
    }
}
