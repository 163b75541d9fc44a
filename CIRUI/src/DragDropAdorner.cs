/*
 * Adorner that draws a semi-transparent copy of the adorned element, with its top-left corner at
 * the mouse cursor, as drag feedback.
 */
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;

namespace CIRUI
{
    public class DragDropAdorner : Adorner
    {
        FrameworkElement mDraggedElement = null;

        public DragDropAdorner(UIElement parent)
            : base(parent)
        {
            // With hit testing off, the element under the cursor receives the mouse and drag
            // events instead of the adorner.
            this.IsHitTestVisible = false;
            mDraggedElement = parent as FrameworkElement;
        }
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (mDraggedElement != null)
            {
                Win32.POINT mouseXY = new Win32.POINT();
                if (Win32.GetCursorPos(ref mouseXY))
                {
                    //窗口和桌面的坐标是不同的，必须把 windows 的坐标转换为 wpf 的坐标
                    Point p = this.PointFromScreen(new Point(mouseXY.X, mouseXY.Y));
                    // The copy keeps the element's actual size, and it moves only when the adorner
                    // is rendered again.
                    Rect rect = new Rect(p.X, p.Y, mDraggedElement.ActualWidth, mDraggedElement.ActualHeight);
                    drawingContext.PushOpacity(0.7);
                    // A VisualBrush paints the element's current appearance at 0.7 opacity, and
                    // the transparent zero-width pen draws no outline.
                    drawingContext.DrawRectangle(new VisualBrush(mDraggedElement), new Pen(Brushes.Transparent, 0.0), rect);
                }
            }


        }
    }
}
