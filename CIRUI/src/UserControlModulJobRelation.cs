/*
 * Shows one module's job flow chart on a scrollable designer canvas, with a thumbnail zoom box and
 * its switch button layered in the same grid cell. The scroll viewer is built around the canvas,
 * the zoom box around the scroll viewer and the button around the zoom box. Setting MModul
 * disposes the previous CDrawFlow and draws a new one onto the same canvas with the job menu.
 * Dispose releases the flow and all three controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Thumbnail;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 模块的作业关系图：可滚动的画布上画出模块的作业（CDrawFlow），右下角为缩略图与其开关。
    /// 作业的右键菜单为 jobMenu，画布空白处的右键菜单为 graphMenu；授权过期时画布带“已超授权许可”水印
    /// </summary>
    public class UserControlModulJobRelation : UserControl, IDisposable
    {
        private readonly DesignerCanvas mCanvas = new DesignerCanvas();
        private readonly MyScrollViewer mScrollViewer;
        private readonly MyZoomBox mZoomBox;
        private readonly ZoomButton mZoomButton;
        private readonly ContextMenu mJobMenu;

        public UserControlModulJobRelation(ContextMenu jobMenu, ContextMenu graphMenu, bool isExpired)
        {
            mJobMenu = jobMenu;
            mCanvas.ContextMenu = graphMenu;
            // An expired licence tiles a watermark brush over the canvas instead of plain white.
            mCanvas.Background = isExpired ? ExpiredBrush() : Brushes.White;
            mScrollViewer = new MyScrollViewer(mCanvas);
            mZoomBox = new MyZoomBox(mScrollViewer);
            mZoomButton = new ZoomButton(mZoomBox);
            Grid grid = new Grid();
            grid.Children.Add(mScrollViewer);
            grid.Children.Add(mZoomBox);
            grid.Children.Add(mZoomButton);
            Content = grid;
        }

        public UserControlModulJobRelation(CData_Modul modul, ContextMenu jobMenu, ContextMenu graphMenu, bool isExpired)
            : this(jobMenu, graphMenu, isExpired)
        {
            MModul = modul;
        }

        public CDrawFlow MDrawFlow { get; private set; }

        /// <summary>
        /// 换成另一个模块的关系图
        /// </summary>
        public CData_Modul MModul
        {
            set
            {
                // The old flow is disposed first, because the new one is drawn onto the same
                // canvas.
                if (MDrawFlow != null)
                    MDrawFlow.Dispose();
                MDrawFlow = new CDrawFlow(value, mCanvas, new CIRDrawFlowStyle(), mJobMenu);
            }
        }

        /// <summary>
        /// 把选中的作业滚动到可见区中央
        /// </summary>
        public void ScrollToSelected()
        {
            // Nothing happens when there is no flow or no selected job.
            IDrawNodeBase job = MDrawFlow == null ? null : MDrawFlow.MCurrSelectedDrawJob;
            if (job == null)
                return;
            // Puts the job's position at the centre of the viewport, clamped at 0. For example, a
            // job at (300, 100) in a 400 by 300 viewport scrolls to (100, 0).
            mScrollViewer.ScrollToPosition(Math.Max(0, job.JobPos.X - mScrollViewer.ViewportWidth / 2), Math.Max(0, job.JobPos.Y - mScrollViewer.ViewportHeight / 2));
        }

        private static Brush ExpiredBrush()
        {
            TextBlock mark = new TextBlock() { Text = "已超授权许可", FontSize = 20, Foreground = Brushes.LightGray };
            // Tiled in absolute 200 by 120 cells without stretching, so the text repeats at its
            // natural size.
            return new VisualBrush(mark)
            {
                TileMode = TileMode.Tile,
                Stretch = Stretch.None,
                Viewport = new Rect(0, 0, 200, 120),
                ViewportUnits = BrushMappingMode.Absolute
            };
        }

        public void Dispose()
        {
            if (MDrawFlow != null)
                MDrawFlow.Dispose();
            // Set to null so a later Dispose or MModul set does not dispose the same flow again.
            MDrawFlow = null;
            mScrollViewer.Dispose();
            mZoomBox.Dispose();
            mZoomButton.Dispose();
        }
    }
}
