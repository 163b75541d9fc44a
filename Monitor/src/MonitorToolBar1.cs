/*
 * Builds the flow-control toolbar and places it in row 1, column 0 of the parent Grid. The
 * constructor calls InitToolBar, which names the bar and sets its position before MoniButton adds
 * the buttons. The buttons come in three groups divided by separators. The first group is start
 * and stop, the second is pause and cancel pause, and the third is reload, reset and changing the
 * parallelism. Each button is bound to a command from Commands with an icon from ECommonICON and a
 * Chinese caption.
 */
using System.Windows;
using System.Windows.Controls;
using CIRResources;
using CIRUI;

namespace Monitor
{
    /// <summary>
    /// 工具栏类
    /// </summary>
    public class MonitorToolBar1 : CIRMainToolBar
    {
        #region 监控按钮
        /// <summary>
        /// Buttons appear in the order they are added, with separators grouping related commands.
        /// </summary>
        private void MoniButton()
        {
            AddCommandToolButton(Commands.CMDFlowStart, ECommonICON.BMFlowStart, "启动");
            AddCommandToolButton(Commands.CMDFlowStop, ECommonICON.BMFlowStop, "停止");
            // Separators only mark the visual grouping; they carry no command.
            AddChild(new UserControlSeparator());
            AddCommandToolButton(Commands.CMDFlowPause, ECommonICON.BMFlowPause, "暂停");
            AddCommandToolButton(Commands.CMDFlowUnPause, ECommonICON.BMFlowUnPause, "暂停取消");
            AddChild(new UserControlSeparator());
            AddCommandToolButton(Commands.CMDFlowReload, ECommonICON.BMFlowReload, "重载");
            AddCommandToolButton(Commands.CMDFlowReset, ECommonICON.BMFlowReset, "重置");
            AddCommandToolButton(Commands.CMDFlowParallel, ECommonICON.BMFlowParallel, "修改并行度");
        }
        #endregion

        #region 建立功能按钮
        CommandMenuButton CreateNewMoni()
        {
            CommandContextMenu menu = new CommandContextMenu();

            menu.Items.Add(new CommandMenuItem("工程监控", Commands.CMDNewAppMoni, ECommonICON.BMAppMonitor));
            menu.Items.Add(new CommandMenuItem("容器监控", Commands.CMDNewFlowMoni));
            menu.Items.Add(new CIRMenuSplider());
            menu.Items.Add(new CommandMenuItem("模块监控", Commands.CMDNewModulMoni));
            menu.Items.Add(new CommandMenuItem("视图监控", Commands.CMDNewGraphMoni, ECommonICON.BMRelationMonitor));
            menu.Items.Add(new CIRMenuSplider());
            menu.Items.Add(new CommandMenuItem("作业监控", Commands.CMDNewJobMoni));
            CommandMenuButton menuButton = new CommandMenuButton("新建监控", Commands.CMDNewMoniFromTree, ECommonICON.BMNewMoniWin);
            menuButton.Menu = menu;
            return menuButton;
        }
        #endregion

        #region 初始化工具栏
        /// <summary>
        /// 初始化工具栏
        /// </summary>
        private void InitToolBar()
        {
            // The name identifies this bar, and the Grid position must be set before the bar is
            // added to its parent layout to take effect there.
            Name = "MonitorToolBar1";
            SetValue(Grid.RowProperty, 1);
            SetValue(Grid.ColumnProperty, 0);

            // Buttons are added after naming and positioning, as the last step of construction.
            MoniButton();
        }
        #endregion


        #region 构造函数
        public MonitorToolBar1()
        {
            InitToolBar();
        }
        #endregion
    }
}
