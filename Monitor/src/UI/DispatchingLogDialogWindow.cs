/*
 * Shows a log string, read-only, in a resizable window whose title carries the flow name, using a
 * WinForms TextEditorControl hosted inside WPF. The constructor stores the log and then builds the
 * panel. InitDocumentPanel calls InitEditor, which copies the stored text into the editor. The log
 * therefore has to be in place before the panel is built.
 */
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FensaNia;
using CIRUI;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;

namespace Monitor.UI
{
    /// <summary>
    /// 调度日志窗口
    /// </summary>
    public class DispatchingLogDialogWindow : CIRWindowBase
    {
        /// <summary>
        /// 日志信息文本域
        /// </summary>
        private TextEditorControl mEditor;
        /// <summary>
        /// 调度日志字符串
        /// </summary>
        private string showmsg = string.Empty;
        #region 构造

        /// <summary>
        /// 带参数构造日志窗口
        /// </summary>
        /// <param name="log">日志</param>
        /// <param name="flowname">调度流名</param>
        public DispatchingLogDialogWindow(string log, string flowname)
            : base(string.Format("调度日志窗口-{0}", flowname))
        {
            ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;
            // Must be assigned before InitDocumentPanel, because InitEditor copies showmsg into
            // the editor only once, at build time; later writes to the field do not reach the
            // editor.
            showmsg = log;
            InitDocumentPanel();
        }

        #endregion

        #region 编辑器和文档面板

        /// <summary>
        /// 初始化编辑器
        /// </summary>
        private void InitEditor()
        {
            mEditor = new TextEditorControl();
            mEditor.Dock = DockStyle.Fill;
            //切换当前行整行高亮
            mEditor.LineViewerStyle = (mEditor.LineViewerStyle == LineViewerStyle.None) ? LineViewerStyle.FullRow : LineViewerStyle.None;
            // Folding regions in the log come from CIRUI's XmlFoldingStrategy.
            mEditor.Document.FoldingManager.FoldingStrategy = new CIRUI.XmlFoldingStrategy();
            mEditor.AutoScroll = true;
            //将文本编辑器的文本只读
            mEditor.IsReadOnly = true;
            mEditor.Font = new System.Drawing.Font("宋体", 10);
            mEditor.Text = showmsg;
        }

        /// <summary>
        /// 初始化文档面板
        /// </summary>
        private void InitDocumentPanel()
        {
            Grid docGrid = new Grid();
            docGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            docGrid.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            //windows窗体子窗口
            WindowsFormsHost mWindowsFormsHost = new WindowsFormsHost();
            // InitEditor must run before the host takes mEditor as its child, or the child would
            // still be null.
            InitEditor();
            mWindowsFormsHost.Child = mEditor;
            docGrid.Children.Add(mWindowsFormsHost);
            BorderThickness = new System.Windows.Thickness(0);
            Content = docGrid;
        }

        #endregion 编辑器和文档面板
    }
}
