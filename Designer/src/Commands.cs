/*
 * Gathers the designer's command objects in one static registry and defines a base command that
 * shows a busy text in the main form's status bar around its work, followed by commands for
 * docking and for the module XML text editor. The select-all, copy, cut, delete, paste, undo and
 * redo commands check that the active dock document is a DocumentContentModulDesigner in text
 * mode, then send a key chord to its ICSharpCode text area. Longer operations override
 * RunWithReport, so DoReportWork brackets them with the wait text. XML formatting and module
 * extraction also require the owning flow container to be checked out. The find and replace
 * commands copy the find-and-replace panel's settings into their own CtlSearchAndReplace on every
 * run, then pass the search text to the toolbar search combo box.
 */
using System;
using FensaNia;

namespace Designer
{
    /// <summary>
    /// Each field is initialized once, when the class is first touched, so every reference to a
    /// given field reaches the same command object. State in instance fields, such as the
    /// CtlSearchAndReplace inside the find and replace commands, persists across runs. None of
    /// these fields is readonly, so assigning a new object to one replaces that shared instance for
    /// all later readers.
    /// </summary>
    public static class Commands
    {								
        public static ShowResourceTreeCommand CMDShowResourceTree = new ShowResourceTreeCommand();
        public static SplitCodoFormCommand CMDSplitCodoForm = new SplitCodoFormCommand();
        public static ShowErrMsgFormCommand CMDShowErrMsgForm = new ShowErrMsgFormCommand();
        public static ShowSearchResultFormCommand CMDShowSearchResultForm = new ShowSearchResultFormCommand();
        public static ShowNodeBoxCommand CMDShowNodeBox = new ShowNodeBoxCommand();
                public static ShowPropertyFormCommand CMDShowPropertyForm = new ShowPropertyFormCommand();
        public static ShowModulPropertyFormCommand CMDShowModulPropertyForm = new ShowModulPropertyFormCommand();
        public static ShowFlowPropertyFormCommand CMDShowFlowPropertyForm = new ShowFlowPropertyFormCommand();

        public static GoToModulLineCommand CMDGoToModulLine =  new GoToModulLineCommand();
        public static CompileModulTreeToCodeCommand CMDCompileModulTreeToCode = new CompileModulTreeToCodeCommand();

        public static ShowTccVariableCommand CMDShowTccVariable = new ShowTccVariableCommand();
        public static ShowAppVariableCommand CMDShowAppVariable = new ShowAppVariableCommand();
        public static ShowModulDesignerCommand CMDShowModulDesigner = new ShowModulDesignerCommand();

                public static ShowModulJobRelationCommand CMDShowModulJobRelation = new ShowModulJobRelationCommand();
        public static ShowModulXmlEditorCommand CMDShowModulXmlEditor = new ShowModulXmlEditorCommand();
        public static ShowDockFormListDialogCommand CMDShowDockFormListDialog = new ShowDockFormListDialogCommand();
        public static ShowMainToolBarCommand CMDShowMainToolBar = new ShowMainToolBarCommand();
        public static ShowStatusBarCommand CMDShowStatusBar = new ShowStatusBarCommand();
                public static ShowRunTaskFormCommand CMDShowRunTaskForm = new ShowRunTaskFormCommand();
        public static RelationGraphToDoneJobRefCommand CMDRelationGraphToDoneJobRef = new RelationGraphToDoneJobRefCommand();
        public static DeleteResCommand CMDDeleteRes = new DeleteResCommand();
        public static DeleteOneJobCommand CMDDeleteOneJob = new DeleteOneJobCommand();
        public static DeleteOneJobWithEmptyGroupCommand CMDDeleteOneJobWithEmptyGroup = new DeleteOneJobWithEmptyGroupCommand();

        public static NewItemFlowCommand CMDNewItemFlow = new NewItemFlowCommand();
        public static NewItemSubFlowCommand CMDNewItemSubFlow = new NewItemSubFlowCommand();
        public static NewItemTimerCommand CMDNewItemTimer = new NewItemTimerCommand();
        public static NewItemModulCommand CMDNewItemModul = new NewItemModulCommand();
        public static NewItemJobCommand CMDNewItemJob = new NewItemJobCommand();

        public static NewFlowCommand CMDNewFlow = new NewFlowCommand();
        public static NewTimerCommand CMDNewTimer = new NewTimerCommand();
        public static DeleteFlowCommand CMDDeleteFlow = new DeleteFlowCommand();

        public static NewModulCommand CMDNewModul = new NewModulCommand();
        public static DeleteModulCommand CMDDeleteModul = new DeleteModulCommand();

        public static SaveDocumentCommand CMDSaveDocument = new SaveDocumentCommand();
        public static SaveAllDocumentCommand CMDSaveAllDocument = new SaveAllDocumentCommand();
        public static CloseOneDocumentCommand CMDCloseOneDocument = new CloseOneDocumentCommand();
        public static CloseAllDocumentCommand CMDCloseAllDocument = new CloseAllDocumentCommand();
        
