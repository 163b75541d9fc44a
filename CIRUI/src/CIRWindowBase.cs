/*
 * A fixed-size dialog base that takes its title in the constructor, applies a fixed background,
 * font, centered startup position and bitmap and text rendering options, and closes itself when
 * Escape is released.
 */
namespace CIRUI
{
    using System.Windows;
    using System.Windows.Input;
using System.Windows.Media;

    public class CIRWindowBase : Window
    {
        private void InitContext()
        {
            this.ResizeMode =  ResizeMode.NoResize;
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F0F0F0"));
            this.FontFamily = new FontFamily("微软雅黑");
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Nearest-neighbor scaling keeps bitmaps unsmoothed; Display formatting with ClearType
            // snaps text to pixels.
            this.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor);
            this.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);
            this.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.ClearType);
            this.KeyUp += new KeyEventHandler(this.DialogWindowBase_KeyUp);
        }

        /// <summary>
        /// KeyUp Event
        /// </summary>
        /// <param name="sender"> Event Sender </param>
        /// <param name="e"> Event Argument </param>
        private void DialogWindowBase_KeyUp(object sender, KeyEventArgs e)
        {
            // Handled on KeyUp, so the window closes when Escape is released, not when pressed.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        public CIRWindowBase(string title)
        {
            this.Title = title;
            InitContext();
        }
    }
}
