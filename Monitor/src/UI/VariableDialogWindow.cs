/*
 * Builds a variable query window with up to three tabs: platform constants always, project
 * variables when an application is known, and private variables when a flow is known. The
 * constructor accepts either a CData_App or a CData_Flow. For a flow, it also takes the flow's
 * grandparent as the application, so both the project and private tabs appear. Any other object
 * leaves both null, and only the constants tab is shown. The layout is a two-row grid with the tab
 * control above and an exit button in a 40-pixel bottom row, wrapped in a zero-thickness border.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using CIRUI;
using FensaNia;
using ZalteVex;

namespace Monitor.UI
{
    /// <summary>
    /// 变量对话框窗体
    /// </summary>
    public class VariableDialogWindow : CIRWindowBase
    {
        #region 用户界面控件定义
        //整体Border
        private Border mBorder = null;
        //退出按钮
        private MonitorButton mCloseMonitorButton = null;
        //选择
        private CIRTabControlTop mTabControl = null;
        //全局变量Tab
        private CIRTabItemTop mGlobalVariableTabItem = null;
        //私有变量Tab
        private CIRTabItemTop mPrivateVariableTabItem = null;
        //工程变量Tab
        private CIRTabItemTop mAppVariableTabItem = null;
        //工程变量窗口
        private UserControlAppVariable mUserControlAppVariable = null;
        //全局变量窗口
        private UserControlGlobalVariable mUserControlGlobalVariable = null;
        //私有变量窗口
        private UserControlPrivateVariable mUserControlPrivateVariable = null;
        #endregion

        #region 全局数据成员定义

        //工程
        CData_App mCDataApp = null;
        //作业流
        CData_Flow mCDataFlow = null;
        #endregion

        #region 界面初始化
        /// <summary>
        /// 初始化界面 添加用户控件
        /// </summary>
        private void InitContext()
        {
            mBorder = new Border() { BorderThickness = new Thickness(0), BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#A5A5A5")), Margin = new Thickness(0) };

            mTabControl = new CIRTabControlTop() { TabStripPlacement = Dock.Top, Margin = new Thickness(0, 10, 0, 10) };

            mUserControlGlobalVariable = new UserControlGlobalVariable();
            mGlobalVariableTabItem = new CIRTabItemTop() { Header = "平台常量", Content = mUserControlGlobalVariable };
            this.mTabControl.Items.Add(this.mGlobalVariableTabItem);
            // Tabs are added in a fixed order, and each optional tab sets IsSelected. With a flow
            // the private tab ends up selected, and with only an application the project tab does.
            if (this.mCDataApp != null)
            {
                mUserControlAppVariable = new UserControlAppVariable(this.mCDataApp);
                mAppVariableTabItem = new CIRTabItemTop() { Header = "工程变量", Content = mUserControlAppVariable, IsSelected = true };
                this.mTabControl.Items.Add(this.mAppVariableTabItem);
            }
            if (this.mCDataFlow != null)
            {
                mUserControlPrivateVariable = new UserControlPrivateVariable(this.mCDataFlow);
                mPrivateVariableTabItem = new CIRTabItemTop() { Header = "私有变量", Content = mUserControlPrivateVariable, IsSelected = true };
                this.mTabControl.Items.Add(this.mPrivateVariableTabItem);
            }

            mCloseMonitorButton = new MonitorButton() { Content = "退出", HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(0, 0, 30, 10) };
            mCloseMonitorButton.Click += mCloseButton_Click;

            //组织页面布局
            MonitorGrid _moniGrid = new MonitorGrid(2);
            // Row 1 is fixed at 40 pixels to hold the exit button below the tab control.
            _moniGrid.RowDefinitions[1].Height = new GridLength(40);
            _moniGrid.Children.Add(mTabControl);
            _moniGrid.Children.Add(mCloseMonitorButton);
            _moniGrid.AutoHorizontal();
            this.mBorder.Child = _moniGrid;

            ///整个界面添加边框
            this.Content = mBorder;
        }

        /// <summary>
        /// Closes only this dialog; the user controls hold no state that has to be saved first.
        /// </summary>
        private void mCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cdata"></param>
        public VariableDialogWindow(object cdata)
            : base("变量查询窗口")
        {

            // The is checks run before each cast, so the as casts here cannot yield null. A null
            // cdata matches neither branch.
            if (cdata is CData_App)
            {
                mCDataApp = cdata as CData_App;
            }
            else if (cdata is CData_Flow)
            {
                mCDataFlow = cdata as CData_Flow;
                // The application is taken two Parent levels above the flow. A null Parent throws
                // here, while a null grandparent only leaves the project tab out.
                mCDataApp = mCDataFlow.Parent.Parent;
            }

            this.Width = 900;
            this.Height = 560;

            // InitContext runs last because it reads mCDataApp and mCDataFlow to decide which tabs
            // to create.
            InitContext();
        }
        #endregion
    }
}