        public static RelationAndTreeToSelectedCommand CMDRelationAndTreeToSelected = new RelationAndTreeToSelectedCommand();
        public static ModulToResourceTreeCommand CMDModulToResourceTree = new ModulToResourceTreeCommand();

        public static OutputExcelCommand CMDOutputExcelCommand = new OutputExcelCommand();
        public static InputExcelCommand CMDInputExcelCommand = new InputExcelCommand();
        public static ShowFlowCompileInfoCommand CMDShowFlowCompileInfo = new ShowFlowCompileInfoCommand();

                public static DesignerToMonitorCommand CMDDesignerToMonitor = new DesignerToMonitorCommand();
        public static DesignerToAdminCommand CMDDesignerToAdmin = new DesignerToAdminCommand();
        public static DesignerReloginCommand CMDDesignerRelogin = new DesignerReloginCommand();
        public static DesignerLoginOffCommand CMDDesignerLoginOff = new DesignerLoginOffCommand();

        public static DesignerQuitCommand CMDDesignerQuit = new DesignerQuitCommand();

        /// <summary>
        /// Field names do not always match class names: CMDLoadArchive holds a
        /// FlowLoadArchiveCommand and CMDPublishFlow holds a FlowPublishCommand, so search by type
        /// as well as by field name.
        /// </summary>
        public static FlowLoadArchiveCommand CMDLoadArchive = new FlowLoadArchiveCommand();
        public static CompileFlowCommand CMDCompileFlow = new CompileFlowCommand();
        public static FlowPublishCommand CMDPublishFlow = new FlowPublishCommand();
        public static FlowCheckInCommand CMDFlowCheckIn = new FlowCheckInCommand();
        public static FlowCheckInFromRelationCommand CMDFlowCheckInFromRelation = new FlowCheckInFromRelationCommand();
        public static FlowCheckOutCommand CMDFlowCheckOut = new FlowCheckOutCommand();
        public static CopyFlowCommand CMDCopyFlowCommand = new CopyFlowCommand();
        public static ImportJobCommand CMDImportJobCommand = new ImportJobCommand();
        public static FlowCheckOutFromRelationCommand CMDFlowCheckOutFromRelation =new FlowCheckOutFromRelationCommand();
        public static AllFlowCheckInCommand CMDAllFlowCheckIn = new AllFlowCheckInCommand();

        /// <summary>
        /// TextEditorRepealCommand sends Ctrl+Z and TextEditorPlastCommand sends Ctrl+V to the text
        /// area; their Run methods are below.
        /// </summary>
        public static TextEditorRepealCommand CMDTextEditorRepeal = new TextEditorRepealCommand();
        public static TextEditorRedoCommand CMDTextEditorRedo = new TextEditorRedoCommand();
        public static TextEditorCutCommand CMDTextEditorCut = new TextEditorCutCommand();
        public static TextEditorCopyCommand CMDTextEditorCopy = new TextEditorCopyCommand();
        public static TextEditorPlastCommand CMDTextEditorPlast = new TextEditorPlastCommand();
        public static TextEditorDeleteCommand CMDTextEditorDelete = new TextEditorDeleteCommand();
        public static TextEditorAllSelectCommand CMDTextEditorAllSelect = new TextEditorAllSelectCommand();

        public static OpenFormTextEditorSearchAndReplaceCommand CMDOpenFormTextEditorSearchAndReplace = new OpenFormTextEditorSearchAndReplaceCommand();
        public static TextEditorFindNextCommand CMDTextEditorFindNext = new TextEditorFindNextCommand();
        /// <summary>
        /// The field named ReplaceNext holds a TextEditorReplaceCommand, whose RunWithReport calls
        /// Replace on its own CtlSearchAndReplace.
        /// </summary>
        public static TextEditorReplaceCommand CMDTextEditorReplaceNext = new TextEditorReplaceCommand();
        public static TextEditorReplaceAllCommand CMDTextEditorReplaceAll = new TextEditorReplaceAllCommand();

        public static TextEditorNewModulFromSelectedTextCommand CMDTextEditorNewModulFromSelectedText = new TextEditorNewModulFromSelectedTextCommand();
        public static TextEditorAutoWrapCommand CMDTextEditorAutoWrap = new TextEditorAutoWrapCommand();
        public static TextEditorFormatXMLCommand CMDTextEditorFormatXML = new TextEditorFormatXMLCommand();

        /// <summary>
        /// Of these docking commands, four show an information box from Run and
        /// DockTabbedRelyCommand has an empty Run.
        /// </summary>
        public static DockFloatCommand CMDDockFloat = new DockFloatCommand();
        public static DockRelyCommand CMDDockRely = new DockRelyCommand();
        public static DockTabbedRelyCommand CMDDockTabbedRely = new DockTabbedRelyCommand();
        public static DockAutoHideCommand CMDDockAutoHide = new DockAutoHideCommand();
        public static DockHideCommand CMDDockHide = new DockHideCommand();
        
