/*
 * Provides the right-click menu for the module XML text editor. ContextMenuItemXMLEditor items add
 * themselves to their parent menu on construction, so the order of constructor calls is the order
 * of the entries. Editing items replay a key combination on the text area, while the Ctrl+F and
 * Ctrl+H items open the find-and-replace window prefilled with the current selection.
 * ContextMenuXMLEditor installs itself as the editor's context menu and re-reads the active module
 * designer's flow on every popup. That refresh enables the editing items and rebuilds the archive
 * and reference submenus. Its handlers compile, publish, check in and check out through shared
 * commands, reformat the XML, and turn a selected XML fragment into a new module registered with
 * the server.
 */
using System;
using System.Text;
using FensaNia;

namespace Designer
{
    /// <summary>
    /// Menu item that adds itself to the given parent menu in every constructor, so callers can
    /// create it without keeping a reference.
    /// </summary>
    class ContextMenuItemXMLEditor : System.Windows.Forms.MenuItem, IDisposable
    {
        /// <summary>
        /// Text area and key combination replayed by the default click handler. Only the first
        /// constructor sets them.
        /// </summary>
        private ICSharpCode.TextEditor.TextArea mArea;
        private System.Windows.Forms.Keys mKeys;

        /// <summary>
        /// The shortcut is what the menu displays and binds, while keys is what gets sent to the
        /// text area.
        /// </summary>
        public ContextMenuItemXMLEditor(ICSharpCode.TextEditor.TextArea textArea, string title, System.Windows.Forms.Keys keys,System.Windows.Forms.Shortcut shortcut, System.Windows.Forms.ContextMenu parent)
            : base(title, null, shortcut)
        {
            // Ctrl+F and Ctrl+H do not replay their key. Both open the shared find-and-replace
            // document as a floating window and differ only in IsSearch: true for search, false
            // for replace.
            if (shortcut == System.Windows.Forms.Shortcut.CtrlF)
            {
                this.Click += (sender,e)=> {
                    var documentFind = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace;
                    documentFind.IsSearch = true;
                    documentFind.ShowAsFloatingWindow(Global.MainForm.dockManager,true);
                    // The selection is read from the module designer chosen in DocumentHost, not
                    // from mArea. If that selection is empty, the search box keeps its previous
                    // text.
                    var document = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
                    if(document != null)
                    {
                        var str = document.ModulDesigner.XMLEditor.MEditor.ActiveTextAreaControl.SelectionManager.SelectedText;
                        if (!string.IsNullOrEmpty(str))
                        {
                            documentFind.FindAndReplace.txtSearchContent.Text = str;
                        }
                    }
                };
            }
            else if (shortcut == System.Windows.Forms.Shortcut.CtrlH)
            { 
                this.Click += (sender, e) => {
                    var documentFind = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace;
                    documentFind.IsSearch = false;

                    documentFind.ShowAsFloatingWindow(Global.MainForm.dockManager, true);
                    var document = Global.MainForm.DocumentHost.SelectedItem as DocumentContentModulDesigner;
                    if (document != null)
                    {
                        var str = document.ModulDesigner.XMLEditor.MEditor.ActiveTextAreaControl.SelectionManager.SelectedText;
                        if (!string.IsNullOrEmpty(str))
                        {
                            documentFind.FindAndReplace.txtSearchContent.Text = str;
                        }
                    }
                };
            }
            else
            {
                // Every other keyed item hands its key to the text area, so undo, cut, paste and
                // the rest run through the editor's own key handling.
                this.Click += new EventHandler(ContextMenuItemXMLEditor_Click);
            }

            mArea = textArea;
            mKeys = keys;
            parent.MenuItems.Add(this);
        }
        /// <summary>
        /// Used for items whose click is handled by a method of ContextMenuXMLEditor, with a
        /// shortcut.
        /// </summary>
        public ContextMenuItemXMLEditor(string title, System.EventHandler onClick, System.Windows.Forms.Shortcut shortcu, System.Windows.Forms.ContextMenu parent)
            : base(title, onClick, shortcu)
        {
            parent.MenuItems.Add(this);
        }
        /// <summary>
        /// Same as above without a shortcut.
        /// </summary>
        public ContextMenuItemXMLEditor(string title, System.EventHandler onClick, System.Windows.Forms.ContextMenu parent)
            : base(title, onClick)
        {
            parent.MenuItems.Add(this);
        }
        /// <summary>
        /// Used for separators (WinForms draws a "-" caption as a separator line) and for items
        /// that only hold a submenu.
        /// </summary>
        public ContextMenuItemXMLEditor(string title, System.Windows.Forms.ContextMenu parent)
            : base(title)
        {
            parent.MenuItems.Add(this);
        }

