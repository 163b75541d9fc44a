/*
 * Builds the module designer as a two-tab control, with the module's XML code on tab 0 and the job
 * relation view on tab 1, and overlays a split button and a status panel in the same grid. Edits
 * in the code tab reach the module's XMLString through a Windows Forms timer, not on every
 * keystroke. Switching to the code tab arms that timer for a 500 ms sync. Caret moves and
 * insert/overwrite changes are pushed to the main window's status bar. Most view accessors forward
 * to the relation-and-tree control.
 */
#region 命名空间导入
using System;
using System.Windows.Controls;
using System.Windows;
using CIRUI;
using ZalteVex;
using ICSharpCode.TextEditor.Document;
using FensaNia;
using ICSharpCode.TextEditor.Actions;
using System.Windows.Media;
using ICSharpCode.TextEditor;
using CIRResources.SImageManager;
using CIRResources;
using Designer.CodeCompletion;
using System.Windows.Forms.Integration;
#endregion

namespace Designer
{
    public class UserControlModulDesigner : System.Windows.Controls.UserControl, IDisposable
    {
        #region 事件
        /// <summary>
        /// 当Tab的选项改变后产生此事件
        /// </summary>
        public event EventHandler TabItemChanged;
        #endregion 事件

        #region 成员
        /// <summary>
        /// Tab order matters: index 0 is the code tab and index 1 the view tab, and both IsShowView
        /// and the sync logic rely on this.
        /// </summary>
        CIRTabControl tab = new CIRTabControl();//模块设计器的基础容器：选项卡控件

        CIRUI.UserControlModulXMLEditor xmlEditor;
       

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so the tick can read the editor and write
        /// the module without marshalling.
        /// </summary>
        private System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();

        UserControlModulRelationAndTree mRelationAndTree;//相关关系

        ZalteVex.CData_Modul mModul;

        private SplitButton mSplitButton = new SplitButton();
        internal SplitButton MSplitButton
        {
            get { return mSplitButton; }
        }
        #endregion 成员

        #region 构造

        ModulTotalPanel mModulTotalPanel;

        bool mIsReadOnly = true;

        public UserControlModulDesigner(CData_Modul modul)
        {
            this.BorderThickness = new System.Windows.Thickness(0);
            mModul = modul;
            xmlEditor = new CIRUI.UserControlModulXMLEditor(modul);

            xmlEditor.MEditor.ActiveTextAreaControl.Caret.PositionChanged += new EventHandler(Caret_PositionChanged);
            xmlEditor.MEditor.ActiveTextAreaControl.Caret.CaretModeChanged += new EventHandler(Caret_CaretModeChanged);

            // Text changes only arm the sync timer; the write-back itself happens in mTimer_Tick.
            this.xmlEditor.MEditor.TextChanged += new EventHandler(MEditor_TextChanged);

            mRelationAndTree = new UserControlModulRelationAndTree(modul);
            mSplitButton = new SplitButton();

            // The default 2000 ms interval is the delay between arming and copying the text to the
            // module. Start followed by Enabled = false leaves the timer stopped until an edit or
            // a tab switch arms it.
            mTimer.Interval = 2000;
            mTimer.Tick+=new EventHandler(mTimer_Tick);
            mTimer.Start();
            mTimer.Enabled = false;

            // InitDesigner needs xmlEditor, mRelationAndTree and mSplitButton already created,
            // because it places them in the tabs and grid.
            InitDesigner();
            this.Loaded += new RoutedEventHandler(UserControlModulDesigner_Loaded);

            CIRHelpTip tip = new CIRHelpTip();
            tip.IsShowHeader = true;
            // Code completion attaches to the Windows Forms control behind the editor's handle,
            // together with this designer and a help tip that shows its header.
            CodeCompletionKeyHandler.Attach(System.Windows.Forms.Control.FromHandle(xmlEditor.MEditor.Handle), this, tip);
        }

        void UserControlModulDesigner_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshing on load makes the job count match the module as it is when the control is
            // displayed, not as it was at construction.
            if (mModulTotalPanel != null)
            {
                mModulTotalPanel.Refresh();
            }
        }

