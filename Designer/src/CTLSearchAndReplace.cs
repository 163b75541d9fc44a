/*
 * Drives find, replace and replace-all across a set of module XML documents chosen by MDealRange,
 * moving from module to module and showing each match selected in an XML editor. Find, Replace and
 * ReplaceAll each call FindNext. On first use (CurrModul null), FindNext rebuilds the module list
 * and picks the start module and offset. FindNextInAll then searches the current module from
 * CurrOffset and moves on to NextModul when that module is finished. BeginModul and BeginOffset
 * record where the search started so it can stop once it comes back around. IsOneEnd resets the
 * position within one module and IsAllEnd resets the whole search; changing the search text,
 * options or range sets IsAllEnd, so the next call starts over.
 */
using System;
using System.Collections.Generic;
using ZalteVex;
using Designer.UI;
using FensaNia;
using CIRUI;

namespace Designer
{
    public class CtlSearchAndReplace
    {
        private string mReplaceString;
        private CData_Modul mCurrModul;
        private DealRange mDealRange;
        /// <summary>
        /// Modules to search, in visiting order. RefreshModulList fills it and NextModul walks it
        /// in a cycle.
        /// </summary>
        private List<CData_Modul> mAllModulList = new List<CData_Modul>();
        /// <summary>
        /// Offset of the first match found in the current module, shifted as replacements move
        /// text; -1 means no match has been recorded yet. A later match that covers this offset
        /// ends the module.
        /// </summary>
        private int BeginOffset = -1;

        /// <summary> 文本搜索类 </summary>
        private TextEditorSearcher mTextEditorSearcher;

        /// <summary> 构造 </summary>
        public CtlSearchAndReplace()
        {
            mTextEditorSearcher = new TextEditorSearcher();
        }

        /// <summary>
        /// 当前查找偏移, 0表示从当前光标位置查找
        /// </summary>
        private int CurrOffset = 0;
        /// <summary>
        /// 搜索到的替换后偏移和替换前偏移的差值
        /// </summary>
        private int DiffOffset
        {
            // Example: with LookFor "ab" and ReplaceString "abcd", the value is 2, and an empty
            // ReplaceString gives -2. A null ReplaceString (find only) gives 0.
            get
            {
                if (this.ReplaceString != null)
                    return this.ReplaceString.Length - mTextEditorSearcher.LookFor.Length;
                else
                    return 0;
            }
        }
        /// <summary>
        /// 是否当前DM内全部文档查找
        /// </summary>
        private bool _isOneEnd = false;
        /// <summary>
        /// Setting this to true prepares a fresh module, with offset 0 and no BeginOffset. Setting
        /// it to false changes nothing else.
        /// </summary>
        private bool IsOneEnd
        {
            get { return _isOneEnd; }
            set
            {
                _isOneEnd = value;
                if (_isOneEnd)
                {
                    CurrOffset = 0;
                    BeginOffset = -1;
                }
            }
        }
        /// <summary>
        /// 是否查找结束
        /// </summary>
        private bool _isAllEnd = false;
        /// <summary>
        /// Setting this to true ends the whole search and also clears BeginModul and CurrModul, so
        /// the next FindNext rebuilds the module list and starts again from the active document.
        /// </summary>
        private bool IsAllEnd
        {
            get { return _isAllEnd; }
            set
            {
                _isAllEnd = value;
                if (_isAllEnd)
                {
                    CurrOffset = 0;
                    BeginOffset = -1;
                    BeginModul = null;
                    CurrModul = null;
                }
            }
        }

        /// <summary>
        /// 记录第一次查找的modul
        /// </summary>
        private CData_Modul BeginModul { get; set; }
        /// <summary>
        /// 当前(下一个)modul
        /// </summary>
        private CData_Modul CurrModul
        {
            get { return mCurrModul; }
            set
            {
                if (value == mCurrModul)
                    return;
                mCurrModul = value;
            }
        }
        /// <summary>
        /// Returns the module after CurrModul, wrapping from the last to the first. For example,
        /// with three modules and CurrModul at index 2 it returns index 0. If CurrModul is not in
        /// the list, IndexOf gives -1 and index 0 is returned; a one-module list returns that
        /// module itself.
        /// </summary>
        private CData_Modul NextModul
        {
            get
            {
                if (mAllModulList.Count == 0)
                    return null;
                int index = mAllModulList.IndexOf(CurrModul);
                if (index == mAllModulList.Count - 1)
                    index = 0;
                else
                    index++;
                return mAllModulList[index];
            }
        }
        /// <summary>
        /// 当前文本编辑器
        /// </summary>
        private ICSharpCode.TextEditor.TextEditorControl CurrEditor { get; set; }
        