        /// <summary>
        /// Replays the stored key combination as if typed in the editor. For the undo item this is
        /// Ctrl+Z.
        /// </summary>
        void ContextMenuItemXMLEditor_Click(object sender, EventArgs e)
        {
            mArea.ExecuteDialogKey(mKeys);
        }


    }

    /// <summary>
    /// XML 内容菜单
    /// </summary>
    public class ContextMenuXMLEditor : System.Windows.Forms.ContextMenu, IDisposable
    {
        /// <summary>
        /// 任务链
        /// </summary>
        private ZalteVex.CData_Flow flow
        {
            // Recomputed on every read from the active document. Returns null when no module
            // designer is active or it has no module; otherwise returns the module's grandparent,
            // the flow.
            get
            {
                var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                if (document == null || document.MDataModul == null)
                {
                    return null;
                }
                else
                {
                    return document.MDataModul.Parent.Parent;
                }
            }
        }

        private ICSharpCode.TextEditor.TextEditorControl mEditor;

        /// <summary>
        /// Submenu holders that loadItemRefTcc and loadItemArchive fill at popup time.
        /// </summary>
        private ContextMenuItemXMLEditor itemRefTcc;
        private ContextMenuItemXMLEditor itemArchive;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ContextMenuXMLEditor(ICSharpCode.TextEditor.TextEditorControl editor)
        {
            var area = editor.ActiveTextAreaControl.TextArea;
            // Each call adds the new item to this menu, so the sequence below defines the menu
            // layout.
            new ContextMenuItemXMLEditor(area, "撤销", System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control, System.Windows.Forms.Shortcut.CtrlZ, this);
            new ContextMenuItemXMLEditor(area, "重做", System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control, System.Windows.Forms.Shortcut.CtrlY, this);
            new ContextMenuItemXMLEditor("-", this);
            new ContextMenuItemXMLEditor(area, "剪切", System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control, System.Windows.Forms.Shortcut.CtrlX, this);
            new ContextMenuItemXMLEditor(area, "复制", System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control, System.Windows.Forms.Shortcut.CtrlC, this);
            new ContextMenuItemXMLEditor(area, "粘贴", System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control, System.Windows.Forms.Shortcut.CtrlV, this);
            new ContextMenuItemXMLEditor(area, "删除", System.Windows.Forms.Keys.Delete, System.Windows.Forms.Shortcut.Del, this);
            new ContextMenuItemXMLEditor("-", this);
            new ContextMenuItemXMLEditor(area, "全选", System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control, System.Windows.Forms.Shortcut.CtrlA, this);
            new ContextMenuItemXMLEditor(area, "查找和替换", System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control, System.Windows.Forms.Shortcut.CtrlF, this);
            // A second Ctrl+H entry with the same caption, hidden so that only one
            // find-and-replace line appears in the menu.
            var findreplace = new ContextMenuItemXMLEditor(area, "查找和替换", System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control, System.Windows.Forms.Shortcut.CtrlH, this);
            findreplace.Visible = false;

            new ContextMenuItemXMLEditor("-", this);
            this.itemArchive = new ContextMenuItemXMLEditor("装载归档...", this);
            new ContextMenuItemXMLEditor("编译", new EventHandler(item_XMLCompile), System.Windows.Forms.Shortcut.F6, this);
            new ContextMenuItemXMLEditor("发布", new EventHandler(item_XMLPublish), this);
            new ContextMenuItemXMLEditor("-", this);
            new ContextMenuItemXMLEditor("签入", new EventHandler(item_XMLCheckin), this);
            new ContextMenuItemXMLEditor("签出", new EventHandler(item_XMLCheckout), this);
            new ContextMenuItemXMLEditor("-", this);
            this.itemRefTcc = new ContextMenuItemXMLEditor("转到引用...", this);
            new ContextMenuItemXMLEditor("-", this);
            new ContextMenuItemXMLEditor("XML格式化", new EventHandler(item_XMLFormart), System.Windows.Forms.Shortcut.CtrlK, this);
            new ContextMenuItemXMLEditor("从选定文本建新模块", new EventHandler(NewModulFromSelectedText), System.Windows.Forms.Shortcut.CtrlP, this);

            this.mEditor = editor;
            // Installing itself here is what makes the editor show this menu on right-click.
            this.mEditor.ContextMenu = this;

            // The Popup handler refreshes item state each time the menu opens.
            this.Popup += new EventHandler(ContextMenuXMLEditor_Popup);
        }

