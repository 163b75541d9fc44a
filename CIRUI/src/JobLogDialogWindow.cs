/*
 * Window that shows job log text, read-only, in a WinForms text editor hosted through
 * WindowsFormsHost. The constructor stores the text first, because InitDocumentPanel calls
 * InitEditor, which loads mFileMsg into the editor. InitContext runs last and fixes the window's
 * look and placement.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using CIRResources;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Markup;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 作业日志dialog窗口
    /// </summary>
    public class JobLogDialogWindow : Window
    {
        private TextEditorControl mEditor = null;
        private CData_Job mJob = null;
        private string mFileMsg = null;

        /// <summary>
        /// 参数依此是：作业对象，标题，窗口，文件内容
        /// </summary>
        /// <param name="job"></param>
        /// <param name="title"></param>
        /// <param name="owner"></param>
        /// <param name="filemsg"></param>
        public JobLogDialogWindow(CData_Job job, string title, Window owner, string filemsg)
        {
            // Must come before InitDocumentPanel, which copies this text into the editor.
            mFileMsg = filemsg;
            this.Title = "作业日志窗口【" + title + "】";
            // InitContext later sets ResizeMode to NoResize, and that later value is the one the
            // window keeps.
            this.ResizeMode = ResizeMode.CanResizeWithGrip;
            mJob = job;
            this.InitDocumentPanel();
            this.Owner = owner;
            this.InitContext();
        }
        /// <summary>
        /// 填充内容到窗口
        /// </summary>
        private void InitContext()
        {
            this.ResizeMode = ResizeMode.NoResize;
            this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F0F0F0"));
            this.FontFamily = new FontFamily("微软雅黑");
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // These rendering and text-formatting options are set as attached properties on the
            // window itself.
            this.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor);
            this.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);
            this.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.ClearType);
        }

        /// <summary>
        /// 初始化编辑器
        /// </summary>
        private void InitEditor()
        {
            mEditor = new TextEditorControl();
            mEditor.Dock = DockStyle.Fill;
            // Folding regions are computed with XmlFoldingStrategy over whatever text is loaded.
            mEditor.Document.FoldingManager.FoldingStrategy = new XmlFoldingStrategy();

            // Flips LineViewerStyle from the new editor's current value: FullRow becomes None, and
            // any other value becomes FullRow.
            if (mEditor.LineViewerStyle == LineViewerStyle.FullRow)
                mEditor.LineViewerStyle = LineViewerStyle.None;
            else
                mEditor.LineViewerStyle = LineViewerStyle.FullRow;

            mEditor.AutoScroll = true;
            mEditor.IsReadOnly = true;
            mEditor.Font = new System.Drawing.Font("宋体", 10);

            mEditor.Text = mFileMsg;
        }

        /// <summary>
        /// 初始化文档面板
        /// </summary>
        private void InitDocumentPanel()
        {
            Grid mGrid = new Grid();
            mGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            mGrid.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            WindowsFormsHost host = new WindowsFormsHost();
            this.InitEditor();

            // The editor must exist before it becomes the host's child, which is why InitEditor
            // runs first.
            host.Child = this.mEditor;

            mGrid.Children.Add(host);
            this.BorderThickness = new System.Windows.Thickness(0);
            this.Content = mGrid;
        }
    }
}