        public static ShowHelpIndexCommand CMDShowHelpIndexCommand  = new ShowHelpIndexCommand();
		public static ShowUseHelpCommand CMDShowUseHelpCommand  = new ShowUseHelpCommand();
        public static ShowHelpGuideCommand CMDShowHelpGuideCommand = new ShowHelpGuideCommand();
        public static ShowSysAboutCommand CMDShowSysAboutCommand = new ShowSysAboutCommand();
        public static ShowAlterPasswordCommand CMDShowAlterPassword = new ShowAlterPasswordCommand();
        public static ShowMessagePopupCommand CMDShowMessagePopup = new ShowMessagePopupCommand();
              
        public static ShowWeChatRegisterCommand CMDShowWeChatRegister = new ShowWeChatRegisterCommand();

        public static SystemReLoginCommand CMDSystemReLogin = new SystemReLoginCommand();
        public static SystemLoginoffCommand CMDSystemLoginoff = new SystemLoginoffCommand();
        public static SystemCloseCommand CMDSystemClose = new SystemCloseCommand();

        public static ResourceTreeRefreshCommand CMDResourceTreeRefresh = new ResourceTreeRefreshCommand();
        public static ResourceTreeRootNodeExpandCommand CMDResourceTreeRootNodeExpand = new ResourceTreeRootNodeExpandCommand();
        public static ResourceTreeRootNodeCollpseCommand CMDResourceTreeRootNodeCollpse = new ResourceTreeRootNodeCollpseCommand();
        public static ResourceTreeSelectedNodeExpandCommand CMDResourceTreeSelectedNodeExpand = new ResourceTreeSelectedNodeExpandCommand();
        public static ResourceTreeSelectedNodeCollpseCommand CMDResourceTreeSelectedNodeCollpse = new ResourceTreeSelectedNodeCollpseCommand();


    }
    /// <summary>
    /// Base for the commands in this file. Subclasses either override Run directly, or override
    /// RunWithReport, which in the shown code is reached only through DoReportWork, between setting
    /// and clearing the status-bar wait text. SelectedTcc gives static access to the current flow
    /// container.
    /// </summary>
    public class DesignerCommand : CIRUI.AbstractCommand
    {
        /// <summary>
        /// Default status-bar text, used when a subclass does not assign WaitText. The formatting
        /// and module-creation commands replace it in their constructors, while the two replace
        /// commands keep this default.
        /// </summary>
        private string mWaitText = "正在执行...";

        /// <summary>
        /// Write-only, so subclasses can set the text, normally in their constructor, before any
        /// DoReportWork call reads it.
        /// </summary>
        protected string WaitText
        {
            set { mWaitText = value; }
        }
        /// <summary>
        /// Empty default: a subclass that overrides neither this nor Run makes DoReportWork show
        /// and clear the wait text with no work in between.
        /// </summary>
        protected virtual void RunWithReport()
        {
                    }

        /// <summary>
        /// Runs the subclass work synchronously between SetWaitText and Reset on the main form's
        /// status bar. There is no try/finally, so Reset runs only when RunWithReport returns
        /// normally; an exception leaves the wait text in place.
        /// </summary>
        protected override void DoReportWork()
        {
           //begin waiting
            Global.MainForm.MStatusBar.SetWaitText(mWaitText);
            // Each of the two Sleep calls blocks the calling thread for 100 ms, so every report
            // run takes at least 200 ms beyond the work itself.
            System.Threading.Thread.Sleep(100);
            RunWithReport();
            System.Threading.Thread.Sleep(100);
             //finish waiting
            Global.MainForm.MStatusBar.Reset();
           
        }