        #region Load
        private void loadItemRefTcc(ZalteVex.CData_Flow flow)
        {
            System.Windows.Forms.MenuItem menuItem;
            // Cleared first so references from the previous popup do not accumulate.
            itemRefTcc.MenuItems.Clear();

            // Searches every job for references to this flow. Flow jobs name it in ProgName and
            // monitcc jobs in Para.value, the same fields the relation menu follows in the
            // opposite direction.
            var list = Global.ZalteVex.GetAllCData_Job(true).FindAll(j =>
            {
                return (j.TypeName == "flow" && j.ProgName == flow.FlowName) || (j.TypeName == "monitcc" && j.Para.value == flow.FlowName);
            });
            // The submenu is disabled when nothing references the flow.
            itemRefTcc.Enabled = list != null && list.Count > 0;
            if (itemRefTcc.Enabled)
            {
                foreach (var j in list)
                {
                    menuItem = new System.Windows.Forms.MenuItem(j.FlowName + " -> " + j.ModulName + " -> " + j.Name);
                    // Tag keeps the job so item_ToRefTcc can open its module and select it.
                    menuItem.Tag = j;
                    menuItem.Click += new EventHandler(item_ToRefTcc);
                    itemRefTcc.MenuItems.Add(menuItem);
                }
            }
        }

        private void loadItemArchive(ZalteVex.CData_Flow flow)
        {
            System.Windows.Forms.MenuItem menuItem;
            itemArchive.MenuItems.Clear();
            // Archives can be loaded only while the flow is checked out and has at least one
            // archive. Otherwise the submenu stays empty and disabled.
            itemArchive.Enabled = flow.IsCheckOut && flow.Archives != null && flow.Archives.Length > 0;
            if (itemArchive.Enabled)
            {
                foreach (var arch in flow.Archives)
                {
                    menuItem = new System.Windows.Forms.MenuItem(arch);
                    // The archive string serves as both caption and Tag, and item_LoadArchive
                    // passes it to CMDLoadArchive on click.
                    menuItem.Tag = arch;
                    menuItem.Click += new EventHandler(item_LoadArchive);
                    itemArchive.MenuItems.Add(menuItem);
                }
            }
        }
        #endregion
        #region XMLEditor

        /// <summary>
        /// 刷新菜单
        /// </summary>
        private void ContextMenuXMLEditor_Popup(object sender, EventArgs e)
        {
            ((System.Windows.UIElement)Global.MainForm.dockManager.ActiveDocument).Focus();
            // When no module designer is active nothing is refreshed, and the items keep the state
            // from the last popup.
            if (flow != null)
            {
                foreach (System.Windows.Forms.MenuItem item in this.MenuItems)
                {
                    if (item is ContextMenuItemXMLEditor)
                    {
                        ContextMenuItemXMLEditor cm = item as ContextMenuItemXMLEditor;
                        // Items are recognized by caption text, so changing either caption in the
                        // constructor requires the same change here.
                        if (cm.Text == "XML格式化" || cm.Text == "从选定文本建新模块")
                        {
                            // Formatting and extracting a module both change the text, so they are
                            // allowed only while the flow is checked out.
                            cm.Enabled = flow.IsCheckOut;
                        }
                    }
                }
                loadItemArchive(flow);
                loadItemRefTcc(flow);
            }
        }

