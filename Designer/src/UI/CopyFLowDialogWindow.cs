/*
 * Shows a UserControlCopyFlow as the whole content of a 720 by 480 window whose title is passed to
 * the base constructor.
 */
using System.Windows;

using CIRUI;


namespace Designer.UI
{
    public class CopyFLowDialogWindow : CIRWindowBase
    {
        private UserControlCopyFlow mUserControlCopyFlow;
        public CopyFLowDialogWindow()
            : base("容器复制窗口")
        {
            this.Width = 720;
            this.Height = 480;
            this.mUserControlCopyFlow = new UserControlCopyFlow();
            this.Content = mUserControlCopyFlow;
        }
    }
}
