/*
 * Toggles a zoom box's visibility from a small image button placed at the same bottom-right
 * corner. While the box is shown, the button is 11 units square with the shrink icon; while the
 * box is hidden, the button is 17 units square with the enlarge icon. The button starts in the
 * shown state, so a click on a displayed box hides it and enlarges the button's icon. Both icons
 * come from the shared image manager when the button is built.
 */
using System;
using System.Windows.Media;
using System.Windows.Input;
using CIRResources.SImageManager;
using System.Windows.Controls;
using CIRResources;

namespace CIRUI
{
    public class ZoomButton : Border, IDisposable
    {
        MyZoomBox zoombox;
        Image butimage = new Image();
        ImageSource ToBig;
        ImageSource ToSamll;
        int ToBigSize = 17;
        int ToSamllSize = 11;

        void butimage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // IsVisible is also false when an ancestor is hidden or the box is not in the visual
            // tree, so a click in that state sets the box to Visible and shows the shrink icon.
            if (zoombox.IsVisible)
            {
                zoombox.Visibility = System.Windows.Visibility.Collapsed;
                butimage.Width = ToBigSize;
                butimage.Height = ToBigSize;
                butimage.Source = ToBig;
            }
            else
            {
                zoombox.Visibility = System.Windows.Visibility.Visible;
                butimage.Width = ToSamllSize;
                butimage.Height = ToSamllSize;
                butimage.Source = ToSamll;
            }
        }
        public ZoomButton(MyZoomBox box)
        {
            zoombox = box;
            ToBig = ImageManager.CommonICON(ECommonICON.ToBig).Source;
            ToSamll = ImageManager.CommonICON(ECommonICON.ToSmall).Source;
            butimage.Width = ToSamllSize;
            butimage.Height = ToSamllSize;
            butimage.Source = ToSamll;
            this.Child = butimage;
            this.Background = Brushes.White;
            this.Margin = new System.Windows.Thickness(0, 0, 17, 17);
            this.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            butimage.MouseLeftButtonDown += new MouseButtonEventHandler(butimage_MouseLeftButtonDown);
        }

        /// <summary>
        /// Detaches the click handler before dropping the image reference.
        /// </summary>
        public void Dispose()
        {
            zoombox = null;
            ToBig = null;
            ToSamll = null;
            butimage.MouseLeftButtonDown -= butimage_MouseLeftButtonDown;
            butimage = null;
        }
    }
}
