/*
 * Builds the main window's dockable panels and opens module designer and variable editor
 * documents. It keeps the panels in step with whichever content is active. The constructor fills
 * panes of Global.MainForm and subscribes to Global.ZalteVex events, so both must already exist.
 * Module designers switch between an XML editor and a compiled relation/tree view: the tab handler
 * moves text one way and the caret the other. Closing handlers prompt the user and save through
 * adapters 2724 and 2730. Both adapters work the same way: a shared static request in
 * CIRComm.CommInfo is cleared, filled and Run, and then its reply's XYM is read. Compile-error
 * additions reopen the hidden error panel.
 */
#region

using System.Windows;
using AvalonDock;
using ZalteVex;
using FensaNia;

#endregion

namespace Designer
{
    public class AvalonDockCtl
    {
        /// <summary>
        /// This is the manager passed in, used by the active-content handlers; other members reach
        /// the same panels through Global.MainForm.dockManager.
        /// </summary>
        private DockingManager dockingManager;
        private DockableContentResourceTree mDockableContentResourceTree;
        private DockableContentNodeBox mDockableContentNodeBox;
        private DockableContentProperty mDockableContentProperty;
        private DockableContentErrMsg mDockableContentErrMsg;
        private DockableContentSearchResult mDockableContentSearchResult;
        private DockableContentFindAndReplace mDockableContentFindAndReplace;
        private DockableContentFlowCompileInfo mDockableContentFlowCompileInfo;

        public AvalonDockCtl(DockingManager dockingmanager)
        {
            dockingManager = dockingmanager;
            // Panels are created before the handlers are attached, so the handlers always find
            // them non-null.
            InitLayOut();
            dockingManager.ActiveContentChanged += dockingManager_ActiveContentChanged;
            Global.ZalteVex.DataContainer_CompileErrInfo.ListAdd += DataContainer_CompileErrInfo_ListAdd;
        }

        /// <summary>
        /// Each panel is added to a MainForm pane. The three message panels share msgPanel and
        /// start hidden, while find/replace is created but placed in no pane.
        /// </summary>
        private void InitLayOut()
        {
            mDockableContentResourceTree = new DockableContentResourceTree(Global.ZalteVex);
            Global.MainForm.treePanel.Items.Add(mDockableContentResourceTree);
            mDockableContentNodeBox = new DockableContentNodeBox(Global.ZalteVex.DataContainer_JobType.NodeJobTypeList);
            Global.MainForm.nodeBoxPanel.Items.Add(mDockableContentNodeBox);
            // The property grid starts on a placeholder object rather than with no selection.
            mDockableContentProperty = new DockableContentProperty {SelectedObject = new object()};
            Global.MainForm.propertyPanel.Items.Add(mDockableContentProperty);
            mDockableContentErrMsg = new DockableContentErrMsg();
            Global.MainForm.msgPanel.Items.Add(mDockableContentErrMsg);
            mDockableContentErrMsg.Hide();
            mDockableContentSearchResult = new DockableContentSearchResult();
            Global.MainForm.msgPanel.Items.Add(mDockableContentSearchResult);
            mDockableContentSearchResult.Hide();
            mDockableContentFlowCompileInfo = new DockableContentFlowCompileInfo();
            Global.MainForm.msgPanel.Items.Add(mDockableContentFlowCompileInfo);
            mDockableContentFlowCompileInfo.Hide();
            mDockableContentFindAndReplace = new DockableContentFindAndReplace();
        }

        /// <summary>
        /// Returns the same instance as MDockableContentFindAndReplace.
        /// </summary>
        public DockableContentFindAndReplace DocumentContentFindAndReplace
        {
            get { return mDockableContentFindAndReplace; }
        }

