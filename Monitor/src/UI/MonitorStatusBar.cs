/*
 * A plain user control whose only job is to paint a fixed solid background color for the monitor's
 * status bar.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Monitor.UI
{
    /// <summary>
    /// 监控端状态栏
    /// </summary>
    public class MonitorStatusBar : UserControl
    {
        public MonitorStatusBar()
            : base()
        {
            // The color starts from black so that its alpha is fully opaque; only the red, green
            // and blue parts are replaced below.
            Color mColor = Colors.Black;
            mColor.R = 41;
            mColor.G = 57;
            mColor.B = 85;
            this.Background = new SolidColorBrush(mColor);
        }
    }
}
