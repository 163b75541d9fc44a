/*
 * Builds the View menu, whose entries show or toggle the designer's panes and bars. The tool bar
 * and status bar entries start checked and are the only items exposed outside the class; the other
 * items are held in private fields. Some entries run shared instances from Commands, while the
 * others each get a new command object created with this menu.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Forms;


using CIRComm;
using ZalteVex;
using FensaNia;
using CIRUI;
using CIRResources;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Windows;


namespace Designer
{
    /// <summary>
    /// 视图菜单
    /// </summary>
    public class ViewMenu : CIRMenuItem
    {
        private CIRMenuItem mResourceTreeMenuItem;
        private CIRMenuItem mModulDesignerCodeMenuItem;
        private CIRMenuItem mModulDesignerRelationMenuItem;
        private CIRMenuItem mErrMsgFormMenuItem;
        private CIRMenuItem mSearchResultFormMenuItem;
        private CIRMenuItem mNodeBoxMenuItem;
        private CIRMenuItem mPropertyFormMenuItem;
        private CIRMenuItem mVariableMenuItem;
        private CIRMenuItem mFlowCompileInfoMenuItem;

        /// <summary>
        /// These two are the only items whose check mark is set here, and nothing in this class
        /// changes it afterwards; code that shows or hides the bars can reach them through the
        /// properties below.
        /// </summary>
        private CIRMenuItem mModulToolBarMenuItem;
        private CIRMenuItem mModulStatusBarMenuItem;

        public CIRMenuItem MModulToolBarMenuItem
        {
            get { return mModulToolBarMenuItem; }
        }
        public CIRMenuItem MModulStatusBarMenuItem
        {
            get { return mModulStatusBarMenuItem; }
        }

        public ViewMenu() :
            base("视图(V)")
        {
            mModulToolBarMenuItem=this.AddCIRMenuItem("工具栏", Commands.CMDShowMainToolBar, ECommonICON.BMToolBar);
            mModulToolBarMenuItem.IsChecked = true;
            mModulStatusBarMenuItem = this.AddCIRMenuItem("状态栏", Commands.CMDShowStatusBar, ECommonICON.BMStatusBar);
            mModulStatusBarMenuItem.IsChecked = true;
            this.AddSeparator();
            // Each of these command objects is created per menu instance, unlike the shared
            // Commands members used for the bars and compile output.
            mResourceTreeMenuItem = this.AddCIRMenuItem("资源管理器", new ShowResourceTreeCommand(), ECommonICON.BMResourceTree,MainWindowCommandBinding.F8);
            this.AddSeparator();
            // The private variables entry is the only pane entry in this group added without a key
            // binding.
            mModulDesignerCodeMenuItem = this.AddCIRMenuItem("模块代码", new ShowModulXmlEditorCommand(), ECommonICON.BMModulCode, MainWindowCommandBinding.F12);
            mModulDesignerRelationMenuItem = this.AddCIRMenuItem("模块视图", new ShowModulJobRelationCommand(), ECommonICON.BMModulJobRelation, MainWindowCommandBinding.F11);
            mVariableMenuItem = this.AddCIRMenuItem("私有变量", new ShowTccVariableCommand(), ECommonICON.BMFlowVariable);
            this.AddSeparator();

            mErrMsgFormMenuItem = this.AddCIRMenuItem("代码错误列表", new ShowErrMsgFormCommand(), ECommonICON.BMModulCodeErrorList, MainWindowCommandBinding.CTRL_W); ;
            mSearchResultFormMenuItem = this.AddCIRMenuItem("查询结果列表", new ShowSearchResultFormCommand(), ECommonICON.BMModulCodeSearchResultList, MainWindowCommandBinding.CTRL_R);
            mFlowCompileInfoMenuItem = this.AddCIRMenuItem("编译输出", Commands.CMDShowFlowCompileInfo, ECommonICON.BMModulCodeCompileOutput, MainWindowCommandBinding.CTRL_O);
            this.AddSeparator();
             
            mNodeBoxMenuItem = this.AddCIRMenuItem("工具箱", new ShowNodeBoxCommand(), ECommonICON.BMNodeBox, MainWindowCommandBinding.F10);

            mPropertyFormMenuItem = this.AddCIRMenuItem("属性", new ShowPropertyFormCommand(), ECommonICON.BMProperty, MainWindowCommandBinding.F9);


        }


    }
}