        /// <summary>
        /// Scans DocumentHost items in order and returns the first designer whose module is the
        /// same reference, or null. This keeps at most one designer open per module when callers go
        /// through ShowDocumentContentModulDesigner.
        /// </summary>
        public DocumentContentModulDesigner FindDocumentContentModulDesignerByModulObject(CData_Modul modul)
        {
            foreach (object obj in Global.MainForm.DocumentHost.Items)
            {
                if (obj is DocumentContentModulDesigner)
                {
                    var designer = obj as DocumentContentModulDesigner;
                    if (designer.MDataModul == modul)
                    {
                        return designer;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A null module yields null. The new designer is added to DocumentHost but not shown or
        /// activated, which is left to the caller.
        /// </summary>
        public DocumentContentModulDesigner CreateDocumentContentModulDesigner(CData_Modul modul)
        {
            if (modul != null)
            {
                var designer = new DocumentContentModulDesigner(modul);
                Global.MainForm.DocumentHost.Items.Add(designer);
                designer.Closing += designer_Closing;
                designer.ModulDesigner.TabItemChanged += ModulDesigner_TabItemChanged;
                return designer;
            }
            return null;
        }

        /// <summary>
        /// Called when a designer switches tabs. When switching to the view, the editor text is
        /// pushed into the module and recompiled; when switching to the XML editor, the editor is
        /// refreshed from the module and the caret moves to the selected job.
        /// </summary>
        private void ModulDesigner_TabItemChanged(object sender, System.EventArgs e)
        {
            if (sender is UserControlModulDesigner)
            {
                var tmp_UserControlModulDesigner = sender as UserControlModulDesigner;
                if (tmp_UserControlModulDesigner.IsShowView)
                {
                    // An empty editor never overwrites the module XML, and identical text is not
                    // reassigned.
                    if ((tmp_UserControlModulDesigner.XMLEditor.MEditor.Text != null &&
                         tmp_UserControlModulDesigner.XMLEditor.MEditor.Text != "") &&
                        tmp_UserControlModulDesigner.XMLEditor.MEditor.Text != tmp_UserControlModulDesigner.MDataModul.XMLString)
                    {
                        tmp_UserControlModulDesigner.MDataModul.XMLString = tmp_UserControlModulDesigner.XMLEditor.MEditor.Text;
                    }
                    // After compiling, the relation drawing, the tree and the total panel are
                    // rebuilt from the new tree, and the property grid shows the module's selected
                    // job.
                    Global.ZalteVex.CIRCompile.CompileModulCodeToTree(tmp_UserControlModulDesigner.MDataModul);
                    tmp_UserControlModulDesigner.RelationForm.MDrawFlow.Draw();
                    tmp_UserControlModulDesigner.TreeForm.LoadTree();
                    tmp_UserControlModulDesigner.RefreshModulTotalPanle();
                    Global.MainForm.MAvalonDockCtl.mDockableContentProperty.SelectedObject =
                        tmp_UserControlModulDesigner.MDataModul.DataContainer_Job.SelectedJob;
                    Global.MainForm.MAvalonDockCtl.mDockableContentNodeBox.IsShowNull = false;
                    // The walk starts at the first node named like the job under the caret and
                    // selects the first jnaJobNode from there on. For example, with nodes [A
                    // group, B job, C job] and the caret in A, B is selected. If no name matches,
                    // the selection is left unchanged.
                    string currJobName = tmp_UserControlModulDesigner.XMLEditor.GetCurrJobName();
                    var isStart = false;
                    var alljobs = tmp_UserControlModulDesigner.MDataModul.DataContainer_Job.AllNodes();
                    for (int i = 0; i < alljobs.Count; i++)
                    {
                        if (alljobs[i].Name == currJobName)
                        {
                            isStart = true;
                        }

                        if (isStart && alljobs[i].NodeAttr == EJobNodeAttr.jnaJobNode)
                        {
                            tmp_UserControlModulDesigner.MDataModul.DataContainer_Job.SelectedJob = alljobs[i];
                            Commands.CMDRelationAndTreeToSelected.Run();
                            return;
                        }
                        tmp_UserControlModulDesigner.TreeForm.MTreeView.RootNode.IsExpanded = true;
                    }
                    return;
                }
                // XML-editor direction: the editor reloads only when its text differs from the
                // module XML, so matching text keeps the caret.
                if (tmp_UserControlModulDesigner.XMLEditor.MEditor.Text != tmp_UserControlModulDesigner.MDataModul.XMLString)
                {
                    tmp_UserControlModulDesigner.XMLEditor.Refresh();
                }
                // In the XML editor, the property grid is cleared and the node box shows empty.
                Global.MainForm.MAvalonDockCtl.mDockableContentProperty.SelectedObject = null;
                Global.MainForm.MAvalonDockCtl.mDockableContentNodeBox.IsShowNull = true;
                if (tmp_UserControlModulDesigner.MDataModul.DataContainer_Job.SelectedJob != null)
                {
                    string JobName = tmp_UserControlModulDesigner.MDataModul.DataContainer_Job.SelectedJob.Name;
                    tmp_UserControlModulDesigner.XMLEditor.GotoForJobName(JobName);
                }
            }
        }

        public DockableContentResourceTree MDockableContentResourceTree
        {
            get { return mDockableContentResourceTree; }
        }

        public DockableContentNodeBox MDockableContentNodeBox
        {
            get { return mDockableContentNodeBox; }
        }

        public DockableContentProperty MDockableContentProperty
        {
            get { return mDockableContentProperty; }
        }

        public DockableContentErrMsg MDockableContentErrMsg
        {
            get { return mDockableContentErrMsg; }
        }

        public DockableContentSearchResult MDockableContentSearchResult
        {
            get { return mDockableContentSearchResult; }
        }

        public DockableContentFindAndReplace MDockableContentFindAndReplace
        {
            get { return mDockableContentFindAndReplace; }
        }

        public DockableContentFlowCompileInfo MDockableContentFlowCompileInfo
        {
            get { return mDockableContentFlowCompileInfo; }
        }

        public void ShowNodeBox()
        {
            mDockableContentNodeBox.Show();
        }

        public void ShowResourceTree()
        {
            mDockableContentResourceTree.Show();
        }

        public void ShowErrMsgForm()
        {
            mDockableContentErrMsg.Show();
        }

        public void ShowSearchResultForm()
        {
            mDockableContentSearchResult.Show();
        }

        public void ShowPropertyForm()
        {
            mDockableContentProperty.Show();
        }

        /// <summary>
        /// Reuses an existing designer for the module or creates one, then sets the requested mode
        /// and activates it. A new designer is shown in the dock manager before its mode is set.
        /// Returns null only when no designer is found and the module is null.
        /// </summary>
        public DocumentContentModulDesigner ShowDocumentContentModulDesigner(CData_Modul modul, bool isshowview)
        {
            DocumentContentModulDesigner designer = FindDocumentContentModulDesignerByModulObject(modul);
            if (designer == null)
            {
                designer = CreateDocumentContentModulDesigner(modul);
                if (designer != null)
                {
                    designer.Show(Global.MainForm.dockManager);
                    designer.ModulDesigner.IsShowView = isshowview;
                    designer.Activate();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                designer.ModulDesigner.IsShowView = isshowview;
                designer.Activate();
            }

            // Only the view mode needs the module compiled to a tree.
            if (designer.ModulDesigner.IsShowView)
            {
                if (Global.ZalteVex.CIRCompile.CompileModulCodeToTree(designer.MDataModul))
                {
                    designer.ModulDesigner.RelationForm.MDrawFlow.Draw();
                    designer.ModulDesigner.TreeForm.LoadTree();
                    // The root may be null after LoadTree, so it is expanded only when present.
                    if (designer.ModulDesigner.TreeForm.MTreeView.RootNode != null)
                    {
                        designer.ModulDesigner.TreeForm.MTreeView.RootNode.IsExpanded = true;
                    }
                    // Whether the drawing shows descriptions in place of names follows the
                    // toolbar's ShowDesc setting.
                    designer.ModulDesigner.RelationForm.MDrawFlow.IsShowDescriptionToName =
                         designer.ModulDesigner.MToolBar.ShowDesc;
                }
                else
                {
                    // If compiling fails, the designer stays on the XML editor so the user can
                    // correct the text.
                    designer.ModulDesigner.IsShowView = false;
                }
            }
            return designer;
        }

        /// <summary>
        ///     转到XML编辑器视图
        /// </summary>
        /// <param name="modul"></param>
        /// <returns></returns>
        public DocumentContentModulDesigner ShowModulDesignerXMLEditor(CData_Modul modul)
        {
            // This always opens the XML editor mode.
            return ShowDocumentContentModulDesigner(modul, false);
        }

        /// <summary>
        ///     转到作业流程关系视图
        /// </summary>
        /// <param name="modul"></param>
        /// <returns></returns>
        public DocumentContentModulDesigner ShowModulDesignerJobRelation(CData_Modul modul)
        {
            // This opens the view mode, which falls back to the XML editor when compiling fails.
            return ShowDocumentContentModulDesigner(modul, true);
        }

        /// <summary>
        /// The editor text is copied into the module first, so IsXMLChanged also reflects edits not
        /// yet pushed.
        /// </summary>
        private void designer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender is DocumentContentModulDesigner)
            {
                var designer = sender as DocumentContentModulDesigner;
                designer.MDataModul.XMLString = designer.ModulDesigner.XMLEditor.MEditor.Text;
                if (designer.MDataModul.IsXMLChanged)
                {
                    switch (CIRMessageBox.ShowQuestion("模块" + designer.MDataModul.ModulName + "信息未保存，是否保存退出？"))
                    {
                        case MessageBoxResult.Yes:
                            // Yes closes only if the save succeeds; a failed save cancels the
                            // close and keeps the designer.
                            if (!SaveModulDesignerDocument(designer))
                            {
                                e.Cancel = true;
                            }
                            else
                            {
                                designer.Dispose();
                            }
                            break;
                        case MessageBoxResult.No:
                            // No closes without saving after marking the module as unsaved.
                            designer.MDataModul.IsSave = false;
                            designer.Dispose();
                            break;
                        // Any other answer, such as cancel, keeps the document open.
                        default:
                            e.Cancel = true;
                            break;
                    }
                }
                else
                {
                    designer.Dispose();
                }
            }
        }

        /// <summary>
        /// Follows the same prompt rules as designer_Closing, but does not dispose the editor. An
        /// unchanged editor closes without a prompt.
        /// </summary>
        private void vareditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var designer = sender as DocumentContentEditVariable;
            if (designer.EditVariable.IsChanged)
            {
                switch (CIRMessageBox.ShowQuestion("流程" + designer.MDataFlow.FlowName + "变量信息未保存，是否保存退出？"))
                {
                    case MessageBoxResult.Yes:
                        //保存
                        if (!SaveVariableDocument(designer))
                        {
                            e.Cancel = true;
                        }
                        break;
                    case MessageBoxResult.No:
                        //不保存
                        designer.EditVariable.IsSave = false;
                        break;
                    default:
                        e.Cancel = true;
                        break;
                }
            }
        }

        /// <summary>
        ///     保存变量文档
        /// </summary>
        /// <param name="vareditor"></param>
        /// <returns></returns>
        public bool SaveVariableDocument(DocumentContentEditVariable vareditor)
        {
            // A null editor reports failure. An unchanged editor reports success without
            // contacting the server.
            if (vareditor == null)
            {
                return false;
            }
            if (!vareditor.EditVariable.IsChanged)
            {
                return true;
            }
            // The flow's parameter list is copied before and after IsSave is set. The request then
            // carries the later contents, and a failure can restore the earlier ones.
            var oldparas = new System.Collections.Generic.List<CData_Para>();
            var newparas = new System.Collections.Generic.List<CData_Para>();
            for (int i = 0; i < vareditor.MDataFlow.DataContainer_FlowPara.List.Count; i++)
            {
                oldparas.Add(vareditor.MDataFlow.DataContainer_FlowPara.List[i]);
            }

            vareditor.EditVariable.IsSave = true;
            for (int i = 0; i < vareditor.MDataFlow.DataContainer_FlowPara.List.Count; i++)
            {
                newparas.Add(vareditor.MDataFlow.DataContainer_FlowPara.List[i]);
            }

            // The request is a shared static object and is cleared before filling so no field from
            // an earlier call leaks in. The server and application come from the flow's
            // Parent.Parent.
            CIRComm.CommInfo.mSendInfo2730.clear();
            CIRComm.CommInfo.mSendInfo2730.uniqueid = FensaNia.CIRGlobal.UniqueID;
            CIRComm.CommInfo.mSendInfo2730.svrid = vareditor.MDataFlow.Parent.Parent.CtlNode.CtlID;
            CIRComm.CommInfo.mSendInfo2730.svrname = vareditor.MDataFlow.Parent.Parent.CtlNode.Name;
            CIRComm.CommInfo.mSendInfo2730.appid = vareditor.MDataFlow.Parent.Parent.AppID;
            CIRComm.CommInfo.mSendInfo2730.appname = vareditor.MDataFlow.Parent.Parent.AppName;
            CIRComm.CommInfo.mSendInfo2730.flowid = vareditor.MDataFlow.FlowID;
            CIRComm.CommInfo.mSendInfo2730.flowname = vareditor.MDataFlow.FlowName;
            CIRComm.CommInfo.mSendInfo2730.paralist = newparas;
            CIRComm.CIRAdapters.MAdapter2730.Run();
            // The reply is read right after Run. On failure the saved list is put back in its old
            // order and the server's retmsg is shown.
            if (CIRComm.CommInfo.mRecvInfo2730.XYM == CIRComm.ERetCode.failed)
            {
                vareditor.MDataFlow.DataContainer_FlowPara.List.Clear();
                for (int i = 0; i < oldparas.Count; i++)
                {
                    vareditor.MDataFlow.DataContainer_FlowPara.List.Add(oldparas[i]);
                }
                CIRMessageBox.ShowError(string.Format("流程{0}变量保存失败,\r\n\r\n原因:{1}", vareditor.MDataFlow.FlowName,
                                                      CIRComm.CommInfo.mRecvInfo2730.retmsg));
                // Re-marking the editor as changed keeps the close prompt active after a failed
                // save.
                vareditor.EditVariable.IsChanged = true;
                return false;
            }
            // On success the title and tooltip are refreshed from the new saved state.
            vareditor.SetTitleAndTooltip();
            return true;
        }

        /// <summary>
        ///     保存模块设计器文档
        /// </summary>
        /// <param name="designer"></param>
        public bool SaveModulDesignerDocument(DocumentContentModulDesigner designer)
        {
            // Always returns true unless the server reports failure in a server login; a local
            // login proceeds as saved.
            designer.MDataModul.XMLString = designer.ModulDesigner.XMLEditor.MEditor.Text;
            // A request is sent only for changed XML. Application and server data sit four Parent
            // levels up from the module, while flow data sits two levels up.
            if (designer.MDataModul.IsXMLChanged)
            {
                CIRComm.CommInfo.mSendInfo2724.clear();
                CIRComm.CommInfo.mSendInfo2724.uniqueid = FensaNia.CIRGlobal.UniqueID;
                CIRComm.CommInfo.mSendInfo2724.svrid = designer.MDataModul.Parent.Parent.Parent.Parent.CtlNode.CtlID;
                CIRComm.CommInfo.mSendInfo2724.svrname = designer.MDataModul.Parent.Parent.Parent.Parent.CtlNode.Name;
                CIRComm.CommInfo.mSendInfo2724.appid = designer.MDataModul.Parent.Parent.Parent.Parent.AppID;
                CIRComm.CommInfo.mSendInfo2724.appname = designer.MDataModul.Parent.Parent.Parent.Parent.AppName;
                CIRComm.CommInfo.mSendInfo2724.flowid = designer.MDataModul.Parent.Parent.FlowID;
                CIRComm.CommInfo.mSendInfo2724.flowname = designer.MDataModul.Parent.Parent.FlowName;
                CIRComm.CommInfo.mSendInfo2724.modulname = designer.MDataModul.ModulName;
                CIRComm.CommInfo.mSendInfo2724.xmlinfo = designer.MDataModul.XMLString;
                CIRComm.CIRAdapters.MAdapter2724.Run();

                // A failure reply aborts only when logged in to a server.
                if (CIRComm.CommInfo.mRecvInfo2724.XYM == CIRComm.ERetCode.failed &&
                    FensaNia.CIRGlobal.LoginType == FensaNia.ELoginType.Server)
                {
                    FensaNia.CIRMessageBox.ShowError(string.Format("模块{0}保存失败,\r\n\r\n原因:{1}", designer.MDataModul.ModulName,
                                                                 CIRComm.CommInfo.mRecvInfo2724.retmsg));
                    return false;
                }
                designer.MDataModul.IsSave = true;
                designer.SetTitleAndTooltip();
            }
            // The module code is compiled whenever the save is not aborted, whether or not
            // anything was sent.
            Global.ZalteVex.CIRCompile.CompileModul_Code(designer.MDataModul);
            return true;
        }

        /// <summary>
        ///     返回变量设计界面
        /// </summary>
        /// <param name="flow"></param>
        /// <returns></returns>
        public DocumentContentEditVariable ShowFlowVarialbeDesigner(CData_Flow flow)
        {
            // With a null flow, the first open variable editor is shown and returned, or null if
            // there is none. With a flow, a matching editor is reused; otherwise a new one is
            // created, added to DocumentHost and activated.
            DocumentContentEditVariable vareditor = null;
            foreach (object obj in Global.MainForm.DocumentHost.Items)
            {
                if (obj is DocumentContentEditVariable)
                {
                    vareditor = obj as DocumentContentEditVariable;
                    if (flow == null || vareditor.MDataFlow == flow)
                    {
                        vareditor.Show(Global.MainForm.dockManager);
                        vareditor.Activate();
                        return vareditor;
                    }
                }
            }

            if (flow != null)
            {
                vareditor = new DocumentContentEditVariable(flow);
                vareditor.Closing += vareditor_Closing;
                Global.MainForm.DocumentHost.Items.Add(vareditor);
                vareditor.Activate();
            }
            return vareditor;
        }

        private void ControlShowOrHide(AvalonDockContentType type)
        {
            if (type == AvalonDockContentType.DocumentContentModulDesigner)
            {
                var designer = dockingManager.ActiveDocument as DocumentContentModulDesigner;
                if (designer == null)
                {
                    return;
                }

                if (designer.ModulDesigner.IsShowView)
                {
                    if (dockingManager.ActiveContent != designer)
                    {
                        dockingManager.ActiveContent = designer;
                    }
                }
                else
                {
                    if (dockingManager.ActiveContent != designer)
                    {
                        dockingManager.ActiveContent = designer;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the panel states for the active content type. A variable editor hides the node box
        /// and clears the property grid. A designer in view mode shows the node box and the
        /// selected job, or no selection. A designer in XML mode hides the node box. The resource
        /// tree shows its selection in the property grid.
        /// </summary>
        private void ControlDockContent(AvalonDockContentType type)
        {
            if (type == AvalonDockContentType.DocumentContentEditVariable)
            {
                mDockableContentErrMsg.IsShowNull = false;
                mDockableContentNodeBox.IsShowNull = true;
                mDockableContentSearchResult.IsShowNull = false;
                mDockableContentProperty.SelectedObject = null;
            }
            else if (type == AvalonDockContentType.DocumentContentModulDesigner)
            {
                // Reached only from the active-content handler after it checked this type and a
                // non-null module.
                var designer = dockingManager.ActiveContent as DocumentContentModulDesigner;
                if (designer.ModulDesigner.IsShowView)
                {
                    mDockableContentErrMsg.IsShowNull = false;
                    mDockableContentSearchResult.IsShowNull = false;
                    mDockableContentNodeBox.IsShowNull = false;
                    if (designer.MDataModul.DataContainer_Job.SelectedJob != null)
                    {
                        mDockableContentProperty.SelectedObject = designer.MDataModul.DataContainer_Job.SelectedJob;
                    }
                    else
                    {
                        mDockableContentProperty.SelectedObject = null;
                    }
                }
                else
                {
                    mDockableContentErrMsg.IsShowNull = false;
                    mDockableContentSearchResult.IsShowNull = false;
                    mDockableContentNodeBox.IsShowNull = true;
                    mDockableContentProperty.SelectedObject = null;
                }
            }
            else if (type == AvalonDockContentType.DockableContentResourceTree)
            {
                mDockableContentProperty.SelectedObject = mDockableContentResourceTree.SelectData;
            }
        }

        /// <summary>
        /// Only the resource tree, the variable editor and a designer with a module change panel
        /// state. Focusing the message, node box or property panels leaves the current selection as
        /// it is.
        /// </summary>
        private void dockingManager_ActiveContentChanged(object sender, System.EventArgs e)
        {
            if (dockingManager.ActiveContent is DockableContentResourceTree)
            {
                ControlDockContent(AvalonDockContentType.DockableContentResourceTree);
            }
            else if (dockingManager.ActiveContent is DockableContentErrMsg)
            {
            }
            else if (dockingManager.ActiveContent is DockableContentNodeBox)
            {
            }
            else if (dockingManager.ActiveContent is DockableContentProperty)
            {
            }
            else if (dockingManager.ActiveContent is DockableContentSearchResult)
            {
            }
            else if (dockingManager.ActiveContent is DocumentContentEditVariable)
            {
                ControlDockContent(AvalonDockContentType.DocumentContentEditVariable);
            }
            else if (dockingManager.ActiveContent is DocumentContentModulDesigner)
            {
                // A designer without a module is ignored, so ControlDockContent can use its module
                // directly.
                if ((dockingManager.ActiveContent as DocumentContentModulDesigner).MDataModul == null)
                {
                    return;
                }
                ControlDockContent(AvalonDockContentType.DocumentContentModulDesigner);
            }
        }

        private void DataContainer_CompileErrInfo_ListAdd(object sender, System.EventArgs e)
        {
            // The error panel is reopened only when it is hidden and IsShowForm allows it; an
            // already visible panel is left alone.
            if ((mDockableContentErrMsg.State == DockableContentState.Hidden) && mDockableContentErrMsg.IsShowForm)
            {
                mDockableContentErrMsg.Show(Global.MainForm.dockManager);
                mDockableContentErrMsg.IsShowNull = false;
            }
        }
    }
}
