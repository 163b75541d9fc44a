// Stand-in for De.TorstenMandelkow.MetroChart, written for this project: the series (items read
// through DisplayMember and ValueMember) and the chart base that lays out title, legend and plot and
// redraws whenever a series, its items or the size change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace De.TorstenMandelkow.MetroChart
{
    /// <summary>One data point: the item, its label (DisplayMember) and its value (ValueMember).</summary>
    internal class ChartPoint
    {
        public object Item;
        public string Label;
        public double Value;
    }

    /// <summary>A series of a chart. It is the chart's logical child, so it binds to the chart's DataContext.</summary>
    public class ChartSeries : FrameworkElement
    {
        public static readonly DependencyProperty SeriesTitleProperty = Register("SeriesTitle", typeof(string));
        public static readonly DependencyProperty DisplayMemberProperty = Register("DisplayMember", typeof(string));
        public static readonly DependencyProperty ValueMemberProperty = Register("ValueMember", typeof(string));
        public static readonly DependencyProperty ItemsSourceProperty = Register("ItemsSource", typeof(IEnumerable));

        private readonly List<INotifyPropertyChanged> mHooked = new List<INotifyPropertyChanged>();
        internal ChartBase Owner;

        private static DependencyProperty Register(string name, Type type)
        {
            return DependencyProperty.Register(name, type, typeof(ChartSeries), new PropertyMetadata(null, (d, e) =>
            {
                var s = (ChartSeries)d;
                if (e.Property.Name == "ItemsSource")
                {
                    var old = e.OldValue as INotifyCollectionChanged;
                    if (old != null) old.CollectionChanged -= s.Items_CollectionChanged;
                    var now = e.NewValue as INotifyCollectionChanged;
                    if (now != null) now.CollectionChanged += s.Items_CollectionChanged;
                    s.Rehook();
                }
                if (s.Owner != null) s.Owner.Redraw();
            }));
        }

        public string SeriesTitle
        {
            get { return (string)GetValue(SeriesTitleProperty); }
            set { SetValue(SeriesTitleProperty, value); }
        }

        public string DisplayMember
        {
            get { return (string)GetValue(DisplayMemberProperty); }
            set { SetValue(DisplayMemberProperty, value); }
        }

        public string ValueMember
        {
            get { return (string)GetValue(ValueMemberProperty); }
            set { SetValue(ValueMemberProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rehook();
            if (Owner != null) Owner.Redraw();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Owner != null) Owner.Redraw();
        }

        /// <summary>Follows value changes of the items themselves.</summary>
        private void Rehook()
        {
            foreach (var item in mHooked) item.PropertyChanged -= Item_PropertyChanged;
            mHooked.Clear();
            if (ItemsSource == null) return;
            mHooked.AddRange(ItemsSource.OfType<INotifyPropertyChanged>());
            foreach (var item in mHooked) item.PropertyChanged += Item_PropertyChanged;
        }

        internal List<ChartPoint> Points()
        {
            if (ItemsSource == null) return new List<ChartPoint>();
            return ItemsSource.Cast<object>().Select(item => new ChartPoint
            {
                Item = item,
                Label = Convert.ToString(Read(item, DisplayMember), CultureInfo.CurrentCulture),
                Value = ToDouble(Read(item, ValueMember))
            }).ToList();
        }

        private static object Read(object item, string path)
        {
            if (string.IsNullOrEmpty(path)) return item;
            foreach (var name in path.Split('.'))
            {
                var property = item == null ? null : TypeDescriptor.GetProperties(item)[name];
                item = property == null ? null : property.GetValue(item);
            }
            return item;
        }

        private static double ToDouble(object value)
        {
            double d;
            return value is IConvertible && double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture),
                NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }
    }

    [ContentProperty("Series")]
    public abstract class ChartBase : ContentControl
    {
        /// <summary>
        /// This stub shows only a title; the library's charts also offer a ChartSubTitle shown
        /// under it.
        /// </summary>
        public static readonly DependencyProperty ChartTitleProperty = DependencyProperty.Register("ChartTitle", typeof(string),
            typeof(ChartBase), new PropertyMetadata(null, (d, e) => ((ChartBase)d).Redraw()));
        /// <summary>The item of the column or slice last clicked.</summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object),
            typeof(ChartBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The colours are a fixed list in this stub, whereas the library's charts take theirs from
        /// a Palette property that can be set per chart.
        /// </summary>
        protected static readonly Brush[] Palette = new[] { "#FF1BA1E2", "#FFF09609", "#FF8CBF26", "#FFE51400", "#FFA200FF",
            "#FF00ABA9", "#FFFF0097", "#FFA05000", "#FF339933", "#FF6A00FF", "#FF647687", "#FFD80073" }
            .Select(c => (Brush)new BrushConverter().ConvertFromString(c)).ToArray();

        private readonly TextBlock mTitle = new TextBlock { FontSize = 18, Margin = new Thickness(4, 2, 4, 0) };
        protected readonly Canvas Plot = new Canvas { ClipToBounds = true };
        protected readonly WrapPanel Legend = new WrapPanel { Margin = new Thickness(6) };

        protected ChartBase(Dock legendDock)
        {
            Series = new ObservableCollection<ChartSeries>();
            Series.CollectionChanged += Series_CollectionChanged;
            var root = new DockPanel();
            DockPanel.SetDock(mTitle, Dock.Top);
            DockPanel.SetDock(Legend, legendDock);
            Legend.Orientation = legendDock == Dock.Right ? Orientation.Vertical : Orientation.Horizontal;
            Legend.VerticalAlignment = VerticalAlignment.Center;
            root.Children.Add(mTitle);
            root.Children.Add(Legend);
            root.Children.Add(Plot);
            Content = root;
            Plot.SizeChanged += (s, e) => Redraw();
        }

        public ObservableCollection<ChartSeries> Series { get; private set; }

        public string ChartTitle
        {
            get { return (string)GetValue(ChartTitleProperty); }
            set { SetValue(ChartTitleProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new ArrayList();
                var e = base.LogicalChildren;
                while (e != null && e.MoveNext()) children.Add(e.Current);
                children.AddRange(Series);
                return children.GetEnumerator();
            }
        }

        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (ChartSeries s in (IEnumerable)e.OldItems ?? new ChartSeries[0])
            {
                RemoveLogicalChild(s);
                s.Owner = null;
            }
            foreach (ChartSeries s in (IEnumerable)e.NewItems ?? new ChartSeries[0])
            {
                AddLogicalChild(s);
                s.Owner = this;
            }
            Redraw();
        }

        internal void Redraw()
        {
            mTitle.Text = ChartTitle;
            mTitle.Visibility = string.IsNullOrEmpty(ChartTitle) ? Visibility.Collapsed : Visibility.Visible;
            Plot.Children.Clear();
            Legend.Children.Clear();
            if (Plot.ActualWidth > 0 && Plot.ActualHeight > 0) Draw(Plot.ActualWidth, Plot.ActualHeight);
        }

        protected abstract void Draw(double width, double height);

        /// <summary>Adds a shape for an item to the plot; clicking it makes the item the SelectedItem.</summary>
        internal void AddShape(Shape shape, ChartPoint point, string tip)
        {
            shape.ToolTip = tip;
            shape.Cursor = Cursors.Hand;
            shape.MouseLeftButtonDown += (s, e) => SelectedItem = point.Item;
            Plot.Children.Add(shape);
        }

        protected void AddText(string text, double left, double top, double width)
        {
            var t = new TextBlock { Text = text, Width = Math.Max(0, width), TextAlignment = TextAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };
            Canvas.SetLeft(t, left);
            Canvas.SetTop(t, top);
            Plot.Children.Add(t);
        }

        protected void AddLegend(Brush brush, string text)
        {
            var item = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4, 2, 8, 2) };
            item.Children.Add(new Rectangle { Width = 12, Height = 12, Fill = brush, Margin = new Thickness(0, 0, 4, 0) });
            item.Children.Add(new TextBlock { Text = text });
            Legend.Children.Add(item);
        }
    }
}
