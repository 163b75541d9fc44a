/*
 * Main menu bar whose constructor paints a vertical three-stop gradient background derived from
 * one base color.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using FensaNia;

namespace CIRUI
{
    /// <summary>
    /// 主菜单
    /// </summary>  
    public class CIRMenu : Menu
    {
        public CIRMenu()
        {
            // Colors.Black has full alpha, so changing only R, G and B gives the opaque base color
            // (180, 191, 209).
            Color c = Colors.Black;
            c.R = 180;
            c.G = 191;
            c.B = 209;
            LinearGradientBrush linearGradientBrush = SetlBrush(c);
            this.Background = linearGradientBrush;
        }

        private LinearGradientBrush SetlBrush(Color color)
        {
            var gradientStopCollection = new GradientStopCollection();
            GradientStop gradientStop = new GradientStop(PubBase.base_ChangeColor(color, 0.6), 0.3);
            gradientStopCollection.Add(gradientStop);

            gradientStop = new GradientStop(color, 0.94);
            gradientStopCollection.Add(gradientStop);
            gradientStop = new GradientStop(PubBase.base_ChangeColor(color, 0.9), 1);
            gradientStopCollection.Add(gradientStop);
            // Points (0,0) and (0,1) are relative to the menu's bounds, so the gradient runs top
            // to bottom; above offset 0.3 the first stop's color fills the area, and the plain
            // base color sits at 0.94.
            return new LinearGradientBrush(gradientStopCollection, new Point(0, 0), new Point(0, 1));
        }

    }
}
