/*
 * An overlay of three equal-width drop zones (before, as child, after) shown over a job tree node
 * during a drag. Each zone lights up while a drag is over it. A drop hides the panel, records the
 * dragged object and the zone's insert way, and raises NodePlateDragEnd, whose handler can read
 * SourceObject, DragWay and TargetObject. The panel starts collapsed, so the caller must make it
 * visible and set TargetObject.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 拖拽到作业树节点上时浮在该节点上的放置条：之前 / 子节点 / 之后三个区域，放下后记下拖拽源与插入方式并发出 NodePlateDragEnd
    /// </summary>
    public class TreeDragPanel : UserControl
    {
        /// <summary>
        /// Shared by all instances.
        /// </summary>
        private static readonly Brush NormalBrush = Brushes.LightCyan, HotBrush = Brushes.BlueViolet;

        /// <summary>
        /// 拖拽源：UserContrlNodeButton、CIRTreeViewItem 或 CIRDrawJobNew
        /// </summary>
        public object SourceObject { get; private set; }

        /// <summary>
        /// 目标节点
        /// </summary>
        public object TargetObject { get; set; }

        /// <summary>
        /// 插入方式：Top 之前，Center 作为子节点，Bottom 之后
        /// </summary>
        public EJobInsertWay DragWay { get; private set; }

        public event EventHandler NodePlateDragEnd;

        public TreeDragPanel()
        {
            Grid grid = new Grid();
            AddZone(grid, "之前", EJobInsertWay.Top);
            AddZone(grid, "子节点", EJobInsertWay.Center);
            AddZone(grid, "之后", EJobInsertWay.Bottom);
            Content = grid;
            Opacity = 0.85;
            Visibility = Visibility.Collapsed;
        }

        private void AddZone(Grid grid, string text, EJobInsertWay way)
        {
            // Adds one star-sized column per zone, so the zones split the width equally and appear
            // in the order AddZone is called.
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            Border zone = new Border()
            {
                Background = NormalBrush,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                AllowDrop = true,
                Child = new TextBlock() { Text = text, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }
            };
            Grid.SetColumn(zone, grid.ColumnDefinitions.Count - 1);
            // AllowDrop on each zone lets these drag events fire on it.
            zone.DragEnter += (s, e) => zone.Background = HotBrush;
            zone.DragLeave += (s, e) => zone.Background = NormalBrush;
            zone.Drop += (s, e) =>
            {
                zone.Background = NormalBrush;
                // Handled stops the drop from reaching handlers on the elements under the panel.
                e.Handled = true;
                Visibility = Visibility.Collapsed;
                // Tries the three source types in order; if the data holds none of them,
                // SourceObject becomes null while DragWay is still set and the event is still
                // raised.
                SourceObject = e.Data.GetData(typeof(UserContrlNodeButton)) ?? e.Data.GetData(typeof(CIRTreeViewItem)) ?? e.Data.GetData(typeof(CIRDrawJobNew));
                DragWay = way;
                if (NodePlateDragEnd != null)
                    NodePlateDragEnd(this, EventArgs.Empty);
            };
            grid.Children.Add(zone);
        }
    }
}