        //选中的流程数据容器对象
        public static ZalteVex.CData_Flow SelectedTcc
        {
            // Reads ActivateCData.CurrentTcc on each access. Nothing is cached here, so the value
            // follows whichever container is current at call time.
            get
            {
                return ActivateCData.CurrentTcc;
            }
        }
    }
    #region//DockSplitCommand 停靠（拆分）窗口
    public class DockSplitCommand : DesignerCommand
    {
        public override void Run()
        {
           
        }
    }
    #endregion //DockSplitCommand 停靠（拆分）窗口
    #region //DockFloatCommand 浮动窗口
    /// <summary>
    /// Run only shows an information box with a fixed message and leaves the docking state
    /// untouched. DockRelyCommand, DockAutoHideCommand and DockHideCommand below behave the same
    /// way.
    /// </summary>
    public class DockFloatCommand : DesignerCommand
    {
        public override void Run()
        {
            FensaNia.CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
    #endregion //DockFloatCommand 浮动窗口
    #region //DockRelyCommand 停靠窗口
    public class DockRelyCommand : DesignerCommand
    {
        public override void Run()
        {
             FensaNia.CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
    #endregion //DockRelyCommand 停靠窗口
    #region //DockTabbedRelyCommand 多选停靠窗口
    public class DockTabbedRelyCommand : DesignerCommand
    {
        public override void Run()
        {
        }
    }
    #endregion //DockTabbedRelyCommand 多选停靠窗口
    #region //DockAutoHideCommand 自动隐藏窗口
    public class DockAutoHideCommand : DesignerCommand
    {
        public override void Run()
        {
            FensaNia.CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
    #endregion //DockAutoHideCommand 自动隐藏窗口
    #region//DockHideCommand 隐藏窗口
    public class DockHideCommand : DesignerCommand
    {
        public override void Run()
        {
            FensaNia.CIRMessageBox.ShowInfo("此功能暂未实现");
        }
    }
    #endregion //DockHideCommand 隐藏窗口



    #region//TextEditorAllSelectCommand  全选
    /// <summary>
    /// Selects all text by sending Ctrl+A to the active text area of the module designer's XML
    /// editor, so the editor's own key bindings do the work.
    /// </summary>
    public class TextEditorAllSelectCommand : DesignerCommand
    {
        public override void Run()
        {
            // Run checks only the document type. The ModulDesigner null check and the text-mode
            // check exist only in CanExecute, so calling Run while CanExecute is false can reach a
            // null ModulDesigner.
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                ((global::ICSharpCode.TextEditor.TextEditorControlBase)((Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).ModulDesigner.XMLEditor.MEditor)).ActiveTextAreaControl.TextArea.ExecuteDialogKey(System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control);
            }
        }
        /// <summary>
        /// True only when the active dock document is a DocumentContentModulDesigner whose
        /// ModulDesigner exists and is not in view mode (IsShowView false). Any other document, or
        /// no active document, gives false.
        /// </summary>
        public override bool CanExecute 
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null && !descDocument.ModulDesigner.IsShowView)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorAllSelectCommand  全选

    #region//TextEditorAutoWrapCommand 自动换行
    /// <summary>
    /// Run only shows an information box, yet CanExecute uses the same text-mode gate as the
    /// key-sending commands, so it can report true.
    /// </summary>
    public class TextEditorAutoWrapCommand : DesignerCommand
    {
        public override void Run()
        {
             FensaNia.CIRMessageBox.ShowInfo("此功能暂未实现");
        }
        public override bool CanExecute
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null && !descDocument.ModulDesigner.IsShowView)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorAutoWrapCommand 自动换行

    #region//TextEditorCopyCommand 复制选中的内容
    /// <summary>
    /// Copies the selection by sending Ctrl+C to the text area, leaving clipboard handling to the
    /// editor control.
    /// </summary>
    public class TextEditorCopyCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                ((global::ICSharpCode.TextEditor.TextEditorControlBase)((Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).ModulDesigner.XMLEditor.MEditor)).ActiveTextAreaControl.TextArea.ExecuteDialogKey(System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control);
            }
        }
        /// <summary>
        /// Same gate as TextEditorAllSelectCommand.CanExecute: a module designer document that
        /// exists and is in text mode.
        /// </summary>
        public override bool CanExecute 
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null && !descDocument.ModulDesigner.IsShowView)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorCopyCommand 复制选中的内容

    #region//TextEditorCutCommand 剪切选中的内容
    /// <summary>
    /// Cuts the selection by sending Ctrl+X to the text area; it uses the same document-type-only
    /// check in Run as the other key commands.
    /// </summary>
    public class TextEditorCutCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                ((global::ICSharpCode.TextEditor.TextEditorControlBase)((Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).ModulDesigner.XMLEditor.MEditor)).ActiveTextAreaControl.TextArea.ExecuteDialogKey(System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control);
            }
        }
        public override bool CanExecute 
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null && !descDocument.ModulDesigner.IsShowView)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorCutCommand 剪切选中的内容

    #region//TextEditorDeleteCommand 删除选中的内容
    /// <summary>
    /// Sends the Delete key without modifiers, so the text area's own Delete handling decides what
    /// is removed.
    /// </summary>
    public class TextEditorDeleteCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                ((global::ICSharpCode.TextEditor.TextEditorControlBase)((Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).ModulDesigner.XMLEditor.MEditor)).ActiveTextAreaControl.TextArea.ExecuteDialogKey(System.Windows.Forms.Keys.Delete);
            }
        }
        public override bool CanExecute 
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null && !descDocument.ModulDesigner.IsShowView)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorDeleteCommand 删除选中的内容
    #region//TextEditorFormatXMLCommand 格式化XMl文件
    /// <summary>
    /// Reformats the whole XML text of the active module designer through CIRCompile.FormatXML. The
    /// work runs in RunWithReport, so it appears under this command's own wait text.
    /// </summary>
    public class TextEditorFormatXMLCommand : DesignerCommand
    {
        public TextEditorFormatXMLCommand()
        {
            // Set once here and read by DoReportWork on every run of this instance.
            WaitText = "正在格式化文档...";
        }
        /// <summary>
        /// Formats the text, measures the old text, records the current job, replaces the whole
        /// document and then returns to that job. GetCurrJobName must run before Replace, because
        /// afterwards the document holds the new text.
        /// </summary>
        protected override void RunWithReport()
        {
           if(Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                
                 DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                 // Requires text mode and a checked-out container, reached as
                 // MDataModul.Parent.Parent; otherwise it returns silently. Unlike CanExecute, it
                 // does not test ModulDesigner for null.
                 if (!descDocument.ModulDesigner.IsShowView && descDocument.MDataModul.Parent.Parent.IsCheckOut)
                {
                    // The formatted text is built from the current editor text before anything in
                    // the document changes.
                    string content = Global.ZalteVex.CIRCompile.FormatXML((descDocument.ModulDesigner.XMLEditor.MEditor as global::ICSharpCode.TextEditor.TextEditorControl).Text);

                    // Length of the unformatted text, taken before the replace. Replace(0, length,
                    // content) then swaps the entire document in one edit; for example, 120
                    // original characters are replaced by 150 formatted ones.
                    int length = (descDocument.ModulDesigner.XMLEditor.MEditor as global::ICSharpCode.TextEditor.TextEditorControl).Text.Length;

                    // Captured while the caret still sits in the old text. GotoForJobName below
                    // uses this name after the replace has moved every offset.
                    string currJob = descDocument.ModulDesigner.XMLEditor.GetCurrJobName();

                    ((global::ICSharpCode.TextEditor.TextEditorControlBase)descDocument.ModulDesigner.XMLEditor.MEditor).ActiveTextAreaControl.Document.Replace(0, length, content);

                    descDocument.ModulDesigner.XMLEditor.GotoForJobName(currJob);
                }
            }
        }
        /// <summary>
        /// Returns false when the container is not checked out, even in text mode. The check-out
        /// test comes before the IsShowView test.
        /// </summary>
        public override bool CanExecute
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null)
                    {
                        if (!descDocument.MDataModul.Parent.Parent.IsCheckOut)
                        {
                            return false;
                        }
                        if (!descDocument.ModulDesigner.IsShowView)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorFormatXMLCommand 格式化XMl文件
    #region//TextEditorNewModulFromSelectedTextCommand 从选中的文本新建模块
    /// <summary>
    /// Moves the selected XML of a module into a new module and leaves an include element in its
    /// place. The new module is registered on the server through the 2720 adapter, created locally,
    /// and given a generated XML text in its own designer.
    /// </summary>
    public class TextEditorNewModulFromSelectedTextCommand : DesignerCommand
    {
        public TextEditorNewModulFromSelectedTextCommand()
        {
            // Wait text shown in the status bar while RunWithReport runs.
            WaitText = "正在创建模块...";
        }
        /// <summary>
        /// The order is: check text mode and check-out, validate the selection, ask for a name and
        /// description, create the module on the server, replace the selection, create it locally,
        /// and fill its editor. Any failed step shows a message and returns.
        /// </summary>
        protected override void RunWithReport()
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {

                DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                // Text mode only. In view mode the method returns without any message.
                if (!descDocument.ModulDesigner.IsShowView)
                {
                    //获取当前模块
                    ZalteVex.CData_Modul modul = descDocument.MDataModul;

                    // The flow container is two levels above the module. Its own Parent.Parent
                    // supplies the server and application data for the request below.
                    ZalteVex.CData_Flow tcc = modul.Parent.Parent;
                    // An unchecked-out container stops the run with an alert before the selection
                    // is read.
                    if(!tcc.IsCheckOut)
                    {
                        FensaNia.CIRMessageBox.ShowAlert("该容器未签出，不能修改");
                        return ;
                    }
                    //获取选中的文本
                    var selectionManager = (descDocument.ModulDesigner.XMLEditor.MEditor as global::ICSharpCode.TextEditor.TextEditorControl).ActiveTextAreaControl.SelectionManager;
                    // SelectedText from the ICSharpCode SelectionManager is the full text of the
                    // current selection.
                    string selectText = selectionManager.SelectedText;
                    string errMsg = string.Empty;
                    // base_IsXML checks the selection against StrJobTypes and fills errMsg. A
                    // whitespace-only selection is rejected as well; because of the ||, that blank
                    // test runs only after base_IsXML has returned true.
                    if (!PubBase.base_IsXML(selectText,Global.ZalteVex.DataContainer_JobType.StrJobTypes, out errMsg) || string.IsNullOrEmpty(selectText.Trim()))
                    {
                        FensaNia.CIRMessageBox.ShowAlert(errMsg);
                        return;
                    }

                    //输入模块名称
                    NewModulFromSelectedTextDialog dialog = new NewModulFromSelectedTextDialog(tcc);
                    // Modal: execution continues here only after the dialog closes.
                    dialog.ShowDialog();


                    // Only a result equal to false stops here. Any other DialogResult goes on to
                    // the name checks.
                    if (dialog.DialogResult == false)
                    {
                        return;
                    }

                    // An empty name stops the run with an alert; the name is not trimmed, so a
                    // name of spaces passes this check.
                    if (string.IsNullOrEmpty(dialog.ModulName))
                    {
                        FensaNia.CIRMessageBox.ShowAlert("请输入模块名称");
                        return;
                    }

                    string newModulName = dialog.ModulName;
                    
                    // Names whose GetLength exceeds 30 are rejected. The limit appears as a
                    // separate literal here and in the message, so both must change together.
                    if (FensaNia.Extensions.GetLength(newModulName) > 30)
                    {
                        FensaNia.CIRMessageBox.ShowAlert(string.Format("模块名称长度不能大于{0}字节", 30));
                        return;
                    }

                    //新增模块
                    CIRComm.CommInfo.mSendInfo2720.clear();
                    // Server, application and flow names come from the container and its
                    // ancestors.
                    CIRComm.CommInfo.mSendInfo2720.svrname = tcc.Parent.Parent.CtlNode.Name;
                    CIRComm.CommInfo.mSendInfo2720.appname = tcc.Parent.Parent.AppName;
                    CIRComm.CommInfo.mSendInfo2720.flowname = tcc.FlowName;

                    // The ids are sent alongside the names and are read from the same server,
                    // application and flow objects.
                    CIRComm.CommInfo.mSendInfo2720.svrid = tcc.Parent.Parent.CtlNode.CtlID;
                    CIRComm.CommInfo.mSendInfo2720.appid = tcc.Parent.Parent.AppID;
                    CIRComm.CommInfo.mSendInfo2720.flowid = tcc.FlowID;
                    CIRComm.CommInfo.mSendInfo2720.modulname = newModulName;
                    // The client's UniqueID from CIRGlobal travels with the request.
                    CIRComm.CommInfo.mSendInfo2720.uniqueid = FensaNia.CIRGlobal.UniqueID;


                    // Run sends the filled request. The answer is read from the static
                    // mRecvInfo2720, not from a return value.
                    CIRComm.CIRAdapters.MAdapter2720.Run();

                    // On any code other than success, the server's retmsg is shown, and nothing in
                    // the editor or local data has changed yet.
                    if (CIRComm.CommInfo.mRecvInfo2720.XYM != CIRComm.ERetCode.success)
                    {
                        FensaNia.CIRMessageBox.ShowError(CIRComm.CommInfo.mRecvInfo2720.retmsg);
                        return;
                    }

                    //替换选中的文本为 <include> <name>模块名称</name> </include>
                    string newXmlIncludeStr = "<include> \r\n" +
                        "<name>" + newModulName + "</name> \r\n" +
                        "</include> \r\n";

                    // The selection becomes an include element naming the new module; for "M1" the
                    // text is "<include> \r\n<name>M1</name> \r\n</include> \r\n". This runs
                    // before the local Create, so when Create returns null the selection has
                    // already been replaced.
                    selectionManager.ReplaceSelectedText(newXmlIncludeStr);

                    //创建新的模块
                    ZalteVex.CData_Modul newModul = tcc.DataContainer_Modul.Create(newModulName);

                    // A null result from Create stops the run after the 2720 request has already
                    // succeeded.
                    if (newModul == null)
                    {
                        FensaNia.CIRMessageBox.ShowError("新增模块失败");
                        return;
                    }

                    // Builds the new module's XML: a header comment with application, flow and
                    // module names, where the flow label comes from
                    // tcc.MFlowType.GetDescription(). Then comes a serial element that wraps the
                    // selected text between a begin job and an end job. For "M1" the generated
                    // names are M1_rootnode, M1_beginjob and M1_endjob.
                    string newXMLStr = "<!--************************************************************* \r\n" +
                         "  BRABELIX技术平台模块文件 \r\n" +
                         "     工程名称：" + newModul.AppName + "\r\n" +
                         string.Format("     {0}名称: " + newModul.FlowName + "\r\n",tcc.MFlowType.GetDescription()) +
                         "     模块名称: " + newModul.ModulName + "\r\n" +
                         "                                                             \r\n" +
                         "*****************************************************************-->\r\n" +
                         "<serial>\r\n" +
                              "  <name>" + newModulName + "_rootnode</name>\r\n" +
                              "  <begin>\r\n" +
                              "     <name>" + newModulName + "_beginjob</name>\r\n" +
                              "  </begin>\r\n" +
                              selectText + "\r\n" +
                              "  <end>\r\n" +
                              "     <name>" + newModulName + "_endjob</name>\r\n" +
                              "  </end>\r\n" +
                              "</serial>\r\n";

                    //设置新模块的文本
                    DocumentContentModulDesigner newDocModul = Global.MainForm.MAvalonDockCtl.FindDocumentContentModulDesignerByModulObject(newModul);
                    (newDocModul.ModulDesigner.XMLEditor.MEditor as global::ICSharpCode.TextEditor.TextEditorControl).Text = Global.ZalteVex.CIRCompile.FormatXML(newXMLStr);
                    // XMLString is read back from the editor after the formatted text is assigned,
                    // so the data object and the editor hold the same formatted string.
                    newModul.XMLString = (newDocModul.ModulDesigner.XMLEditor.MEditor as global::ICSharpCode.TextEditor.TextEditorControl).Text;
                    // The description is trimmed before it is stored, while the module name was
                    // used exactly as entered.
                    newModul.Desc = dialog.ModulDesc.Trim();

                }
            }
        }
        /// <summary>
        /// Requires a checked-out container, text mode and a selection that passes base_IsXML.
        /// Unlike RunWithReport, it does not reject a whitespace-only selection, and it discards
        /// errMsg.
        /// </summary>
        public override bool CanExecute
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null)
                    {
                        if(!descDocument.MDataModul.Parent.Parent.IsCheckOut)
                        {
                            return false;
                        }
                        if (!descDocument.ModulDesigner.IsShowView)
                        {
                            // The selection is validated again on every CanExecute query, so the
                            // cost of base_IsXML grows with the selected text.
                            var selectionManager = (descDocument.ModulDesigner.XMLEditor.MEditor as global::ICSharpCode.TextEditor.TextEditorControl).ActiveTextAreaControl.SelectionManager;
                            string selectText = selectionManager.SelectedText;
                            string errMsg = string.Empty;
                            return PubBase.base_IsXML(selectText, Global.ZalteVex.DataContainer_JobType.StrJobTypes, out errMsg);
                        }
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorNewModulFromSelectedTextCommand 从选中的文本新建模块
    #region//TextEditorPlastCommand 从剪切板粘贴内容
    /// <summary>
    /// Pastes by sending Ctrl+V to the text area; the editor control reads the clipboard.
    /// </summary>
    public class TextEditorPlastCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                ((global::ICSharpCode.TextEditor.TextEditorControlBase)((Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).ModulDesigner.XMLEditor.MEditor)).ActiveTextAreaControl.TextArea.ExecuteDialogKey(System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control);
            }
        }
        /// <summary>
        /// Same text-mode gate as the other key-sending commands.
        /// </summary>
        public override bool CanExecute 
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null && !descDocument.ModulDesigner.IsShowView)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorPlastCommand 从剪切板粘贴内容

    #region//TextEditorRedoCommand 重做上次操作
    /// <summary>
    /// Redoes by sending Ctrl+Y, so redo follows the editor control's own undo stack.
    /// </summary>
    public class TextEditorRedoCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                ((global::ICSharpCode.TextEditor.TextEditorControlBase)((Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).ModulDesigner.XMLEditor.MEditor)).ActiveTextAreaControl.TextArea.ExecuteDialogKey(System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control);
            }
        }
        /// <summary>
        /// Same gate as TextEditorAllSelectCommand.CanExecute.
        /// </summary>
        public override bool CanExecute 
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null && !descDocument.ModulDesigner.IsShowView)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorRedoCommand 重做上次操作

    #region//TextEditorRepealCommand 撤销上次操作
    /// <summary>
    /// Undoes by sending Ctrl+Z to the text area, using the editor control's undo stack.
    /// </summary>
    public class TextEditorRepealCommand : DesignerCommand
    {
        public override void Run()
        {
            if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
            {
                ((global::ICSharpCode.TextEditor.TextEditorControlBase)((Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner).ModulDesigner.XMLEditor.MEditor)).ActiveTextAreaControl.TextArea.ExecuteDialogKey(System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control);
            }
        }
        /// <summary>
        /// Same gate as TextEditorAllSelectCommand.CanExecute.
        /// </summary>
        public override bool CanExecute 
        {
            get
            {
                if (Global.MainForm.dockManager.ActiveDocument is DocumentContentModulDesigner)
                {
                    DocumentContentModulDesigner descDocument = Global.MainForm.dockManager.ActiveDocument as DocumentContentModulDesigner;
                    if (descDocument.ModulDesigner != null && !descDocument.ModulDesigner.IsShowView)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
    #endregion //TextEditorRepealCommand 撤销上次操作

    #region//TextEditorFindNextCommand 查找下一个
    /// <summary>
    /// Searches with the options entered in the find-and-replace panel and records the search text
    /// in the toolbar combo box.
    /// </summary>
    public class TextEditorFindNextCommand : DesignerCommand
    {
        /// <summary>
        /// One instance per command object. Through the static field in Commands it is reused on
        /// every run, and each setting is overwritten before Find.
        /// </summary>
        CtlSearchAndReplace mCtlSearchAndReplace = new CtlSearchAndReplace();

        /// <summary>
        /// Overrides Run directly, so unlike the replace commands no status-bar wait text surrounds
        /// the search.
        /// </summary>
        public override void Run()
        {
            // Null or empty search text stops the run before any setting is copied.
            if (string.IsNullOrEmpty(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent))
            {
                FensaNia.CIRMessageBox.ShowInfo("请输入需要查询的内容");
                return;
            }
            mCtlSearchAndReplace.LookFor = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent;
            // SearchGroup from the panel becomes MDealRange, which selects the range the search
            // covers.
            mCtlSearchAndReplace.MDealRange = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.SearchGroup;
            mCtlSearchAndReplace.MatchCase = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.MatchCase;
            mCtlSearchAndReplace.MatchWholeWordOnly = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.MatchWholeWordOnly;
            // Find runs with the four settings just copied; case and whole-word options come from
            // the same panel.
            mCtlSearchAndReplace.Find();
            // AddKey receives the search text only after Find has run.
            if (!string.IsNullOrEmpty(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent))
            {
                Global.MainForm.MDesignerToolBarContainer.MCIRMainToolBar1.MSearchComboBox.AddKey(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent);
            }
        }
    }
    #endregion //TextEditorFindNextCommand 查找下一个

    #region//TextEditorReplaceCommand 替换当前的文本
    /// <summary>
    /// Replaces the current match using the panel's search text, options and replacement text.
    /// </summary>
    public class TextEditorReplaceCommand : DesignerCommand
    {
        CtlSearchAndReplace mCtlSearchAndReplace = new CtlSearchAndReplace();

        /// <summary>
        /// Overrides RunWithReport, and no constructor here sets WaitText, so the default wait text
        /// is shown.
        /// </summary>
        protected override void RunWithReport()
        {
            // LookFor is assigned before the empty check, so after an empty-input run the field
            // keeps that empty value until the next run overwrites it.
            mCtlSearchAndReplace.LookFor = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent;

            if (string.IsNullOrEmpty(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent))
            {
                FensaNia.CIRMessageBox.ShowInfo("请输入需要替换的内容");
                return;
            }
            mCtlSearchAndReplace.MDealRange = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.SearchGroup;
            mCtlSearchAndReplace.MatchCase = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.MatchCase;
            mCtlSearchAndReplace.MatchWholeWordOnly = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.MatchWholeWordOnly;
            // ReplaceContent is not checked, so an empty replacement is passed through as given.
            mCtlSearchAndReplace.ReplaceString = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.ReplaceContent;

            // Replace acts with the settings copied above, including the search range.
            mCtlSearchAndReplace.Replace();

            // The search text goes to the toolbar combo box only after the replacement has run.
            if (!string.IsNullOrEmpty(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent))
            {
                Global.MainForm.MDesignerToolBarContainer.MCIRMainToolBar1.MSearchComboBox.AddKey(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent);
            }
        }
    }
    #endregion //TextEditorReplaceCommand 替换当前的文本

    #region//TextEditorReplaceAllCommand 替换所有
    /// <summary>
    /// Same flow as TextEditorReplaceCommand, but ends with ReplaceAll instead of Replace.
    /// </summary>
    public class TextEditorReplaceAllCommand : DesignerCommand
    {
        CtlSearchAndReplace mCtlSearchAndReplace = new CtlSearchAndReplace();
        /// <summary>
        /// Runs under the default wait text, because this class does not set WaitText.
        /// </summary>
        protected override void RunWithReport()
        {
            mCtlSearchAndReplace.LookFor = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent;

            if (string.IsNullOrEmpty(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent))
            {
                FensaNia.CIRMessageBox.ShowInfo("请输入需要替换的内容");
                return;
            }
            mCtlSearchAndReplace.MDealRange = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.SearchGroup;
            mCtlSearchAndReplace.MatchCase = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.MatchCase;
            mCtlSearchAndReplace.MatchWholeWordOnly = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.MatchWholeWordOnly;
            mCtlSearchAndReplace.ReplaceString = Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.ReplaceContent;

            // ReplaceAll uses the same range, case, whole-word and replacement settings copied
            // above.
            mCtlSearchAndReplace.ReplaceAll();
            
            if (!string.IsNullOrEmpty(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent))
            {
                Global.MainForm.MDesignerToolBarContainer.MCIRMainToolBar1.MSearchComboBox.AddKey(Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent);
            }
        }
    }
    #endregion //TextEditorReplaceAllCommand 替换所有
}
