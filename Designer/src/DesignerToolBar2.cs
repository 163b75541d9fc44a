/*
 * Builds the view toolbar. It has toggle buttons for the main toolbar and status bar, and buttons
 * that show the resource tree, properties, node box, module code and relation views, the variable
 * editor, and the error, search and compile-output lists. An About button closes the row. Once
 * loaded, the toolbar listens to the resource tree selection and to the document host. It enables
 * the variable editor only for a flow or parameter container, and the module views only while any
 * document is open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalteVex;
using CIRResources;
using CIRUI;
using FensaNia;
using AvalonDock;

namespace Designer
{
    public class DesignerToolBar2 : CIRMainToolBar
    {
        /// <summary>
        /// 资源管理器窗口
        /// </summary>
        UserContrlToolButton tbResourceTree;
        /// <summary>
        /// 模块设计窗口
        /// </summary>
        UserContrlToolButton tbModulDesignerCode;
        UserContrlToolButton tbModulDesignerRelation;
        /// <summary>
        /// 代码错误报告
        /// </summary>
        UserContrlToolButton tbErrMsgForm;
        /// <summary>
        /// 查询结果报告
        /// </summary>
        UserContrlToolButton tbSearchResultForm;
        /// <summary>
        /// 节点窗口
        /// </summary>
        UserContrlToolButton tbNodeBox; 
        /// <summary>
        /// 属性窗口
        /// </summary>
        UserContrlToolButton tbPropertyForm;
        /// <summary>
        /// 变量窗口
        /// </summary>
        UserContrlToolButton tbVariable;
        /// <summary>
        /// 流程编译输出窗口
        /// </summary>
        UserContrlToolButton tbFlowCompileInfo; 

        /// <summary>
        /// 帮助文档索引
        /// </summary>
        UserContrlToolButton tbHelpIndex;
        /// <summary>
        /// 帮助文档
        /// </summary>
        UserContrlToolButton tbUseHelp;
        /// <summary>
        /// 新手入门
        /// </summary>
        UserContrlToolButton tbHelpGuide;
        /// <summary>
        /// 关于
        /// </summary>
        UserContrlToolButton tbSysAbout;
        /// <summary>
        /// 工具栏按钮
        /// </summary>
        UserContrlToolButton mBtnToolBar;
        /// <summary>
        /// 状态栏按钮
        /// </summary>
        UserContrlToolButton mBtnStatusBar;
        /// <summary>
        /// 工具栏按钮
        /// </summary>
        public UserContrlToolButton MBtnToolBar
        {
            get { return mBtnToolBar; }
        }
        /// <summary>
        /// 状态栏按钮
        /// </summary>
        public UserContrlToolButton MBtnStatusBar
        {
            get { return mBtnStatusBar; }
        }

        #region ViewButton
        private void ViewButton()
        {
            // AddCMDSelectButton takes two captions. HasSelect and IsSelect are both set to true,
            // so each toggle starts in the selected state. MBtnToolBar and MBtnStatusBar expose
            // these toggles so other code can read or change that state.
            mBtnToolBar = AddCMDSelectButton(Commands.CMDShowMainToolBar, ECommonICON.BMToolBar, "隐藏工具栏", "显示工具栏");
            mBtnToolBar.HasSelect = true; mBtnToolBar.IsSelect = true;

            mBtnStatusBar = AddCMDSelectButton(Commands.CMDShowStatusBar, ECommonICON.BMStatusBar, "隐藏状态栏", "显示状态栏");
            mBtnStatusBar.HasSelect = true; mBtnStatusBar.IsSelect = true;

            tbResourceTree = AddCMDButton(Commands.CMDShowResourceTree, ECommonICON.BMResourceTree, "资源管理器(F8)");
            tbPropertyForm = AddCMDButton(Commands.CMDShowPropertyForm, ECommonICON.BMProperty, "属性(F9)");
            tbNodeBox = AddCMDButton(Commands.CMDShowNodeBox, ECommonICON.BMNodeBox, "工具箱(F10)");
            AddChild(new UserControlSeparator());
            
            tbModulDesignerCode = AddCMDButton(Commands.CMDShowModulXmlEditor, ECommonICON.BMModulCode, "模块代码(F12)");
            tbModulDesignerRelation = AddCMDButton(Commands.CMDShowModulJobRelation, ECommonICON.BMModulJobRelation, "模块视图(F11)");

            tbVariable = AddCMDButton(Commands.CMDShowTccVariable, ECommonICON.BMFlowVariable, "变量编辑器");
            // Disabled until MTreeView_SelectedItemChanged sees a flow or parameter container
            // selected.
            tbVariable.IsEnabled = false;
            AddChild(new UserControlSeparator());
            tbErrMsgForm = AddCMDButton(Commands.CMDShowErrMsgForm, ECommonICON.BMModulCodeErrorList, "代码错误列表(Ctrl+W)");
            tbSearchResultForm = AddCMDButton(Commands.CMDShowSearchResultForm, ECommonICON.BMModulCodeSearchResultList, "查询结果列表(Ctrl+R)");
            tbFlowCompileInfo = AddCMDButton(Commands.CMDShowFlowCompileInfo, ECommonICON.BMModulCodeCompileOutput, "编译输出(Ctrl+O)");
            // The handlers are attached on Loaded rather than here, so Global.MainForm and its
            // dock controls are read only when the toolbar enters the visual tree, not during
            // construction.
            this.Loaded += new RoutedEventHandler(DesignerToolBar2_Loaded);
            
        }

        void DesignerToolBar2_Loaded(object sender, RoutedEventArgs e)
        {
            Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree.MTreeView.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(MTreeView_SelectedItemChanged);
            Global.MainForm.DocumentHost.SelectionChanged += new SelectionChangedEventHandler(DocumentHost_SelectionChanged);
        }

        /// <summary>
        /// Recomputed on every document selection change. With at least one item in DocumentHost,
        /// both module buttons are enabled. When none remain, both are disabled. Before the first
        /// change they keep their initial state.
        /// </summary>
        void DocumentHost_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Global.MainForm.DocumentHost.HasItems)
            {
                tbModulDesignerCode.IsEnabled = true;
                tbModulDesignerRelation.IsEnabled = true;
            }
            else
            {
                tbModulDesignerCode.IsEnabled = false;
                tbModulDesignerRelation.IsEnabled = false;
            }
        }

        /// <summary>
        /// Reads the tree's SelectedItem rather than e.NewValue. Selecting a CData_Flow or
        /// CDataContainer_Para enables the variable editor. Any other item, or no selection (null
        /// fails both type checks), disables it.
        /// </summary>
        void MTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UserControlResourceTree mResourceTree = Global.MainForm.MAvalonDockCtl.MDockableContentResourceTree.MUserControlResourceTree;
            if (mResourceTree.SelectedItem is ZalteVex.CData_Flow || mResourceTree.SelectedItem is ZalteVex.CDataContainer_Para)
            {
                tbVariable.IsEnabled = true;
            }
            else
                tbVariable.IsEnabled = false;
        }
        #endregion

       
        #region HelpButton
        /// <summary>
        /// Runs after ViewButton in InitToolBar, so the separator and the About button come after
        /// all the view buttons.
        /// </summary>
        private void HelpButton()
        {
            AddChild(new UserControlSeparator());
            tbSysAbout = AddCMDButton(Commands.CMDShowSysAboutCommand, ECommonICON.BMSysAbout, "关于");
        }
        #endregion

        #region InitToolBar
        private void InitToolBar()
        {
            this.Name = "formToolBar";
            ViewButton();
            HelpButton();
        }
        #endregion

        public DesignerToolBar2()
            : base()
        {
            InitToolBar();
        }

      
    }
    
   
}
