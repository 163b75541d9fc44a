// Stand-in for the Thumbnail library, written for this project: a canvas that asks for the room its
// children take, so a ScrollViewer around it can scroll to every child.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Thumbnail
{
    public class DesignerCanvas : Canvas
    {
        protected override Size MeasureOverride(Size constraint)
        {
            var size = new Size();
            foreach (UIElement child in InternalChildren)
            {
                if (child == null) continue;
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                double left = GetLeft(child), top = GetTop(child);
                size.Width = Math.Max(size.Width, (double.IsNaN(left) ? 0 : left) + child.DesiredSize.Width);
                size.Height = Math.Max(size.Height, (double.IsNaN(top) ? 0 : top) + child.DesiredSize.Height);
            }
            return size;
        }
    }
}