        #region Public方法和属性


        /// <summary>
        /// A new range sets IsAllEnd, so the next search rebuilds the module list for that range.
        /// </summary>
        public DealRange MDealRange 
        {
            get { return mDealRange; }
            set 
            {
                if (mDealRange == value)
                {
                    return;
                }
                mDealRange = value;
                IsAllEnd = true;
            }
        }
        /// <summary>
        /// 查找字符串
        /// </summary>
        public string LookFor
        {
            set
            {
                if (mTextEditorSearcher.LookFor == value)
                    return;
                mTextEditorSearcher.LookFor = value;
                IsAllEnd = true;
            }
        }
        /// <summary>
        /// 替换字符串
        /// </summary>
        public string ReplaceString
        {
            get { return mReplaceString; }
            set
            {
                if (mReplaceString == value)
                    return;
                mReplaceString = value;
                // Unlike the search text and options, a new replace string only sets IsOneEnd: the
                // position within the current module goes back to 0, but CurrModul and BeginModul
                // are kept.
                IsOneEnd = true;
            }
        }
        /// <summary>
        /// 大小写敏感
        /// </summary>
        public bool MatchCase
        {
            set
            {
                if (mTextEditorSearcher.MatchCase == value)
                    return;
                mTextEditorSearcher.MatchCase = value;
                IsAllEnd = true;
            }
        }
        /// <summary>
        /// 全词匹配
        /// </summary>
        public bool MatchWholeWordOnly
        {
            set
            {
                if (mTextEditorSearcher.MatchWholeWordOnly == value)
                    return;
                mTextEditorSearcher.MatchWholeWordOnly = value;
                IsAllEnd = true;
            }
        }

        /// <summary>
        /// 查找
        /// </summary>
        public void Find()
        {
            FindNext();
            // IsAllEnd after FindNext means no further match was found in the range and the state
            // is already reset, so the next Find starts over.
            if (IsAllEnd)
            {
                CIRMessageBox.ShowInfo("指定文档中找不到其他搜索项");
            }
        }

        /// <summary>
        /// 替换
        /// </summary>
        public void Replace()
        {
            // CurrEditor is set only by ShowSelect after a match has been shown, so a selection is
            // replaced only when the previous search left one; the call then moves on to the next
            // match.
            if (CurrEditor != null)
            {
                ReplaceSelected(this.CurrEditor, ReplaceString);
            }
            FindNext();
            if (IsAllEnd)
            {
                CIRMessageBox.ShowInfo("签出文档中找不到其他搜索项");
            }
        }

        /// <summary>
        /// 替换全部
        /// </summary>
        public void ReplaceAll()
        {
            // Each pass first replaces the match the previous step left selected, then looks for
            // the next one. count goes up once for each match found, and the loop stops when
            // IsAllEnd reports that nothing more was found.
            int count = 0;
            while (true)
            {
                if (CurrEditor != null)
                {
                    ReplaceSelected(this.CurrEditor, ReplaceString);
                }
                FindNext();
                if (IsAllEnd)
                {
                    if (count > 0)
                    {
                        CIRMessageBox.ShowInfo(String.Format("共替换了{0}处搜索项", count));
                    }
                    else
                    {
                        CIRMessageBox.ShowInfo(String.Format("签出文档中未搜索到以下指定文本:\r\n\r\n{0}", mTextEditorSearcher.LookFor));
                    }
                    break;
                }
                else
                {
                    count++;
                }
            }

        }