        /// <summary>
        /// 从选择的文本 新建模块
        /// </summary>
        private void NewModulFromSelectedText(object sender, EventArgs e)
        {
            // The action requires a module designer in XML mode (IsShowView false) and a
            // checked-out flow. It also requires a selection that base_IsXML accepts against the
            // known job types and that is not blank.
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                if (!document.ModulDesigner.IsShowView)
                {
                    var flow = document.MDataModul.Parent.Parent;
                    if (!flow.IsCheckOut)
                    {
                        CIRMessageBox.ShowAlert("该流程未签出，不能修改");
                        return;
                    }

                    var selectmanager = document.ModulDesigner.XMLEditor.MEditor.ActiveTextAreaControl.SelectionManager;
                    var text = selectmanager.SelectedText;

                    string strErr;
                    // strErr from base_IsXML supplies the alert text.
                    if(!PubBase.base_IsXML(text,Global.ZalteVex.DataContainer_JobType.StrJobTypes,out strErr)||string.IsNullOrEmpty(text.Trim()))
                    {
                        CIRMessageBox.ShowAlert(strErr);
                        return;
                    }

                    var dlg = new NewModulFromSelectedTextDialog(flow);
                    dlg.ShowDialog();
                    if (dlg.DialogResult == false)
                    {
                        return;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(dlg.ModulName))
                        {
                            CIRMessageBox.ShowAlert("请输入模块名称");
                            return;
                        }
                        else
                        {
                            var modulname = dlg.ModulName;
                            // Names longer than 30 as measured by GetLength are rejected, and the
                            // message reports the limit in bytes.
                            if (modulname.GetLength() > 30)
                            {
                                CIRMessageBox.ShowAlert(string.Format("模块名称长度不能大于{0}字节", 30));
                                return;
                            }
                            // The request buffer for this call is shared, so it is cleared first
                            // to keep fields from an earlier request from being sent.
                            CIRComm.CommInfo.mSendInfo2720.clear();
                            CIRComm.CommInfo.mSendInfo2720.svrname = flow.Parent.Parent.CtlNode.Name;
                            CIRComm.CommInfo.mSendInfo2720.appname = flow.Parent.Parent.AppName;
                            CIRComm.CommInfo.mSendInfo2720.flowname = flow.FlowName;
                            CIRComm.CommInfo.mSendInfo2720.svrid = flow.Parent.Parent.CtlNode.CtlID;
                            CIRComm.CommInfo.mSendInfo2720.appid = flow.Parent.Parent.AppID;
                            CIRComm.CommInfo.mSendInfo2720.flowid = flow.FlowID;
                            CIRComm.CommInfo.mSendInfo2720.modulname = modulname;
                            CIRComm.CommInfo.mSendInfo2720.uniqueid = FensaNia.CIRGlobal.UniqueID;

                            // The server must accept the new module name before anything changes
                            // locally. On failure its retmsg is shown and the editor text is left
                            // as it was.
                            CIRComm.CIRAdapters.MAdapter2720.Run();
                            if (CIRComm.CommInfo.mRecvInfo2720.XYM != CIRComm.ERetCode.success)
                            {
                                CIRMessageBox.ShowError(CIRComm.CommInfo.mRecvInfo2720.retmsg);
                                return;
                            }

                            // The selection is replaced by an include element naming the new
                            // module, which is how the relation menu's sub-module item finds that
                            // module by name.
                            System.Text.StringBuilder strbuilder = new System.Text.StringBuilder();
                            strbuilder.Append("<include> \r\n");
                            strbuilder.Append("<name>" + modulname + "</name> \r\n");
                            strbuilder.Append("</include> \r\n");
                            selectmanager.ReplaceSelectedText(strbuilder.ToString());

                            // The module is created in the flow's module container only after the
                            // server call and the text replacement.
                            var modulNew = flow.DataContainer_Modul.Create(modulname);
                            if(modulNew == null)
                            {
                                CIRMessageBox.ShowError("新增模块失败");
                                return;
                            }
                            strbuilder = new System.Text.StringBuilder();
                            strbuilder.Append("<!--************************************************************* \r\n");
                            strbuilder.Append("  BRABELIX技术平台流程模块文件 \r\n");
                            strbuilder.Append("     工程名称：" + modulNew.AppName + "\r\n");
                            strbuilder.Append("     流程名称: " + modulNew.FlowName + "\r\n");
                            strbuilder.Append("     模块名称: " + modulNew.ModulName + "\r\n");
                            strbuilder.Append("                                                             \r\n");
                            strbuilder.Append("*****************************************************************-->\r\n");
                            // The selected text is wrapped in a serial root with generated begin
                            // and end jobs. For the module name "calc" these are calc_rootnode,
                            // calc_beginjob and calc_endjob.
                            strbuilder.Append(@"<serial>
  <name>" + modulname + @"_rootnode</name>
  <begin>
     <name>" + modulname + @"_beginjob</name>
  </begin>
" + text + @"
  <end>
     <name>" + modulname + @"_endjob</name>
  </end>
</serial>
");

                            // Finds the designer document for the new module and fills its editor
                            // with the formatted XML. The same text is then copied into XMLString
                            // so the model and the editor hold identical content.
                            var doc = Global.MainForm.MAvalonDockCtl.FindDocumentContentModulDesignerByModulObject(modulNew);
                            doc.ModulDesigner.XMLEditor.MEditor.Text = Global.ZalteVex.CIRCompile.FormatXML(strbuilder.ToString());
                            modulNew.XMLString = doc.ModulDesigner.XMLEditor.MEditor.Text;
                            modulNew.Desc = dlg.ModulDesc.Trim();
                        }
                    }
                }
            }
        }

