/*
 * A user control that shows a help popup beside a link button. Pointing at or clicking the button
 * opens the popup, and the popup is closed only when the help tip raises its Closing event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CIRUI;

namespace Designer.UI
{
    /// <summary>
    /// PropertyHelp.xaml 的交互逻辑
    /// </summary>
    public partial class PropertyHelp : UserControl
    {
        public PropertyHelp()
        {
            InitializeComponent();
        }

        private void helpTip_Closing(object sender, EventArgs e)
        {
            this.popup.IsOpen = false;
        }

        private void btnLink_MouseEnter(object sender, MouseEventArgs e)
        {
            this.popup.IsOpen = true;
        }

        private void btnLink_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the button does not close the popup; it moves focus to it, so the help stays
            // open until the help tip closes.
            this.popup.Focus();
        }

        private void btnLink_Click(object sender, EventArgs e)
        {
            this.popup.IsOpen = true;
        }


    }
}