        private TextRange FindNextInCurrModul(out bool _isDocOver)
        {
            ICSharpCode.TextEditor.TextEditorControl editor = null;
            // Uses the editor of the module's open document if one exists. Otherwise a detached
            // editor holding the module's XMLString is created, so closed modules are searched
            // without being opened.
            DocumentContentModulDesigner dispaly = Global.MainForm.MAvalonDockCtl.FindDocumentContentModulDesignerByModulObject(CurrModul);
            if (dispaly != null)
            {
                editor = dispaly.ModulDesigner.XMLEditor.MEditor;
                // A click in the open editor that leaves the caret anywhere other than CurrOffset
                // sets IsAllEnd, so the next search restarts from the new caret.
                dispaly.ModulDesigner.XMLEditor.TextAreaClick += (sender, e) =>
                    {
                        IsAllEnd = CurrOffset != this.GetOffsetFromEditor(editor);
                    };
            }
            else
            {
                editor = new ICSharpCode.TextEditor.TextEditorControl();
                editor.Text = CurrModul.XMLString;
            }
            // The searcher's document is swapped on each call, and the search starts at CurrOffset
            // in this module.
            this.mTextEditorSearcher.Document = editor.Document;
            TextRange range = this.mTextEditorSearcher.FindNext(CurrOffset, false, out _isDocOver);

            return range;

        }
        /// <summary>
        /// 获取下一个查找到的TextRange
        /// </summary>
        private TextRange FindNextInAll()
        {
            bool isDocOver;
            TextRange range = FindNextInCurrModul(out isDocOver);
            if (range != null)
            {
                IsOneEnd = false;
                // For the first match in this module, its offset becomes BeginOffset. If
                // ReplaceString contains LookFor, BeginOffset moves to where LookFor will sit
                // inside the replacement. For example, LookFor "ab" with ReplaceString "xab" and a
                // match at 10 gives BeginOffset 11, so the replaced text still marks the start.
                if (BeginOffset == -1)
                {
                    BeginOffset = range.Offset;
                    if (!String.IsNullOrEmpty(mReplaceString))//查找之前的偏移
                    {
                        int i = mReplaceString.IndexOf(this.mTextEditorSearcher.LookFor);
                        if (i > -1)
                        {
                            BeginOffset += i;
                        }
                    }
                }
                else
                {
                    // A later match that spans BeginOffset means the search has come back to the
                    // first match, so the module is finished. A match before BeginOffset shifts it
                    // by DiffOffset, because replacing that match moves the text after it. For
                    // example, BeginOffset 50, a match at 20, and "ab" replaced by "abcd" give 52.
                    if (range.Offset <= BeginOffset && BeginOffset <= range.Offset + range.Length)
                        IsOneEnd = true;
                    else if (range.Offset < BeginOffset)
                        BeginOffset += DiffOffset;
                }
            }
            else
            {
                // No match left in this module, so it is finished.
                IsOneEnd = true;
            }
            if (IsOneEnd)
            {
                // The search stops when the next module is the one it began in (a one-module list
                // always stops here) or when there is no next module, and IsAllEnd then clears the
                // state. Otherwise it moves to the next module and recurses, with IsOneEnd having
                // already reset the offsets to 0 and -1.
                if (BeginModul == NextModul || NextModul == null)
                {
                    IsAllEnd = true;
                    return null;
                }
                CurrModul = NextModul;
                range = FindNextInAll();
            }
            return range;
        }
        /// <summary>
        /// 查找下一个
        /// </summary>
        private void FindNext()
        {
            // CurrEditor is cleared first, so a following Replace cannot act on the editor of an
            // earlier match when this search finds nothing.
            CurrEditor = null;
            // SetCurrModulAndPos does work only when CurrModul is null, that is, on the first
            // search or after IsAllEnd has reset the state. Otherwise the existing list and
            // position are kept.
            SetCurrModulAndPos();
            if (mAllModulList.Count == 0)
            {
                IsAllEnd = true;
                return;
            }
            TextRange range = FindNextInAll();
            if (range == null)
                return;
            ShowSelect(range);
        }
        /// <summary>
        /// 确定当前EasyDM，当前xml文档和当前位置
        /// </summary>
        /// <returns></returns>
        private void SetCurrModulAndPos()
        {
            if (CurrModul != null)
                return;
            RefreshModulList();
            // Starts in the active document at its caret when its module is in the range. Otherwise
            // it starts in the first module at offset 0.
            DocumentContentModulDesigner calledingEditor = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            if (calledingEditor != null && mAllModulList.Contains(calledingEditor.MDataModul))
            {
                BeginModul = calledingEditor.MDataModul;
                CurrOffset = this.GetOffsetFromEditor(calledingEditor.ModulDesigner.XMLEditor.MEditor);
            }
            else if (mAllModulList.Count > 0)
            {
                BeginModul = mAllModulList[0];
                CurrOffset = 0;
            }
            else
            {
                BeginModul = null;
            }
            CurrModul = BeginModul;
            // Both flags are cleared last. Set to false they only change the flags, so the module
            // and offset just chosen are kept.
            IsAllEnd = false;
            IsOneEnd = false;
        }
        /// <summary>
        /// 从编辑器获取
        /// </summary>
        /// <param name="editor"></param>
        /// <returns></returns>
        private int GetOffsetFromEditor(ICSharpCode.TextEditor.TextEditorControl editor)
        {
            return editor.ActiveTextAreaControl.Caret.Offset;
        }
        /// <summary>
        /// 选择TextRange
        /// </summary>
        /// <param name="range"></param>
        private void ShowSelect(TextRange range)
        {
            DocumentContentModulDesigner dispaly = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
            // Reuses the active document if it already shows CurrModul; otherwise the module's XML
            // editor is opened. IsShowView false switches the designer to its XML text, where the
            // selection is made, and the editor is kept in CurrEditor for the next Replace.
            if (dispaly == null || dispaly.MDataModul != CurrModul)
                dispaly = Global.MainForm.MAvalonDockCtl.ShowModulDesignerXMLEditor(CurrModul);
            if (dispaly != null)
            {
                dispaly.ModulDesigner.IsShowView = false;
                var editor = dispaly.ModulDesigner.XMLEditor.MEditor;
                CurrEditor = editor;
                SelectResult(range, editor);
                dispaly.Focus();
            }
        }
        /// <summary>
        /// 选择的位置
        /// </summary>
        /// <param name="range"></param>
        /// <param name="_editor"></param>
        private void SelectResult(TextRange range, ICSharpCode.TextEditor.TextEditorControl _editor)
        {
            var start = _editor.Document.OffsetToPosition(range.Offset);
            var end = _editor.Document.OffsetToPosition(range.Offset + range.Length);
            _editor.ActiveTextAreaControl.SelectionManager.SetSelection(start, end);
            // The next search starts past the match, adjusted for the replacement length. For
            // example, a match at 10 with length 2 and DiffOffset 2 gives CurrOffset 14, which is
            // the end of "abcd" once Replace swaps it in.
            _editor.ActiveTextAreaControl.Caret.Position = _editor.Document.OffsetToPosition(range.Offset + range.Length);
            //下一查找的偏移量
            CurrOffset = range.Offset + range.Length + DiffOffset;
        }

