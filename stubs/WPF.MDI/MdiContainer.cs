// Stand-in for WPF.MDI, written for this project: the container that holds the MDI child windows on
// a canvas, keeps their z-order and arranges them (cascade, tiled in rows or in columns).
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace WPF.MDI
{
    public enum ThemeType
    {
        Generic,
        ExpressionDark
    }

    public enum MdiLayout
    {
        /// <summary>Windows stacked top to bottom, each as wide as the container.</summary>
        HorizCascade,
        /// <summary>Windows side by side, each as high as the container.</summary>
        VertCascade,
        Cascade
    }

    public class MdiContainer : Border
    {
        internal const double Step = 26;
        private readonly Canvas mCanvas = new Canvas { ClipToBounds = true };
        private ThemeType mTheme;
        private MdiLayout mLayout;
        private int mTopZ;

        public MdiContainer()
        {
            Child = mCanvas;
            Children = new ObservableCollection<MdiChild>();
            Children.CollectionChanged += (s, e) => Sync();
            Theme = ThemeType.Generic;
            mCanvas.SizeChanged += (s, e) =>
            {
                foreach (var c in Children.Where(c => c.WindowState == WindowState.Maximized)) c.FillContainer();
                PlaceIcons();
            };
        }

        public ObservableCollection<MdiChild> Children { get; private set; }

        internal Size ClientSize
        {
            get { return new Size(mCanvas.ActualWidth, mCanvas.ActualHeight); }
        }

        public ThemeType Theme
        {
            get { return mTheme; }
            set
            {
                mTheme = value;
                mCanvas.Background = value == ThemeType.ExpressionDark
                    ? new SolidColorBrush(Color.FromRgb(0x3F, 0x3F, 0x46)) : SystemColors.AppWorkspaceBrush;
                foreach (var c in Children) ApplyTheme(c);
            }
        }

        /// <summary>Setting it arranges the open windows that way (again each time it is set).</summary>
        public MdiLayout MdiLayout
        {
            get { return mLayout; }
            set
            {
                mLayout = value;
                var windows = Children.Where(c => c.WindowState != WindowState.Minimized).OrderBy(Panel.GetZIndex).ToList();
                double w = mCanvas.ActualWidth, h = mCanvas.ActualHeight - (windows.Count < Children.Count ? Step : 0);
                int n = windows.Count;
                if (w <= 0 || h <= 0) return;
                for (int i = 0; i < n; i++)
                {
                    var c = windows[i];
                    c.WindowState = WindowState.Normal;
                    if (value == MdiLayout.HorizCascade) c.SetBounds(new Rect(0, i * h / n, w, h / n));
                    else if (value == MdiLayout.VertCascade) c.SetBounds(new Rect(i * w / n, 0, w / n, h));
                    else c.SetBounds(new Rect(i * Step, i * Step, Math.Max(w / 2, w - (n - 1) * Step), Math.Max(h / 2, h - (n - 1) * Step)));
                }
            }
        }

        public MdiChild GetTopChild()
        {
            return Children.OrderByDescending(Panel.GetZIndex).FirstOrDefault();
        }

        internal void BringToFront(MdiChild child)
        {
            if (Panel.GetZIndex(child) != mTopZ || GetTopChild() != child) Panel.SetZIndex(child, ++mTopZ);
        }

        private void ApplyTheme(MdiChild child)
        {
            child.BorderBrush = mTheme == ThemeType.ExpressionDark
                ? new SolidColorBrush(Color.FromRgb(0x2D, 0x2D, 0x30)) : Brushes.SteelBlue;
        }

        /// <summary>Keeps the canvas in step with Children: removed windows leave it, added ones join it.</summary>
        private void Sync()
        {
            foreach (var gone in mCanvas.Children.OfType<MdiChild>().Except(Children).ToList())
            {
                mCanvas.Children.Remove(gone);
                gone.Container = null;
            }
            foreach (var child in Children.Where(c => c.Container != this).ToList())
            {
                child.Container = this;
                ApplyTheme(child);
                if (double.IsNaN(Canvas.GetLeft(child)))
                {
                    double offset = (Children.Count - 1) % 10 * Step;
                    Canvas.SetLeft(child, offset);
                    Canvas.SetTop(child, offset);
                }
                mCanvas.Children.Add(child);
                child.Attached();
                BringToFront(child);
            }
            PlaceIcons();
            var top = GetTopChild();
            if (top != null && !top.IsKeyboardFocusWithin) top.Focus();
        }

        /// <summary>Lines the minimized windows up along the bottom edge.</summary>
        internal void PlaceIcons()
        {
            int i = 0;
            foreach (var c in Children.Where(c => c.WindowState == WindowState.Minimized))
            {
                Canvas.SetLeft(c, i++ * (MdiChild.IconWidth + 2));
                Canvas.SetTop(c, Math.Max(0, mCanvas.ActualHeight - Step));
            }
        }
    }
}
