// Stand-in for the Thumbnail library, written for this project: a navigator that shows a scaled
// picture of a ScrollViewer's content with the visible part framed; clicking or dragging in it
// scrolls the viewer. The width is set by the caller, the height follows the content's proportions.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Thumbnail
{
    public class ZoomBox : Border
    {
        private readonly Canvas mCanvas = new Canvas { ClipToBounds = true };
        private readonly Rectangle mView = new Rectangle
        {
            Stroke = Brushes.Red, StrokeThickness = 1.5, Fill = new SolidColorBrush(Color.FromArgb(0x20, 0xFF, 0, 0))
        };
        private ScrollViewer mScrollViewer;
        private double mScale;

        public ZoomBox()
        {
            Background = Brushes.White;
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);
            Child = mCanvas;
            mCanvas.Children.Add(mView);
            SizeChanged += (s, e) => Update();
            MouseLeftButtonDown += (s, e) => { CaptureMouse(); MoveTo(e.GetPosition(mCanvas)); e.Handled = true; };
            MouseMove += (s, e) => { if (IsMouseCaptured) MoveTo(e.GetPosition(mCanvas)); };
            MouseLeftButtonUp += (s, e) => ReleaseMouseCapture();
        }

        public ScrollViewer ScrollViewer
        {
            get { return mScrollViewer; }
            set
            {
                if (mScrollViewer != null) mScrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
                mScrollViewer = value;
                if (mScrollViewer != null) mScrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
                Update();
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            Update();
        }

        private void Update()
        {
            var content = mScrollViewer == null ? null : mScrollViewer.Content as Visual;
            double width = (double.IsNaN(Width) ? ActualWidth : Width) - BorderThickness.Left - BorderThickness.Right;
            if (content == null || mScrollViewer.ExtentWidth <= 0 || mScrollViewer.ExtentHeight <= 0 || width <= 0)
            {
                mView.Visibility = Visibility.Collapsed;
                return;
            }
            mScale = width / mScrollViewer.ExtentWidth;
            Height = mScrollViewer.ExtentHeight * mScale + BorderThickness.Top + BorderThickness.Bottom;
            var brush = mCanvas.Background as VisualBrush;
            if (brush == null || brush.Visual != content)
            {
                brush = new VisualBrush(content) { Stretch = Stretch.Fill, ViewboxUnits = BrushMappingMode.Absolute };
                mCanvas.Background = brush;
            }
            brush.Viewbox = new Rect(0, 0, mScrollViewer.ExtentWidth, mScrollViewer.ExtentHeight);
            mView.Visibility = Visibility.Visible;
            Canvas.SetLeft(mView, mScrollViewer.HorizontalOffset * mScale);
            Canvas.SetTop(mView, mScrollViewer.VerticalOffset * mScale);
            mView.Width = Math.Min(mScrollViewer.ViewportWidth, mScrollViewer.ExtentWidth) * mScale;
            mView.Height = Math.Min(mScrollViewer.ViewportHeight, mScrollViewer.ExtentHeight) * mScale;
        }

        /// <summary>Centres the viewer's visible part on a point of the picture.</summary>
        private void MoveTo(Point p)
        {
            if (mScrollViewer == null || mScale <= 0) return;
            mScrollViewer.ScrollToHorizontalOffset(p.X / mScale - mScrollViewer.ViewportWidth / 2);
            mScrollViewer.ScrollToVerticalOffset(p.Y / mScale - mScrollViewer.ViewportHeight / 2);
        }
    }
}