        /// <summary>
        /// 替换
        /// </summary>
        private void ReplaceSelected(ICSharpCode.TextEditor.TextEditorControl _editor, string replaceString)
        {
            var selectString = _editor.ActiveTextAreaControl.SelectionManager.SelectedText;
            // The selection is replaced only when it equals LookFor by an ordinal case-insensitive
            // comparison, whatever the MatchCase setting, so a selection the user has changed is
            // left alone.
            if (String.Equals(selectString, mTextEditorSearcher.LookFor, StringComparison.OrdinalIgnoreCase))
            {
                var textArea = _editor.ActiveTextAreaControl.TextArea;
                // The outer undo group is closed in finally, even if the edit throws. Inside it,
                // the caret moves to the selection start before ReplaceSelectedText runs.
                textArea.Document.UndoStack.StartUndoGroup();
                try
                {
                    lock (textArea.Document.UndoStack)
                    {
                        if (textArea.SelectionManager.HasSomethingSelected)
                        {
                            textArea.Document.UndoStack.StartUndoGroup();
                            textArea.Caret.Position = textArea.SelectionManager.SelectionCollection[0].StartPosition;
                            textArea.SelectionManager.ReplaceSelectedText(replaceString);
                            textArea.Document.UndoStack.EndUndoGroup();
                        }
                    }
                }
                finally
                {
                    textArea.Document.UndoStack.EndUndoGroup();    // End atomic undo   
                }
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        private void RefreshModulList()
        {
            // The list is cleared first, so an early return in any case leaves it empty, which
            // FindNext treats as the end of the search.
            mAllModulList.Clear();
            switch (this.MDealRange)
            {
                    
                case DealRange.currdocument:
                    if (Global.MainForm.DocumentHost.SelectedItem is DocumentContentModulDesigner)
                    {
                        var p = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
                        if (p == null) return;
                        mAllModulList.Add(p.MDataModul);
                    }
                    else
                    {
                        return;
                    }
                    break;
                // The flow is taken either as the module document's Parent.Parent or as a variable
                // editor's flow. All of its modules are then added in list order.
                case DealRange.currflow:
                    CData_Flow cDFlow = null;
                    if (Global.MainForm.DocumentHost.SelectedItem is DocumentContentModulDesigner)
                    {
                        var p1 = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
                        if (p1 == null) return;
                        cDFlow = p1.MDataModul.Parent.Parent as CData_Flow;
                    }
                    else if (Global.MainForm.DocumentHost.SelectedItem is DocumentContentEditVariable)
                    {
                        var p = Global.MainForm.DocumentHost.SelectedItem as DocumentContentEditVariable;
                        if (p == null) return;
                        cDFlow = p.MDataFlow;
                    }
                    if (cDFlow != null)
                    {
                        for (int i = 0; i < cDFlow.DataContainer_Modul.List.Count; i++)
                        {
                            mAllModulList.Add(cDFlow.DataContainer_Modul.List[i]);
                        }

                    }
                    else
                    {
                        return;
                    }
                    break;
                // Every flow of the application is visited and all its modules are added. From a
                // module document the flows are reached through Parent three times; from a
                // variable editor they are reached through the flow's Parent.
                case DealRange.currapp:
                    if (Global.MainForm.DocumentHost.SelectedItem is DocumentContentModulDesigner)
                    {

                        var p = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
                        if (p == null) return;
                        p.MDataModul.Parent.Parent.Parent.List.ForEach(c =>
                        {
                            c.DataContainer_Modul.List.ForEach(m => mAllModulList.Add(m));
                        });
                    }
                    else if (Global.MainForm.DocumentHost.SelectedItem is DocumentContentEditVariable)
                    {
                        var p = Global.MainForm.DocumentHost.SelectedItem as DocumentContentEditVariable;
                        if (p == null) return;
                        p.MDataFlow.Parent.List.ForEach(c =>
                            {
                                c.DataContainer_Modul.List.ForEach(m => mAllModulList.Add(m));
                            });
                        
                    }
                    else
                    {
                        return;
                    }
                    break;
                case DealRange.allopendocument:
                    // Only hosted items that are DocumentContentModulDesigner are added; other
                    // document types in the host are passed over.
                    foreach (object item in Global.MainForm.DocumentHost.Items)
                    {
                        DocumentContentModulDesigner p = item as DocumentContentModulDesigner;
                        if (p != null)
                            mAllModulList.Add(p.MDataModul);
                    }
                    break;
                // The open module is added only if its flow is checked out.
                case DealRange.currcheckoutdocument:
                    if (Global.MainForm.DocumentHost.SelectedItem is DocumentContentModulDesigner)
                    {
                        var p = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
                        if (p == null) return;
                        if (!p.MDataModul.Parent.Parent.IsCheckOut) return;
                        mAllModulList.Add(p.MDataModul);
                    }
                    else
                    {
                        return;
                    }
                    break;
                // Adds every module in the module's Parent list, provided the flow is checked out.
                // Any other selection leaves the list empty.
                case DealRange.currcheckoutflow:
                    if (Global.MainForm.DocumentHost.SelectedItem is DocumentContentModulDesigner)
                    {

                        var p1 = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
                        if (p1 == null) return;
                        if (!p1.MDataModul.Parent.Parent.IsCheckOut) return;
                        p1.MDataModul.Parent.List.ForEach(m => mAllModulList.Add(m));
                    }
                    break;
                // Collects the modules of every checked-out flow returned by Global.ZalteVex,
                // whether or not any document is open.
                case DealRange.allcheckoutflow:
                    Global.ZalteVex.GetAllCData_Flow().FindAll(c => c.IsCheckOut).ForEach(
                        c => c.DataContainer_Modul.List.ForEach(m => mAllModulList.Add(m)));
                    break;

                case DealRange.allcheckoutopendocument:
                    foreach (object item in Global.MainForm.DocumentHost.Items)
                    {
                        DocumentContentModulDesigner p1 = item as DocumentContentModulDesigner;
                        if (p1 != null)
                        {
                            // An open document whose flow is not checked out is left out, and the
                            // scan goes on with the documents after it.
                            if (!p1.MDataModul.Parent.Parent.IsCheckOut) continue;
                            mAllModulList.Add(p1.MDataModul);
                        }
                    }
                    break;
                default:
                    return;

            }
        }
        #endregion
    }
}
