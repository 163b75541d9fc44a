/*
 * Hosts a 180-unit-wide ZoomBox thumbnail in a border pinned to the bottom-right corner, and hands
 * the thumbnail the MyScrollViewer it works with.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Thumbnail;
namespace CIRUI
{
    /// <summary>
    /// 缩略图
    /// </summary>
    public class MyZoomBox : Border, IDisposable
    {
        private MyScrollViewer mScrollViewer;

        public ZoomBox ZoomBox
        {
            get
            {
                return mZoomBox;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private ZoomBox mZoomBox = new Thumbnail.ZoomBox();
        public MyZoomBox(MyScrollViewer sv)
        {
            mScrollViewer = sv;      
            this.HorizontalAlignment = HorizontalAlignment.Right;
            this.VerticalAlignment = VerticalAlignment.Bottom;
            // The 17-unit right and bottom margins match ZoomButton's margins, so both controls
            // sit at the same corner.
            this.Margin = new Thickness(0, 0, 17, 17);
            mZoomBox.ScrollViewer = mScrollViewer;
            mZoomBox.Width = 180;
            this.Child = mZoomBox;
        }

        /// <summary>
        /// Drops both references; the ZoomBox stays the border's child.
        /// </summary>
        public void Dispose()
        {
            mZoomBox = null;
            mScrollViewer = null;
        }
    }
}