        private void item_LoadArchive(object sender, EventArgs e)
        {
            var menuItem = sender as System.Windows.Forms.MenuItem;
            if(menuItem != null)
            {
                // Tag holds the archive name stored by loadItemArchive.
                var arc = menuItem.Tag.ToString();
                Commands.CMDLoadArchive.Run(arc);
            }
        }

        private void item_ToRefTcc(object sender,EventArgs e)
        {
            var menuItem = sender as System.Windows.Forms.MenuItem;
            if(menuItem != null)
            {
                var job = menuItem.Tag as ZalteVex.CData_Job;
                if(job != null)
                {
                    // Opens the designer for the referencing job's module, which is the job's
                    // grandparent. It then selects the job with the same name in that document's
                    // module and scrolls the relation view to it.
                    var document = Global.MainForm.MAvalonDockCtl.ShowModulDesignerJobRelation(job.Parent.Parent);
                    document.MDataModul.DataContainer_Job.SelectedJob = document.MDataModul.DataContainer_Job.GetByName(job.Name);
                    document.ModulDesigner.RelationForm.ScrollToSelected();
                }
            }
        }

        private void item_XMLCompile(object sender, EventArgs e)
        {
            // This and the next three handlers forward to shared commands without arguments.
            Commands.CMDCompileFlow.Run();
        }

        private void item_XMLPublish(object sender, EventArgs e)
        {
            Commands.CMDPublishFlow.Run();
        }

        private void item_XMLCheckin(object sender, EventArgs e)
        {
            Commands.CMDFlowCheckInFromRelation.Run();
        }

        private void item_XMLCheckout(object sender, EventArgs e)
        {
            Commands.CMDFlowCheckOutFromRelation.Run();
        }

        private void item_XMLFormart(object sender, EventArgs e)
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                var document = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                // Formatting is skipped silently in view mode or when the flow is not checked out.
                if (!document.ModulDesigner.IsShowView && document.MDataModul.Parent.Parent.IsCheckOut)
                {
                    var content = Global.ZalteVex.CIRCompile.FormatXML(document.ModulDesigner.XMLEditor.MEditor.Text);
                    // Uses the whole-document length, so the replace below covers the text from
                    // position 0 to the end.
                    var count = document.ModulDesigner.XMLEditor.MEditor.Text.Length;

                    // The job at the cursor is remembered before the text is replaced and jumped
                    // to afterwards, so the view stays on the same job after formatting.
                    var strJobname = document.ModulDesigner.XMLEditor.GetCurrJobName();
                    document.ModulDesigner.XMLEditor.MEditor.ActiveTextAreaControl.Document.Replace(0, count, content);

                    document.ModulDesigner.XMLEditor.GotoForJobName(strJobname);
                }
            }
        }
        #endregion
    }
}