        /// <summary>
        /// Disposes the XML editor, split button, total panel and relation tree, and stops the
        /// timer; the total panel's Dispose detaches its handlers from the module's job container.
        /// </summary>
        public void Dispose()
        {
            xmlEditor.Dispose();
            xmlEditor = null;

            mSplitButton.Dispose();
            mSplitButton = null;

            mModulTotalPanel.Dispose();
            mModulTotalPanel = null;

            mTimer.Stop();
            mTimer = null;
            tab = null;

            mRelationAndTree.Dispose();
            mRelationAndTree = null;
            TabItemChanged = null;
        }

        #endregion 构造

        #region 事件相应

        private void tab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // SelectionChanged is a routed event that also bubbles up from selectors inside the
            // tabs, such as combo boxes; only changes raised by the tab control itself are
            // handled.
            if (e.OriginalSource != sender)
            {
                return;
            }

            if (sender is TabControl)
            {
                // Code tab: shows the split button, hides the job count, and arms the timer at 500
                // ms so the editor text is synced shortly after switching; the tick restores 2000
                // ms. View tab: hides the split button and shows the job count.
                if ((sender as TabControl).SelectedIndex == 0)
                {
                    mSplitButton.Visibility = System.Windows.Visibility.Visible;
                    mModulTotalPanel.IsShowCount = false;
                    mTimer.Interval = 500;
                    mTimer.Enabled = true;
                }
                else
                {
                    mSplitButton.Visibility = System.Windows.Visibility.Collapsed;
                    mModulTotalPanel.IsShowCount = true;
                }

                if (TabItemChanged != null)
                {
                    TabItemChanged(this, EventArgs.Empty);
                }
            }
        }

        void mTimer_Tick(object sender, EventArgs e)
        {
            // Comparing first avoids reassigning XMLString when nothing changed. The tick then
            // disarms the timer, so each arming gives one tick.
            if (this.mModul.XMLString != this.xmlEditor.MEditor.Document.TextContent)
            {
                this.mModul.XMLString = xmlEditor.MEditor.Document.TextContent;
            }
            mTimer.Enabled = false;
            // Restores the normal edit delay after a 500 ms tab-switch sync.
            if (mTimer.Interval != 2000)
            {
                mTimer.Interval = 2000;
            }
        }

        private void MEditor_TextChanged(object sender, EventArgs e)
        {
            // Edits are synced only while the code tab is selected; a text change on the view tab
            // arms nothing.
            if (tab.SelectedIndex == 0)
            {
                mTimer.Enabled = true;
            }
        }

        void Caret_PositionChanged(object sender, EventArgs e)
        {
            Caret caret = sender as Caret;
            if (caret == null)
            {
                return;
            }
            Global.MainForm.MStatusBar.MEditorStatusBarItem.RowNum = caret.Line + 1;
            Global.MainForm.MStatusBar.MEditorStatusBarItem.ColNum = caret.Column + 1;
            Global.MainForm.MStatusBar.MEditorStatusBarItem.CharLocal = caret.Position.X + 1;
        }

        private void Caret_CaretModeChanged(object sender, EventArgs e)
        {
            Caret caret = sender as Caret;
            if (caret == null)
            {
                return;
            }
            // true means insert mode and false means overwrite mode.
            Global.MainForm.MStatusBar.MEditorStatusBarItem.InsOrOVR = (caret.CaretMode == CaretMode.InsertMode) ? true : false;
        }
        #endregion 事件相应

        #region 公共方法

        public void RefreshMenuNavigation()
        {
            mRelationAndTree.RefreshMenuNavigation();
        }

        public void RefreshModulTotalPanle()
        {
            mModulTotalPanel.Refresh();
        }

        /// <summary>
        /// Assembles the visual tree: a grid holding the tab control, then the split button and the
        /// total panel; the later children are aligned bottom-right and draw over the tabs.
        /// </summary>
        private void InitDesigner()
        {
            Grid grid = new Grid();

            //选项卡
            tab.TabStripPlacement = Dock.Bottom;
            tab.BorderThickness = new System.Windows.Thickness(0);

            //------设置模块XML编辑器选项卡---------
            CIRTabItem tabItem = new CIRTabItem();
            tabItem.Content = xmlEditor;
            tabItem.Title = "模块代码";
            tabItem.ICON = ImageManager.CommonICON(ECommonICON.BMModulCode).Source;
            ContextMenuXMLEditor menu6 = new Designer.ContextMenuXMLEditor(xmlEditor.MEditor);
            tabItem.BorderThickness = new System.Windows.Thickness(0);
            tab.Items.Add(tabItem);

            //-------设置关系图选项卡-----------
            CIRTabItem tabFlowView = new CIRTabItem();
            tabFlowView.Content = mRelationAndTree;
            tabFlowView.Title = "模块视图";
            tabFlowView.ICON = ImageManager.CommonICON(ECommonICON.BMModulJobRelation).Source;
            tabFlowView.BorderThickness = new System.Windows.Thickness(0);
            tab.Items.Add(tabFlowView);

            //-------设置选项改变事件------------
            tab.SelectionChanged += new SelectionChangedEventHandler(tab_SelectionChanged);

            grid.Children.Add(tab);
            grid.Children.Add(mSplitButton);

            // Created after the tabs and before the closing IsShowView assignment. Setting
            // SelectedIndex there raises SelectionChanged, already hooked to tab_SelectionChanged,
            // which touches this panel and the split button. The designer therefore starts on the
            // view tab, with the split button hidden and the job count shown.
            mModulTotalPanel = new ModulTotalPanel(mModul);
            // The 30 px right margin keeps the text clear of the 16 px split button, which sits 5
            // px from the right edge.
            mModulTotalPanel.Margin = new System.Windows.Thickness(0,0,30,0);
            mModulTotalPanel.HorizontalAlignment = HorizontalAlignment.Right;
            grid.Children.Add(mModulTotalPanel);

            this.Content = grid;

            //设置背景色
            this.Background = new System.Windows.Media.SolidColorBrush(PubBase.base_SOLROLINToolBarContainerColor());

            //设置默认选项
            this.IsShowView = true;
        }

        public ZalteVex.CData_Modul MDataModul
        {
            get { return mModul; }
        }

        /// <summary>
        /// 是否只读属性
        /// </summary>
        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                mIsReadOnly = value;
            }
        }

        public bool IsShowView
        {
            get
            {
                // true only when the view tab, index 1, is selected; the code tab or no selection
                // gives false.
                return (tab.SelectedIndex == 1 ? true : false);
            }
            set
            {
                if (value)
                {
                    tab.SelectedIndex = 1;
                }
                else
                {
                    tab.SelectedIndex = 0;
                }
                tab_SelectionChanged(tab, null);
            }
        }

        /// <summary>
        /// 获取模块XML文本编辑器
        /// </summary>
        public CIRUI.UserControlModulXMLEditor XMLEditor
        {
            get
            { return xmlEditor; }
        }

        /// <summary>
        /// 获取关系图控件
        /// </summary>
        public CIRUI.UserControlModulJobRelation RelationForm
        {
            get { return mRelationAndTree.RelationForm; }
        }

        /// <summary>
        /// 设置扩展按钮的状态
        /// </summary>
        public bool ExpanderButtonIsUp
        {
            set
            {
                mRelationAndTree.ExpanderButtonIsUp = value;
            }
        }

        /// <summary>
        /// 获取节点树
        /// </summary>
        public CIRUI.UserControlModulJobNodeTree TreeForm
        {
            get { return mRelationAndTree.TreeForm; }
        }

        /// <summary>
        /// 获取模块设计器工具条
        /// </summary>
        public UserControlModulDesignerToolBar MToolBar
        {
            get
            {
                // The toolbar belongs to the relation-and-tree control;
                // DocumentContentModulDesigner reaches its ShowDesc state and search box through
                // this property.
                return mRelationAndTree.MToolBar;
            }
        }

        #endregion 公共方法
    }
}
