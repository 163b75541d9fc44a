// Stand-in for LoadingControl.Control.LoadingAnimation of the outside LoadingControl library:
// a spinning ring shown while data loads (only what the Manager uses).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace LoadingControl.Control
{
    public class LoadingAnimation : UserControl
    {
        public LoadingAnimation()
        {
            RotateTransform rotate = new RotateTransform();
            Ellipse ring = new Ellipse()
            {
                Width = 40,
                Height = 40,
                StrokeThickness = 5,
                Stroke = new LinearGradientBrush(Colors.SteelBlue, Colors.Transparent, 90),
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = rotate
            };
            Content = ring;
            DoubleAnimation spin = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1))) { RepeatBehavior = RepeatBehavior.Forever };
            Loaded += (s, e) => rotate.BeginAnimation(RotateTransform.AngleProperty, spin);
            Unloaded += (s, e) => rotate.BeginAnimation(RotateTransform.AngleProperty, null);
        }
    }
}
