/*
 * Builds a two-row progress panel in code: a text line in the top row, and a left-aligned progress
 * bar that shares the bottom row with a right-aligned cancel button. The constructor creates every
 * control, so Title and the two control properties work right after construction. Callers drive
 * the bar and hook the button's events through the exposed properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace CIRUI
{
    public class CIRLoadingInfo : UserControl
    {
        private System.Windows.Controls.ProgressBar mProgressBar = null;

        public System.Windows.Controls.ProgressBar MProgressBar
        {
            get { return mProgressBar; }
            set { mProgressBar = value; }
        }
        private CIRButton btnCancel = null;

        public CIRButton BtnCancel
        {
            get { return btnCancel; }
            set { btnCancel = value; }
        }

        private CIRTextBlock mCIRTextBlock = null;

        /// <summary>
        /// Reads and writes the text of the top-row text block created in SetLayout, which starts
        /// as an empty string.
        /// </summary>
        public string Title
        {
            get { return mCIRTextBlock.Text; }
            set { mCIRTextBlock.Text = value; }
        }

        public CIRLoadingInfo()
        {
            this.SetLayout();
        }

        private void SetLayout()
        {
            Grid mgrid = new Grid();
            this.Content = mgrid;

            RowDefinition r1 = new RowDefinition();
            RowDefinition r2 = new RowDefinition();

            mgrid.RowDefinitions.Add(r1);
            mgrid.RowDefinitions.Add(r2);

            mCIRTextBlock = new CIRTextBlock() { Text = "" };
            mgrid.Children.Add(mCIRTextBlock);
            mCIRTextBlock.SetValue(Grid.RowProperty, 0);

            // The bar is left-aligned at a fixed 500 units wide, so it and the right-aligned
            // cancel button overlap only when the panel is narrower than both together.
            mProgressBar = new System.Windows.Controls.ProgressBar()
            {
                Height = 16,
                Width = 500,
                Margin = new Thickness(0, 0, 20, 0),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
            };
            mgrid.Children.Add(mProgressBar);
            mProgressBar.SetValue(Grid.RowProperty, 1);

            btnCancel = new CIRButton()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    Text = "取消",
                    Margin = new Thickness(10, 0, 0, 0)
                };
            mgrid.Children.Add(btnCancel);
            btnCancel.SetValue(Grid.RowProperty, 1);
        }
    }
}
