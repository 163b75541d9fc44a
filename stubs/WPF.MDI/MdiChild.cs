// Stand-in for WPF.MDI, written for this project: a child window of an MdiContainer with a title
// bar (drag to move, double-click to maximize), minimize/maximize/close buttons and a resize grip.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace WPF.MDI
{
    public class MdiChild : ContentControl
    {
        internal const double IconWidth = 160;

        public static readonly RoutedEvent ClosedEvent =
            EventManager.RegisterRoutedEvent("Closed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MdiChild));
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MdiChild), new PropertyMetadata(null,
                (d, e) => { var c = (MdiChild)d; if (c.TitleChanged != null) c.TitleChanged(c, new RoutedEventArgs()); }));
        public static readonly DependencyProperty WindowStateProperty =
            DependencyProperty.Register("WindowState", typeof(WindowState), typeof(MdiChild), new PropertyMetadata(WindowState.Normal,
                (d, e) => ((MdiChild)d).OnWindowStateChanged((WindowState)e.OldValue)));

        private Rect mNormalBounds = Rect.Empty;

        static MdiChild()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MdiChild), new FrameworkPropertyMetadata(typeof(MdiChild)));
        }

        public event EventHandler WindowStateChange;
        public event RoutedEventHandler TitleChanged;

        /// <summary>Raised by the close button; code that calls Close raises ClosedEvent itself.</summary>
        public event RoutedEventHandler Closed
        {
            add { AddHandler(ClosedEvent, value); }
            remove { RemoveHandler(ClosedEvent, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public WindowState WindowState
        {
            get { return (WindowState)GetValue(WindowStateProperty); }
            set { SetValue(WindowStateProperty, value); }
        }

        public MdiContainer Container { get; internal set; }

        /// <summary>True for the window on top; setting it brings the window to the top and focuses it.</summary>
        public bool Focused
        {
            get { return Container != null && Container.GetTopChild() == this; }
            set { if (value) { if (Container != null) Container.BringToFront(this); Focus(); } }
        }

        /// <summary>Takes the window out of its container.</summary>
        public void Close()
        {
            if (Container != null) Container.Children.Remove(this);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Part<Button>("PART_Min").Click += (s, e) =>
                WindowState = WindowState == WindowState.Minimized ? WindowState.Normal : WindowState.Minimized;
            Part<Button>("PART_Max").Click += (s, e) =>
                WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            Part<Button>("PART_Close").Click += (s, e) =>
            {
                Close();
                RaiseEvent(new RoutedEventArgs(ClosedEvent));
            };
            var move = Part<Thumb>("PART_Move");
            move.DragDelta += (s, e) =>
            {
                Canvas.SetLeft(this, Canvas.GetLeft(this) + e.HorizontalChange);
                Canvas.SetTop(this, Math.Max(0, Canvas.GetTop(this) + e.VerticalChange));
            };
            move.MouseDoubleClick += (s, e) =>
                WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
            Part<Thumb>("PART_Resize").DragDelta += (s, e) =>
            {
                Width = Math.Max(120, ActualWidth + e.HorizontalChange);
                Height = Math.Max(MdiContainer.Step * 2, ActualHeight + e.VerticalChange);
            };
        }

        private T Part<T>(string name) where T : FrameworkElement
        {
            return (T)GetTemplateChild(name);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (Container != null) Container.BringToFront(this);
            if (!IsKeyboardFocusWithin) Focus();
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if ((bool)e.NewValue && Container != null) Container.BringToFront(this);
        }

        internal void SetBounds(Rect r)
        {
            Canvas.SetLeft(this, r.X);
            Canvas.SetTop(this, r.Y);
            Width = r.Width;
            Height = r.Height;
        }

        internal void FillContainer()
        {
            SetBounds(new Rect(new Point(), Container.ClientSize));
        }

        /// <summary>Called once the container has taken the window in: applies a state set beforehand.</summary>
        internal void Attached()
        {
            mNormalBounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);
            if (WindowState != WindowState.Normal) OnWindowStateChanged(WindowState.Normal);
        }

        private void OnWindowStateChanged(WindowState old)
        {
            if (Container != null)
            {
                if (old == WindowState.Normal) mNormalBounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);
                if (WindowState == WindowState.Maximized)
                {
                    FillContainer();
                    Container.BringToFront(this);
                }
                else if (WindowState == WindowState.Minimized)
                {
                    Width = IconWidth;
                    Height = MdiContainer.Step;
                }
                else if (!mNormalBounds.IsEmpty)
                {
                    SetBounds(mNormalBounds);
                }
                Container.PlaceIcons();
            }
            if (WindowStateChange != null) WindowStateChange(this, EventArgs.Empty);
        }
    }
}
