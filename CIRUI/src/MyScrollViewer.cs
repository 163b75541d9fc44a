/*
 * Wraps either a designer canvas or a stack panel in a scroll viewer with automatic scroll bars,
 * and adds animated scrolling. Two dependency properties mirror the horizontal and vertical
 * offsets. Setting either one, directly or through an animation, runs a change callback that
 * scrolls the viewer to the new value. ScrollToPosition animates both properties over one second,
 * so each animation frame becomes a scroll request. Every resulting scroll change then passes
 * through the ScrollChanged handler, which snaps the horizontal offset to a whole number and the
 * vertical offset to a whole number plus a fixed fraction.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Thumbnail;
namespace CIRUI
{
    public class MyScrollViewer : ScrollViewer, IDisposable
    {
        /// <summary>
        /// Held only so Dispose can release it; set by the canvas constructor and left null when
        /// the viewer is built around a stack panel.
        /// </summary>
        DesignerCanvas mDesignerCanvas;

        /// <summary>
        /// Animatable mirror of the vertical offset: the ScrollViewer's own VerticalOffset is
        /// read-only, so animations target this property and its callback forwards each new value
        /// to ScrollToVerticalOffset.
        /// </summary>
        public static DependencyProperty CurrentVerticalOffsetProperty =
                    DependencyProperty.Register("CurrentVerticalOffset", typeof(double), typeof(MyScrollViewer),
                    new PropertyMetadata(new PropertyChangedCallback(MyScrollViewer.OnVerticalChanged)));
        /// <summary>
        /// Horizontal counterpart of the vertical property; its changes reach
        /// ScrollToHorizontalOffset through OnHorizontalChanged.
        /// </summary>
        public static DependencyProperty CurrentHorizontalOffsetProperty =
                   DependencyProperty.Register("CurrentHorizontalOffsetOffset", typeof(double), typeof(MyScrollViewer),
                   new PropertyMetadata(new PropertyChangedCallback(MyScrollViewer.OnHorizontalChanged)));



        /// <summary>
        /// Runs on every change of the property, including each animation frame; setting the same
        /// value again raises no change and so no scroll.
        /// </summary>
        private static void OnVerticalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MyScrollViewer).ScrollToVerticalOffset((double)e.NewValue);
        }

        private static void OnHorizontalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MyScrollViewer).ScrollToHorizontalOffset((double)e.NewValue);
        }


        public double CurrentHorizontalOffset
        {
            get { return (double)GetValue(CurrentHorizontalOffsetProperty); }
            set { SetValue(CurrentHorizontalOffsetProperty, value); }
        }
        public double CurrentVerticalOffset
        {
            get { return (double)GetValue(CurrentVerticalOffsetProperty); }
            set { SetValue(CurrentVerticalOffsetProperty, value); }
        }

        /// <summary>
        /// The canvas variant keeps a transparent background and keeps the canvas for Dispose.
        /// </summary>
        public MyScrollViewer(DesignerCanvas canvas)
        {
            this.Focusable = false;
            mDesignerCanvas = canvas;
            this.Background = Brushes.Transparent;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            // Every scroll, whether from the user, the scroll bars or the animation, passes
            // through the snapping handler.
            ScrollChanged +=new ScrollChangedEventHandler(MyScrollViewer_ScrollChanged);
            this.Content = canvas;
        }

        public MyScrollViewer(StackPanel panel)
        {
            this.Focusable = false;
            // The stack panel variant uses a fixed light colour parsed from a hex string instead
            // of a transparent background.
            this.Background = new BrushConverter().ConvertFromString("#FEFEF6") as SolidColorBrush;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            ScrollChanged += new ScrollChangedEventHandler(MyScrollViewer_ScrollChanged);
            this.Content = panel;
        }

        void MyScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            //保证偏移量为整，防止出现画布网格错位
            int v = (int)VerticalOffset;
            int Hor = (int)HorizontalOffset;
            ScrollToHorizontalOffset(Hor);
            // The vertical value is truncated and then a fixed fraction is added, so it is not
            // exactly whole. For example, offsets of 45.9 horizontally and 120.7 vertically become
            // requests for 45 and for 120 plus that fraction.
            ScrollToVerticalOffset(v + 0.39921722113507);
        }

        /// <summary>
        /// Animates from the current offsets to (x, y) over one second, accelerating during the
        /// first 10% of the time and decelerating during the last 50%.
        /// </summary>
        public void ScrollToPosition(double x, double y)
        {
            DoubleAnimation verticalAni = new DoubleAnimation();
            verticalAni.From = VerticalOffset;
            verticalAni.To = y;
            verticalAni.Duration = new Duration(TimeSpan.FromMilliseconds(1000));
            verticalAni.AccelerationRatio = 0.1;
            verticalAni.DecelerationRatio = 0.5;

            DoubleAnimation HorizontalAni = new DoubleAnimation();
            HorizontalAni.From = HorizontalOffset;
            HorizontalAni.To = x;
            HorizontalAni.AccelerationRatio = 0.1;
            HorizontalAni.DecelerationRatio = 0.5;
            HorizontalAni.Duration = new Duration(TimeSpan.FromMilliseconds(1000));

            // Both animations share one storyboard so they start together; they target the mirror
            // properties because the real offsets cannot be animated.
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(verticalAni);
            storyboard.Children.Add(HorizontalAni);

            Storyboard.SetTarget(verticalAni, this);
            Storyboard.SetTargetProperty(verticalAni, new PropertyPath(MyScrollViewer.CurrentVerticalOffsetProperty));

            Storyboard.SetTarget(HorizontalAni, this);
            Storyboard.SetTargetProperty(HorizontalAni, new PropertyPath(MyScrollViewer.CurrentHorizontalOffsetProperty));
            // Begin returns at once, and the scrolling happens frame by frame through the property
            // callbacks.
            storyboard.Begin();
        }

        /// <summary>
        /// Only drops the canvas reference; the scroll handler and the content stay attached.
        /// </summary>
        public void Dispose()
        {
            mDesignerCanvas = null;
        }
    }
}
