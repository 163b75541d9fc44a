// Stand-in for De.TorstenMandelkow.MetroChart, written for this project: the column chart (one
// cluster of columns per label, one column per series) and the doughnut chart (one arc per item).
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace De.TorstenMandelkow.MetroChart
{
    public class ClusteredColumnChart : ChartBase
    {
        public ClusteredColumnChart() : base(Dock.Bottom)
        {
        }

        protected override void Draw(double width, double height)
        {
            var series = Series.ToList();
            var data = series.Select(s => s.Points()).ToList();
            var labels = data.SelectMany(points => points.Select(p => p.Label)).Distinct().ToList();
            const double labelHeight = 20, valueHeight = 16;
            double plotHeight = height - labelHeight - valueHeight;
            if (labels.Count == 0 || plotHeight <= 0) return;
            double max = Math.Max(1, data.SelectMany(points => points).Max(p => p.Value));
            double slot = width / labels.Count, column = slot * 0.7 / series.Count, baseline = valueHeight + plotHeight;
            Plot.Children.Add(new Line { X1 = 0, X2 = width, Y1 = baseline, Y2 = baseline, Stroke = Brushes.Gray });
            for (int c = 0; c < labels.Count; c++) AddText(labels[c], c * slot, baseline + 2, slot);
            for (int s = 0; s < series.Count; s++)
            {
                if (!string.IsNullOrEmpty(series[s].SeriesTitle)) AddLegend(Palette[s % Palette.Length], series[s].SeriesTitle);
                foreach (var p in data[s])
                {
                    double h = plotHeight * Math.Max(0, p.Value) / max;
                    double left = labels.IndexOf(p.Label) * slot + slot * 0.15 + s * column;
                    var bar = new Rectangle { Width = column, Height = h, Fill = Palette[s % Palette.Length] };
                    Canvas.SetLeft(bar, left);
                    Canvas.SetTop(bar, baseline - h);
                    AddShape(bar, p, p.Label + ": " + p.Value);
                    AddText(p.Value.ToString(), left, baseline - h - valueHeight, column);
                }
            }
        }
    }

    public class DoughnutChart : ChartBase
    {
        public DoughnutChart() : base(Dock.Right)
        {
        }

        protected override void Draw(double width, double height)
        {
            var points = Series.SelectMany(s => s.Points()).ToList();
            double total = points.Sum(p => Math.Max(0, p.Value));
            double radius = Math.Min(width, height) / 2 - 4, inner = radius * 0.55;
            if (radius <= 0) return;
            var center = new Point(width / 2, height / 2);
            if (total <= 0) Plot.Children.Add(new Path { Data = Slice(center, radius, inner, 0, 2 * Math.PI), Fill = Brushes.LightGray });
            double angle = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];
                var brush = Palette[i % Palette.Length];
                AddLegend(brush, p.Label + "  " + p.Value);
                if (p.Value <= 0) continue;
                double sweep = 2 * Math.PI * p.Value / total;
                var arc = new Path { Data = Slice(center, radius, inner, angle, angle + sweep), Fill = brush, Stroke = Brushes.White, StrokeThickness = 1 };
                AddShape(arc, p, string.Format("{0}: {1} ({2:P1})", p.Label, p.Value, p.Value / total));
                angle += sweep;
            }
            AddText(total.ToString(), center.X - inner, center.Y - 10, inner * 2);
        }

        /// <summary>The ring segment between the two radii from angle a0 to a1 (radians, clockwise from the top).</summary>
        private static Geometry Slice(Point c, double r, double ri, double a0, double a1)
        {
            if (a1 - a0 >= 2 * Math.PI - 1e-6)
                return new CombinedGeometry(GeometryCombineMode.Exclude, new EllipseGeometry(c, r, r), new EllipseGeometry(c, ri, ri));
            Func<double, double, Point> at = (rad, a) => new Point(c.X + rad * Math.Sin(a), c.Y - rad * Math.Cos(a));
            bool large = a1 - a0 > Math.PI;
            var figure = new PathFigure { StartPoint = at(r, a0), IsClosed = true };
            figure.Segments.Add(new ArcSegment(at(r, a1), new Size(r, r), 0, large, SweepDirection.Clockwise, true));
            figure.Segments.Add(new LineSegment(at(ri, a1), true));
            figure.Segments.Add(new ArcSegment(at(ri, a0), new Size(ri, ri), 0, large, SweepDirection.Counterclockwise, true));
            return new PathGeometry(new[] { figure });
        }
    }
}
