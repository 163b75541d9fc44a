/*
 * Shows a module's code read-only in a resizable window with a search bar above it, and scrolls to
 * the job selected in the active monitoring page when the window opens. The constructor builds the
 * layout and wires both the search box's Searched event and the 下一个 button to one handler. It then
 * calls GotoLine, and only after that binds a case-insensitive TextEditorSearcher to the editor's
 * document. Each search starts at CurrOffset: SelectResult moves it past the last match, and the
 * end-of-document branch resets it to 0, so repeated presses walk forward through the matches and
 * then wrap to the top.
 */
using ZalteVex;
using FensaNia;
using CIRUI;
using ICSharpCode.TextEditor.Document;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPF.MDI;

namespace Monitor.UI
{
    /// <summary>
    /// 文件窗口 
    /// </summary>
    public class ControlFileDialogWindow : CIRWindowBase
    {
        private CData_Modul mModul;
        private UserControlModulXMLEditor xmlEditor;
        private TextEditorSearcher mTextEditorSearcher;

        /// <summary>
        /// Document offset where the next search begins; 0 means the top. It is not reset when the
        /// query text changes, so a new query continues from the end of the previous match.
        /// </summary>
        private int CurrOffset = 0;

        private ControlFileSearchTextBlock mControlFileSearchTextBlock;
        public ControlFileDialogWindow(CData_Modul modul)
            : base("模块代码窗口-" + modul.ModulName)
        {
            ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;
            mModul = modul;
            Grid baseGrid = new Grid();
            // Row 0 is a fixed 32-pixel search bar; row 1 takes the remaining height for the
            // editor.
            baseGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(32, GridUnitType.Pixel) });
            baseGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            this.Content = baseGrid;

            StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };
            baseGrid.Children.Add(panel);
            Grid.SetRow(panel, 0);
            CIRTextBlock txt = new CIRTextBlock() { Text = "查询文本  ", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 6, 0, 0) };
            panel.Children.Add(txt);
            mControlFileSearchTextBlock = new ControlFileSearchTextBlock() { Width = 200, Height = 20, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Left, BorderThickness = new Thickness(0, 0, 0, 1), BorderBrush = Brushes.DarkGray };
            mControlFileSearchTextBlock.Searched += new EventHandler(mControlFileSearchTextBlock_Searched);
            panel.Children.Add(mControlFileSearchTextBlock);

            CIRButton btn = new CIRButton() { Margin = new Thickness(12, 0, 0, 0), Height = 20, Text = "下一个" };
            panel.Children.Add(btn);
            // The button reuses the search handler, so clicking it behaves the same as raising
            // Searched from the box.
            btn.Click += new RoutedEventHandler(mControlFileSearchTextBlock_Searched);

            xmlEditor = new UserControlModulXMLEditor(modul);
            baseGrid.Children.Add(xmlEditor);
            Grid.SetRow(xmlEditor, 1);

            xmlEditor.MEditor.IsReadOnly = true;

            GotoLine(xmlEditor);

            mTextEditorSearcher = new TextEditorSearcher();
            mTextEditorSearcher.MatchCase = false;
            mTextEditorSearcher.Document = xmlEditor.MEditor.Document;

        }

        void mControlFileSearchTextBlock_Searched(object sender, EventArgs e)
        {
            // The query is read again on every call, so edits to the box apply to the next search.
            mTextEditorSearcher.LookFor = mControlFileSearchTextBlock.Text;

            bool isFinished = false;
            TextRange range = mTextEditorSearcher.FindNext(CurrOffset, false, out isFinished); //文本是否包含操作

            // When the searcher reports it reached the end, any returned range is ignored, the
            // user is told, and the offset goes back to 0 so the next search restarts at the top.
            if (isFinished)
            {
                CIRMessageBox.ShowInfo("已搜索到文档尾");
                CurrOffset = 0;
                return;
            }

            if (range != null)
            {
                SelectResult(range, xmlEditor.MEditor);
            }
        }

        /// <summary>
        /// 文本查询选中行
        /// </summary>
        /// <param name="range"></param>
        /// <param name="editor"></param>
        private void SelectResult(TextRange range, ICSharpCode.TextEditor.TextEditorControl editor)
        {
            // 选中查询到的行
            var line_start = editor.Document.OffsetToPosition(range.Offset);
            // Offsets become line/column positions; for a match at offset 40 of length 5, the
            // selection spans offsets 40 to 45 and the caret sits at 45.
            var line_end = editor.Document.OffsetToPosition(range.Offset + range.Length);
            editor.ActiveTextAreaControl.SelectionManager.SetSelection(line_start, line_end);
            editor.ActiveTextAreaControl.Caret.Position = editor.Document.OffsetToPosition(range.Offset + range.Length);

            // Following the example, CurrOffset becomes 45, so the next FindNext starts just after
            // this match and does not find it again.
            CurrOffset = range.Offset + range.Length; //处理下偏移量。
        }

        /// <summary>
        /// 滚动到当前选中作业所在行
        /// </summary>
        /// <param name="xmlEditor"></param>
        private void GotoLine(UserControlModulXMLEditor xmlEditor)
        {
            // Uses the main form's current MDI child; only graph-monitor and job-monitor pages
            // supply a job, and any other content leaves the editor at its initial position.
            MdiChild midChild = Global.MainForm.MMdiManager.CurrMidChild;
            if (midChild != null)
            {
                var currChild = midChild as MdiChild;

                if (currChild != null)
                {
                    CData_Job mCDataJob = null;

                    if (currChild.Content is UserControlGraphMoni)
                    {
                        mCDataJob = ((UserControlGraphMoni)currChild.Content).MModul.DataContainer_Job.SelectedJob;
                    }
                    else if (currChild.Content is UserControlJobMoni)
                    {
                        mCDataJob = ((UserControlJobMoni)currChild.Content).SelectedItem as CData_Job;
                    }

                    if (mCDataJob != null)
                    {
                        xmlEditor.GotoForJobName(mCDataJob.Name);
                    }
                }
            }
        }
    }
}
