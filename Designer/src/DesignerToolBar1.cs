/*
 * Builds the editor toolbar: save and save-all, clipboard, and undo/redo command buttons in
 * separated groups, then a find-in-files button and an inline search box. When the box raises its
 * Search event, its text is copied into the dock control's find-and-replace panel and Find Next
 * runs, so the box and the panel share one search string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CIRResources;
using CIRUI;
using FensaNia;

namespace Designer
{
    public class DesignerToolBar1 : CIRMainToolBar
    {
        /// <summary>
        /// 保存
        /// </summary>
        UserContrlToolButton tbSave;
        /// <summary>
        /// 全部保存
        /// </summary>
        UserContrlToolButton tbSaveAll;
        /// <summary>
        /// 剪切
        /// </summary>
        UserContrlToolButton tbCut;
        /// <summary>
        /// 复制
        /// </summary>
        UserContrlToolButton tbCopy;
        /// <summary>
        /// 粘帖
        /// </summary>
        UserContrlToolButton tbPlast;
        /// <summary>
        /// 撤销
        /// </summary>
        UserContrlToolButton tbRepeal;
        /// <summary>
        /// 重做
        /// </summary>
        UserContrlToolButton tbRedo;

        CIRSearchComboBox mSearchComboBox;
        /// <summary>
        /// Lets other code reach the search box; it stays null until Search has run inside the
        /// constructor.
        /// </summary>
        public CIRSearchComboBox MSearchComboBox
        {
            get { return mSearchComboBox; }
            set { mSearchComboBox = value; }
        }

        #region FlowButton
        private void EditButton()
        {
            tbSave = AddCMDButton(Commands.CMDSaveDocument, ECommonICON.BMSave, "保存(Ctrl+S)", MainWindowCommandBinding.Common);
            tbSaveAll = AddCMDButton(Commands.CMDSaveAllDocument, ECommonICON.BMSaveAll, "全部保存(Ctrl+Shift+S)", MainWindowCommandBinding.Common);
            AddChild(new UserControlSeparator());
            tbCut = AddCMDButton(Commands.CMDTextEditorCut, ECommonICON.BMTextEditorCut, "剪切(Ctrl+X)", MainWindowCommandBinding.Common);
            tbCopy = AddCMDButton(Commands.CMDTextEditorCopy, ECommonICON.BMTextEditorCopy, "复制(Ctrl+C)", MainWindowCommandBinding.Common);
            tbPlast = AddCMDButton(Commands.CMDTextEditorPlast, ECommonICON.BMTextEditorPlast, "粘帖(Ctrl+V)", MainWindowCommandBinding.Common);
            AddChild(new UserControlSeparator());
            tbRepeal = AddCMDButton(Commands.CMDTextEditorRepeal, ECommonICON.BMTextEditorRepeal, "撤消(Ctrl+Z)", MainWindowCommandBinding.Common);
            tbRedo = AddCMDButton(Commands.CMDTextEditorRedo, ECommonICON.BMTextEditorRedo, "重做(Ctrl+Y)", MainWindowCommandBinding.Common);
        }
        #endregion

        /// <summary>
        /// Blanks of 5 and 3 surround the combo box, and its Search event is wired here exactly
        /// once, when the box is created.
        /// </summary>
        private void Search()
        {
            AddChild(new UserControlSeparator());
            AddCMDButton(Commands.CMDOpenFormTextEditorSearchAndReplace, ECommonICON.BMSearchFromFile, "从文件中查找");
            AddBlank(5);
            mSearchComboBox = new CIRSearchComboBox(){Margin = new Thickness(1, 0, 0, 0)};
            mSearchComboBox.Search += new EventHandler(mSearchComboBox_Search);
            AddChild(mSearchComboBox);
            AddBlank(3);
        }

        /// <summary>
        /// Does nothing when the text is null or empty. Otherwise SearchContent is set before
        /// CMDTextEditorFindNext runs. Focus then returns to the box so that further searches can
        /// be typed there.
        /// </summary>
        void mSearchComboBox_Search(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(mSearchComboBox.Text))
            {
                Global.MainForm.MAvalonDockCtl.DocumentContentFindAndReplace.FindAndReplace.SearchContent = mSearchComboBox.Text;
                Commands.CMDTextEditorFindNext.Run();
                mSearchComboBox.Focus();
            }
        }

        #region InitToolBar
        /// <summary>
        /// The edit buttons are added before the search group, so the search box sits at the end of
        /// this toolbar.
        /// </summary>
        private void InitToolBar()
        {
            this.Name = "editorToolBar";
            EditButton();
            Search();
        }

        #endregion

        public DesignerToolBar1()
            : base()
        {
            InitToolBar();
        }
    }


}
