/*
 * Renders a 16×16 image at the bottom right whose icon and tooltip switch between split and
 * unsplit according to MIsSplit. A left click runs the split-code-window command; the click does
 * not itself flip MIsSplit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using CIRResources.SImageManager;
using CIRResources;

namespace Designer
{
    class SplitButton : System.Windows.Controls.Image,IDisposable
    {
        ImageSource splitsource;
        ImageSource unsplitsource;

        public SplitButton()
        {
            this.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            this.Margin = new System.Windows.Thickness(0, 0, 5, 2);
            splitsource = ImageManager.CommonICON(ECommonICON.CodeSplite).Source;
            unsplitsource = ImageManager.CommonICON(ECommonICON.CodeUnSpite).Source;
            // Both icons are loaded before this assignment because the setter takes Source from
            // them; the initial false state shows the split icon.
            this.MIsSplit = false;
            this.Width = 16;
            this.Height = 16;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(SplitButton_MouseLeftButtonDown);
        }

        private void SplitButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Commands.CMDSplitCodoForm.Run();
        }

        bool mIsSplit;

        public bool MIsSplit
        {
            get { return mIsSplit; }
            set
            {
                mIsSplit = value;
                // false offers splitting, with the split icon and tooltip 拆分代码窗口; true offers
                // merging, with the unsplit icon and tooltip 合并代码窗口.
                if (!mIsSplit)
                {
                    this.Source = splitsource;
                    this.ToolTip = "拆分代码窗口";
                }
                else
                {
                    this.Source = unsplitsource;
                    this.ToolTip = "合并代码窗口";
                }
            }
        }

        public void Dispose()
        {
            splitsource = null;
            unsplitsource = null;
        }
    }
}
