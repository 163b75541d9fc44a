/*
 * Dockable "编译输出" pane that shows either the compile-info control or a white placeholder holding a
 * read-only notice. The write-only IsShowNull property switches between the two by replacing
 * Content. The constructor sets it to false, so the compile-info control shows at first.
 */
using AvalonDock;
using System.Windows.Controls;

namespace Designer
{
    public class DockableContentFlowCompileInfo : DockableContent
    {
        /// <summary>
        /// Placeholder content shown while IsShowNull is true; its read-only text box is added in
        /// the constructor.
        /// </summary>
        private UserControl nullUserControl = new UserControl() { Background = System.Windows.Media.Brushes.White };
        public bool IsShowNull
        {
            set
            {
                // True shows the placeholder and false shows the compile-info control; the control
                // instance is kept across switches.
                if (value)
                {
                    this.Content = nullUserControl;
                }
                else
                {
                    this.Content = mUserControlFlowCompileInfo;
                }
            }

        }
        UserControlFlowCompileInfo mUserControlFlowCompileInfo;
        public UserControlFlowCompileInfo CompileForm
        {
            get { return mUserControlFlowCompileInfo; }
        }

        public DockableContentFlowCompileInfo()
        {
            mUserControlFlowCompileInfo = new UserControlFlowCompileInfo();
            System.Windows.Controls.RichTextBox rtb = new RichTextBox();
            rtb.IsReadOnly = true;
            rtb.AppendText("       此状态无内容可显。");
            nullUserControl.Content = rtb;

            this.Title = "编译输出";
            this.Icon = CIRResources.SImageManager.ImageManager.CommonICON(CIRResources.ECommonICON.BMModulCodeCompileOutput).Source;
            this.IsShowNull = false;
        }
    }
}
